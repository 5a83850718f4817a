/*
 * Holds the status of one stored cast as reported by the device and fills it from a reply whose
 * first line starts with "CS ". DecodingData splits the rest of that line on spaces, ignoring
 * repeated spaces, and copies six fields by position: index, record count, acquisition method,
 * identification code, date and time. It keeps the whole reply in ProbeReply. Only ProbeReply
 * raises PropertyChanged, and only through its setter; DecodingData writes the fields directly, so
 * a decode raises no event.
 */
using System;
using System.ComponentModel;
using System.Linq;
using System.Windows;
using WpfTerminal.Constants;

namespace WpfTerminal.Model.DataSourceModel
{
    public class DeviceCastStatusData : SourceDataModelBase, INotifyPropertyChanged
    {
        private string _probeReply;

        // Index of data set
        private string _castIndex;

        // Number of records in data set
        private int _dataSetCount;

        // acquisition method code
        // F - full cast; AE: append end; AR - append rate
        // A$ - append above (rate or end)
        private string _acquisitionMethod;

        // Serial number of PROXY which created the data set
        private string _identificationCode;

        // Date when the cast was made
        private string _date;

        // Time when the cast was made
        private string _time;

        /// <summary>
        /// The setter compares first, so PropertyChanged is raised only when the text actually
        /// differs.
        /// </summary>
        public string ProbeReply
        {
            get
            {
                return _probeReply;
            }

            set
            {
                if (_probeReply != value)
                {
                    _probeReply = value;
                    OnPropertyChanged("ProbeReply");
                }
            }
        }

        public string CastIndex
        {
            get
            {
                return _castIndex;
            }

            set
            {
                _castIndex = value;
            }
        }

        public int DataSetCount
        {
            get
            {
                return _dataSetCount;
            }

            set
            {
                _dataSetCount = value;
            }
        }

        public string AcquisitionMethod
        {
            get
            {
                return _acquisitionMethod;
            }

            set
            {
                _acquisitionMethod = value;
            }
        }

        public string IdentificationCode
        {
            get
            {
                return _identificationCode;
            }

            set
            {
                _identificationCode = value;
            }
        }

        public string Date
        {
            get
            {
                return _date;
            }

            set
            {
                _date = value;
            }
        }

        public string Time
        {
            get
            {
                return _time;
            }

            set
            {
                _time = value;
            }
        }

        public DeviceCastStatusData()
        {
            _probeReply = string.Empty;
            _castIndex = _acquisitionMethod = string.Empty;
            _dataSetCount = 0;
            _identificationCode = _date = _time = string.Empty;
        }

        /// <summary>
        /// Keeps the given text as the reply but, unlike the parameterless constructor, leaves
        /// acquisition method, date and time null.
        /// </summary>
        public DeviceCastStatusData(string Text)
        {
            _probeReply = Text;
            _castIndex = string.Empty;
            _dataSetCount = 0;
            _identificationCode = string.Empty;
        }

        /// <summary>
        /// 对设备传过来的数据进行解码
        /// 解码成功返回true
        /// </summary>
        /// <param name="data"></param>
        /// <returns></returns>
        public bool DecodingData(string data)
        {
            bool result = false;
            string[] lines = data.Split(new string[] { "\r\n" },
                StringSplitOptions.None);
            if (lines.Length >= 1)
            {
                string header = string.Empty;
                string typeFlag = "CS ";
                if (lines[0].Length > typeFlag.Length)
                {
                    header = lines[0].Substring(0, typeFlag.Length);
                }
                if (typeFlag == header)
                {
                    if (lines[0].Length > typeFlag.Length)
                    {
                        // RemoveEmptyEntries drops empty pieces, so runs of spaces between fields
                        // do not shift the positions read below.
                        string[] items = lines[0].Substring(typeFlag.Length)
                            .Split(new string[] { " " },
                        StringSplitOptions.RemoveEmptyEntries);
                        // The field count is checked against the constant before indexing, and the
                        // six positions 0 to 5 are then read. A shorter reply leaves every value
                        // unchanged and returns false.
                        if (items.Length >= CONSTANTS.CASTSTATUSCOMMANDREPLYDATA)
                        {
                            _probeReply = data;
                            _castIndex = items[0];
                            // A count that is not an integer leaves _dataSetCount at 0, because
                            // TryParse writes 0 on failure, yet the decode still reports success.
                            int.TryParse(items[1], out _dataSetCount);
                            _acquisitionMethod = items[2];
                            _identificationCode = items[3];
                            _date = items[4];
                            _time = items[5];
                            result = true;
                        }
                    }
                }
                else if (data.Contains("ER 052"))
                {
                    _probeReply = data;
                    result = true;
                }
            }
            return result;
        }

        // Create the OnPropertyChanged method to raise the event
        protected virtual void OnPropertyChanged(string propertyName = null)
        {
            // Copies the event to a local first, so the null check and the call use the same
            // handler list.
            PropertyChangedEventHandler handler = PropertyChanged;
            if (handler != null)
            {
                handler(this, new PropertyChangedEventArgs(propertyName));
            }
        }

        // Declare the event
        public event PropertyChangedEventHandler PropertyChanged;
    }
}
