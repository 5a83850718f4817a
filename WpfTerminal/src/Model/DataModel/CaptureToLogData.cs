/*
 * Holds the capture-to-log settings, a file name and an append setting, both as strings.
 */
namespace WpfTerminal.Model.DataModel
{
    public class CaptureToLogData
    {

        private string _captureToLogFileName;
        /// <summary>
        /// A string rather than a bool, so whatever text is passed is stored as is; turning it into
        /// a yes or no decision is left to the code that reads it.
        /// </summary>
        private string _appendToLogFile;
        public string CaptureToLogFileName
        {
            get
            {
                return _captureToLogFileName;
            }
            set
            {
                _captureToLogFileName = value;
            }
        }
        public string AppendToLogFile
        {
            get
            {
                return _appendToLogFile;
            }
            set
            {
                _appendToLogFile = value;
            }
        }

        public CaptureToLogData(string logFilename, string appendToLogFile)
        {
            _captureToLogFileName = logFilename;
            _appendToLogFile = appendToLogFile;
        }
    }
}
