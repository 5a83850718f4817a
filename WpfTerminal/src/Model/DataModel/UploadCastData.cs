/*
 * Holds the choices for a cast upload: target folder, cast name and three output flags.
 */
using System.Windows;

namespace WpfTerminal.Model.DataModel
{
    public class UploadCastData
    {
        private string _targetFolder;
        private string _castName;
        private bool _rAWData;
        private bool _csv;
        /// <summary>
        /// CSV and HighSpeed have no constructor parameter, so each new object starts with both
        /// false, and a caller must set them through their properties afterwards.
        /// </summary>
        private bool _highSpeed;

        public string TargetFolder
        {
            get
            {
                return _targetFolder;
            }
            set
            {
                _targetFolder = value;
            }
        }

        public string CastName
        {
            get
            {
                return _castName;
            }
            set
            {
                _castName = value;
            }
        }

        public bool RAWData
        {
            get
            {
                return _rAWData;
            }
            set
            {
                _rAWData = value;
            }
        }

        public bool CSV
        {
            get
            {
                return _csv;
            }
            set
            {
                _csv = value;
            }
        }

        public bool HighSpeed
        {
            get
            {
                return _highSpeed;
            }
            set
            {
                _highSpeed = value;
            }
        }

        /// <summary>
        /// Only the folder, cast name and RAW flag come in here. The strings are stored as passed,
        /// with no path or name check.
        /// </summary>
        public UploadCastData(string targetFolder, string castName, bool RAWData)
        {
            this._targetFolder = targetFolder;
            this._castName = castName;
            this._rAWData = RAWData;
        }


    }
}
