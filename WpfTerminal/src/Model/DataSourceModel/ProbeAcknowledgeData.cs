/*
 * Splits text into lines on the CRLF constant and stores the first line containing "ER 000" in
 * Acknowledge, returning whether one was found.
 */
using System;
using WpfTerminal.Constants;

namespace WpfTerminal.Model.DataSourceModel
{
	class ProbeAcknowledgeData : SourceDataModelBase
	{
		#region ConstructorsAndDeconstructors

		public ProbeAcknowledgeData() : base()
		{
			_acknowledge = string.Empty;
		}

		#endregion ConstructorsAndDeconstructors
		#region Properties

		public string Acknowledge
		{
			get { return _acknowledge; }
			set { _acknowledge = value; }
		}

		#endregion Properties
		#region Public methods

		public bool DecodingData(string data)
		{
			bool status = false;
			string[] lines = data.Split(new string[] { CONSTANTS.CRLF_STRING } , StringSplitOptions.None);
			int i = 0;
			while (i < lines.Length)
			{
				if (lines[i].Contains("ER 000") == true)
				{
					status = true;
					_acknowledge = lines[i];
					// Stopping here means any later "ER 000" lines are ignored.
					break;
				}

				++i;
			}

			// On no match, _acknowledge keeps its earlier value instead of being cleared.
			return status;
		}

		#endregion
		#region Data

		string _acknowledge;

		#endregion Data
	}
}
