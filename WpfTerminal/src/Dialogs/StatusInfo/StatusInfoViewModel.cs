/*
 * The dialog only displays data: every field is set from outside, each property raises a change
 * notification for the bound view, and Close ends the dialog with Ok. The texts start empty and
 * the lists start as empty lists, so the view shows blanks rather than nulls before any values are
 * set.
 */
using System.Collections.Generic;
using System.Windows;
using System.Windows.Input;
using WpfTerminal.Command;
using WpfTerminal.Dialogs.DialogService;

namespace WpfTerminal.Dialogs.StatusInfo
{
    /// <summary>
    /// The connected probe: identity, memory, sensors and battery, and the known battery types.
    /// </summary>
    public sealed class StatusInfoViewModel : DialogViewModelBase
    {
        #region Fields

        private string _probeModel = string.Empty;
        private string _hwRevision = string.Empty;
        private string _firmwareVersion = string.Empty;
        private string _serialNumber = string.Empty;
        /// <summary>
        /// Memory use is kept as text; nothing here adds the used and free figures or checks them
        /// against each other.
        /// </summary>
        private string _usedDataSet = string.Empty;
        private string _freeDataSet = string.Empty;
        private string _usedCast = string.Empty;
        private string _freeCast = string.Empty;
        /// <summary>
        /// Assigning a new list is announced to the view, but List&lt;string&gt; raises no change
        /// events of its own, so items added to the list already held are not announced.
        /// </summary>
        private List<string> _sensors = new List<string>();
        /// <summary>
        /// Starts at 0 and is shown as set; no range is enforced on the voltage or on the level,
        /// and the level is not kept within 0 to 100.
        /// </summary>
        private double _batteryVoltage;
        private int _batteryLevel;
        private string _batteryStatus = string.Empty;
        /// <summary>
        /// Works like Sensors: assign a new list to refresh the view.
        /// </summary>
        private List<string> _batteryTypes = new List<string>();

        #endregion // Fields

        #region Constructor

        public StatusInfoViewModel(string dialogCaption, string message) : base(dialogCaption, message)
        {
            // Always executable; it records Ok and, when the parameter is a Window, sets its
            // DialogResult to true, which closes the window.
            CloseCommand = new RelayCommand<object>(p => CloseDialogWithResult(p as Window, DialogResult.Ok), x => true);
        }

        #endregion // Constructor

        #region Properties

        /// <summary>
        /// The identity texts stay empty until they are set.
        /// </summary>
        public string ProbeModel
        {
            get { return _probeModel; }
            set { SetPropertyAndNotify(ref _probeModel, value); }
        }

        public string HwRevision
        {
            get { return _hwRevision; }
            set { SetPropertyAndNotify(ref _hwRevision, value); }
        }

        public string FirmwareVersion
        {
            get { return _firmwareVersion; }
            set { SetPropertyAndNotify(ref _firmwareVersion, value); }
        }

        public string SerialNumber
        {
            get { return _serialNumber; }
            set { SetPropertyAndNotify(ref _serialNumber, value); }
        }

        public string UsedDataSet
        {
            get { return _usedDataSet; }
            set { SetPropertyAndNotify(ref _usedDataSet, value); }
        }

        public string FreeDataSet
        {
            get { return _freeDataSet; }
            set { SetPropertyAndNotify(ref _freeDataSet, value); }
        }

        public string UsedCast
        {
            get { return _usedCast; }
            set { SetPropertyAndNotify(ref _usedCast, value); }
        }

        public string FreeCast
        {
            get { return _freeCast; }
            set { SetPropertyAndNotify(ref _freeCast, value); }
        }

        /// <summary>
        /// The names of the probe's sensors (the code where the name is unknown).
        /// </summary>
        public List<string> Sensors
        {
            get { return _sensors; }
            set { SetPropertyAndNotify(ref _sensors, value); }
        }

        /// <summary>
        /// Volts.
        /// </summary>
        public double BatteryVoltage
        {
            get { return _batteryVoltage; }
            set { SetPropertyAndNotify(ref _batteryVoltage, value); }
        }

        /// <summary>
        /// State of charge, percent.
        /// </summary>
        public int BatteryLevel
        {
            get { return _batteryLevel; }
            set { SetPropertyAndNotify(ref _batteryLevel, value); }
        }

        /// <summary>
        /// The low-charge warning, or empty.
        /// </summary>
        public string BatteryStatus
        {
            get { return _batteryStatus; }
            set { SetPropertyAndNotify(ref _batteryStatus, value); }
        }

        public List<string> BatteryTypes
        {
            get { return _batteryTypes; }
            set { SetPropertyAndNotify(ref _batteryTypes, value); }
        }

        public ICommand CloseCommand { get; private set; }

        #endregion // Properties
    }
}
