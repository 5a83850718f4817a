/*
 * Holds a device memory report as nine strings, in the order maximum, used and free for data sets,
 * then casts, then records. It fills them from a reply whose first line starts with "MS ". Values
 * are stored as received, with no conversion to numbers. Clear resets all nine to empty strings,
 * the same state the constructor sets up.
 */
using System;
using WpfTerminal.Constants;

namespace WpfTerminal.Model.DataSourceModel
{
    public class DeviceMemoryStatusData : SourceDataModelBase
    {

        //Number of data items
        private string _maxDataSet;

        //Number of data items
        private string _usedDataSet;

        //Number of data items
        private string _freeDataSet;

        //Number of z250-tof-sal itemds
        private string _maxCast;

        //Number of z250-tof-sal items
        private string _usedCast;

        //Number of z250-tof-sal items
        private string _freeCast;

        //Record memory
        private string _maxRecord;

        private string _usedRecord;

        private string _freeRecord;

        public string MaxDataSet { get => _maxDataSet; set => _maxDataSet = value; }
        public string UsedDataSet { get => _usedDataSet; set => _usedDataSet = value; }
        public string FreeDataSet { get => _freeDataSet; set => _freeDataSet = value; }
        public string MaxCast { get => _maxCast; set => _maxCast = value; }
        public string UsedCast { get => _usedCast; set => _usedCast = value; }
        public string FreeCast { get => _freeCast; set => _freeCast = value; }
        public string MaxRecord { get => _maxRecord; set => _maxRecord = value; }
        public string UsedRecord { get => _usedRecord; set => _usedRecord = value; }
        public string FreeRecord { get => _freeRecord; set => _freeRecord = value; }

        public DeviceMemoryStatusData()
        {
            _maxDataSet =
            _maxCast =
            _maxRecord =
            _usedDataSet =
            _usedCast =
            _usedRecord =
            _freeDataSet =
            _freeCast =
            _freeRecord = string.Empty;
        }

        public bool DecodingData(string data)
        {
            bool result = false;
            string[] lines = data.Split(new string[] { "\r\n" },
                StringSplitOptions.None);
            if (lines.Length >= 1)
            {
                string header = string.Empty;
                string typeFlag = "MS ";
                if (lines[0].Length > typeFlag.Length)
                {
                    header = lines[0].Substring(0, typeFlag.Length);
                }
                if (typeFlag == header)
                {
                    if (lines[0].Length > typeFlag.Length)
                    {
                        // Splitting with RemoveEmptyEntries means repeated spaces between values
                        // do not shift positions.
                        string[] items = lines[0].Substring(typeFlag.Length)
                            .Split(new string[] { " " },
                        StringSplitOptions.RemoveEmptyEntries);
                        // Fields are read only when the count reaches the constant, and the nine
                        // positions 0 to 8 are then read. A shorter reply returns false with the
                        // previous values intact.
                        if (items.Length >= CONSTANTS.DEVICEMEMORYSTATUSCOMMANDREPLYDATA)
                        {
                            // Positions map in groups of three: 0 to 2 for data sets, 3 to 5 for
                            // casts and 6 to 8 for records, each as maximum, used, free. Example:
                            // a reply starting "MS 10 4 6" gives MaxDataSet 10, UsedDataSet 4 and
                            // FreeDataSet 6.
                            _maxDataSet = items[0];
                            _usedDataSet = items[1];
                            _freeDataSet = items[2];
                            _maxCast = items[3];
                            _usedCast = items[4];
                            _freeCast = items[5];
                            _maxRecord = items[6];
                            _usedRecord = items[7];
                            _freeRecord = items[8];
                            result = true;
                        }
                    }
                }
            }
            return result;
        }

        /// <summary>
        /// Blanks all nine values. A failed decode after Clear therefore leaves empty strings
        /// rather than an earlier report.
        /// </summary>
        public void Clear()
        {
            _maxDataSet =
            _maxCast =
            _maxRecord =
            _usedDataSet =
            _usedCast =
            _usedRecord =
            _freeDataSet =
            _freeCast =
            _freeRecord = string.Empty;
        }
    }
}
