/*
 * Carries what DeviceSensorStatusData needs to turn a sensor list reply into header files. It
 * holds the target folder, cast name and index that form the file name, the dictionary mapping
 * source IDs to a title and unit, and the raw and CSV flags. For profiler export it also holds the
 * view model, the probe reply containing the cast date and time, the device serial number and the
 * data set count. It only stores values, and the two constructors decide which of them are filled.
 */
using System.Collections.Generic;
using WpfTerminal.Dialogs.SVPProfiler;

namespace WpfTerminal.Model.DataSourceModel
{
    public class DeviceSensorStatusCommandParameter
    {
        private string _targetFolder;
        private string _castName;
        private string _castIndex;
        /// <summary>
        /// DeviceSensorStatusData uses element 0 of each list as the column title and element 1 as
        /// the unit, and it skips lists with fewer than two elements.
        /// </summary>
        private Dictionary<int, List<string>> _sensorCodeDictionary;
        private bool _rawDataFormat;
        private bool _csvType;
        private SVPProfilerViewModel _sVPProfilerViewModel;
        /// <summary>
        /// DeviceSensorStatusData parses the date and time from the end of this text when writing
        /// SVP and ASVP files.
        /// </summary>
        private string _sVPProbeReply;
        private string _deviceSerialNumber;
        private int _dataSetCount;

        // Target folder for storing record file
        public string TargetFolder
        {
            get { return _targetFolder; }
            set { _targetFolder = value; }
        }

        // Device file name of the data set
        public string CastName
        {
            get { return _castName; }
            set { _castName = value; }
        }

        // Device index of the data set
        public string CastIndex
        {
            get { return _castIndex; }
            set { _castIndex = value; }
        }

        // Source IDs of the sensors with their titles and units
        public Dictionary<int, List<string>> SensorCodeDictionary
        {
            get { return _sensorCodeDictionary; }
            set { _sensorCodeDictionary = value; }
        }

        public bool RawDataFormat
        {
            get { return _rawDataFormat; }
            set { _rawDataFormat = value; }
        }

        public bool CsvType
        {
            get { return _csvType; }
            set { _csvType = value; }
        }

        public SVPProfilerViewModel SVPProfilerViewModel
        {
            get { return _sVPProfilerViewModel; }
            set { _sVPProfilerViewModel = value; }
        }

        public string SVPPRobeReply
        {
            get { return _sVPProbeReply; }
            set { _sVPProbeReply = value; }
        }

        public string DeviceSerialNumber
        {
            get { return _deviceSerialNumber; }
            set { _deviceSerialNumber = value; }
        }

        public int DataSetCount
        {
            get { return _dataSetCount; }
            set { _dataSetCount = value; }
        }

        /// <summary>
        /// File export form: the profiler view model, probe reply and serial number stay null and
        /// DataSetCount stays 0.
        /// </summary>
        public DeviceSensorStatusCommandParameter(
            string targetFolder,
            string castName,
            string castIndex,
            Dictionary<int, List<string>> sensorCodeDictionary,
            bool RawDataFormat,
            bool CsvType)
        {
            _targetFolder = targetFolder;
            _castName = castName;
            _castIndex = castIndex;
            _sensorCodeDictionary = sensorCodeDictionary;
            _rawDataFormat = RawDataFormat;
            _csvType = CsvType;
        }

        /// <summary>
        /// Profiler form: CsvType stays false, so the header file written alongside is a .txt file.
        /// </summary>
        public DeviceSensorStatusCommandParameter(
            string targetFolder,
            string castName,
            string castIndex,
            Dictionary<int, List<string>> sensorCodeDictionary,
            bool RawDataFormat,
            SVPProfilerViewModel sVPProfilerViewModel,
            string sVPProbeReply,
            string deviceSerialNumber,
            int dataSetCount)
        {
            _targetFolder = targetFolder;
            _castName = castName;
            _castIndex = castIndex;
            _sensorCodeDictionary = sensorCodeDictionary;
            _rawDataFormat = RawDataFormat;
            _sVPProfilerViewModel = sVPProfilerViewModel;
            _sVPProbeReply = sVPProbeReply;
            _deviceSerialNumber = deviceSerialNumber;
            _dataSetCount = dataSetCount;
        }
    }
}
