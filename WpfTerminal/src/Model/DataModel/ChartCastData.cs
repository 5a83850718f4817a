/*
 * Pairs a target folder with a text file name for a chart cast. Both strings are stored exactly as
 * passed, with no path joining, existence check or null check.
 */
using System.Windows;

namespace WpfTerminal.Model.DataModel
{
    public class ChartCastData
    {
        private string _targetFolder;
        private string _txtFileName;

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

        public string TxtFileName
        {
            get
            {
                return _txtFileName;
            }
            set
            {
                _txtFileName = value;
            }
        }

        public ChartCastData(string targetFolder, string txtFileName)
        {
            this._targetFolder = targetFolder;
            this._txtFileName = txtFileName;
        }


    }
}
