/*
 * Bundles what a cast dataset download needs: where the records go, which cast and index to fetch,
 * how many records are expected and received so far, the starting record, the selected cast, the
 * file format flag, and an optional chart or profiler view model. It only stores values, and the
 * three constructors decide which of these are filled. Fields a constructor does not set keep
 * their defaults: false for CsvType and null for the view models.
 */
using System;
using WpfTerminal.Dialogs.ChartCast;
using WpfTerminal.Dialogs.SVPProfiler;

namespace WpfTerminal.Model.DataSourceModel
{
    public class DeviceCastDatasetCommandParameter
    {
        private string _targetFolder;
        private string _castName;
        private string _castIndex;
        private int _castDatasetCount;

        private bool _csvType;

        /// <summary>
        /// The class itself never changes this value; it only holds what callers set through the
        /// property.
        /// </summary>
        private int _castDatasetReceived;
        private int _castDatasetStartingIndex;
        private int _selectedCastIndex;
        private ChartCastViewModel _chartViewModel;
        private SVPProfilerViewModel _sVPProfilerViewModel;

        // Target folder for storing record file
        public string TargetFolder
        {
            get { return _targetFolder; }
            set { _targetFolder = value; }
        }

        // Device File name to be "downloaded"
        public string CastName
        {
            get { return _castName; }
            set { _castName = value; }
        }

        // Device Index of the downloaded data set
        public string CastIndex
        {
            get { return _castIndex; }
            set { _castIndex = value; }
        }

        // Number of records in the set to be downloaded
        public int CastDatasetCount
        {
            get { return _castDatasetCount; }
            set { _castDatasetCount = value; }
        }

        // Use CSV (comma separated value) format for .TXT record file
        public bool CsvType
        {
            get { return _csvType; }
            set { _csvType = value; }
        }

        // Running count of data set records downloaded
        public int CastDatasetReceived
        {
            get { return _castDatasetReceived; }
            set { _castDatasetReceived = value; }
        }

        // Index of first data set record to be downloaded
        public int CastDatasetStartingIndex
        {
            get { return _castDatasetStartingIndex; }
            set { _castDatasetStartingIndex = value; }
        }

        // Index of selected data set for export or viewing
        public int SelectedCastIndex
        {
            get { return _selectedCastIndex; }
            set { _selectedCastIndex = value; }
        }

        public ChartCastViewModel ChartViewModel
        {
            get { return _chartViewModel; }
            set { _chartViewModel = value; }
        }

        public SVPProfilerViewModel SVPProfilerViewModel
        {
            get { return _sVPProfilerViewModel; }
            set { _sVPProfilerViewModel = value; }
        }

        /// <summary>
        /// File export form, in which both view models stay null. The int parameters come in the
        /// order count, received, selected, starting, which differs from the field declaration
        /// order. All of them are int, so a swapped argument still compiles.
        /// </summary>
        public DeviceCastDatasetCommandParameter(
            string targetFolder,
            string castName,
            string castIndex,
            int castDatasetCount,
            int castDatasetReceived,
            int selectedCastIndex,
            int castDatasetStartingIndex,
            bool csvType)
        {
            _targetFolder = targetFolder;
            _castName = castName;
            _castIndex = castIndex;
            _castDatasetCount = castDatasetCount;
            _selectedCastIndex = selectedCastIndex;
            _castDatasetReceived = castDatasetReceived;
            _castDatasetStartingIndex = castDatasetStartingIndex;
            _csvType = csvType;
        }

        /// <summary>
        /// Live chart form: folder and cast name are both set to the marker text LIVECHART instead
        /// of a real location, CsvType stays false and no profiler view model is attached.
        /// DeviceSensorStatusData checks the same marker on its own parameter to skip writing
        /// files.
        /// </summary>
        public DeviceCastDatasetCommandParameter(
           string castIndex,
           int castDatasetCount,
           int castDatasetReceived,
           int selectedCastIndex,
           int castDatasetStartingIndex, 
            ChartCastViewModel ChartViewModel)
        {
            _targetFolder = "LIVECHART";
            _castName = "LIVECHART";
            _castIndex = castIndex;
            _castDatasetCount = castDatasetCount;
            _selectedCastIndex = selectedCastIndex;
            _castDatasetReceived = castDatasetReceived;
            _castDatasetStartingIndex = castDatasetStartingIndex;
            _chartViewModel = ChartViewModel;
        }

        /// <summary>
        /// Profiler form: like the file export form, but it carries the SVP profiler view model in
        /// place of the CSV flag, which therefore stays false.
        /// </summary>
        public DeviceCastDatasetCommandParameter(
            string targetFolder,
            string castName,
            string castIndex,
            int castDatasetCount,
            int castDatasetReceived,
            int selectedCastIndex,
            int castDatasetStartingIndex,
            SVPProfilerViewModel sVPProfilerViewModel)
        {
            _targetFolder = targetFolder;
            _castName = castName;
            _castIndex = castIndex;
            _castDatasetCount = castDatasetCount;
            _selectedCastIndex = selectedCastIndex;
            _castDatasetReceived = castDatasetReceived;
            _castDatasetStartingIndex = castDatasetStartingIndex;
            _sVPProfilerViewModel = sVPProfilerViewModel;
        }
    }
}
