/*
 * The dialog only displays figures: each one is set from outside through a property that raises a
 * change notification so the bound view refreshes, and the single Close command ends the dialog
 * with Ok.
 */
using System.Windows;
using System.Windows.Input;
using WpfTerminal.Command;
using WpfTerminal.Dialogs.DialogService;

namespace WpfTerminal.Dialogs.BatterySmart
{
    /// <summary>
    /// The figures of the probe's battery (BS); Warning is the low-charge text or empty.
    /// </summary>
    public sealed class BatterySmartViewModel : DialogViewModelBase
    {
        #region Fields

        /// <summary>
        /// The numeric figures start at zero, and the view shows zero until they are set.
        /// </summary>
        private double _voltage;
        private double _temperature;
        private int _designCapacity;
        private int _remainCapacity;
        private int _fullCapacity;
        private int _stateOfCharge;
        private int _stateOfHealth;
        /// <summary>
        /// Starts empty rather than null, so a bound text shows nothing until a warning is set.
        /// </summary>
        private string _warning = string.Empty;

        #endregion // Fields

        #region Constructor

        public BatterySmartViewModel(string dialogCaption, string message) : base(dialogCaption, message)
        {
            // Always executable; it records Ok and, when the parameter is a Window, sets its
            // DialogResult to true to close it.
            CloseCommand = new RelayCommand<object>(p => CloseDialogWithResult(p as Window, DialogResult.Ok), x => true);
        }

        #endregion // Constructor

        #region Properties

        /// <summary>
        /// Volts.
        /// </summary>
        public double Voltage
        {
            get { return _voltage; }
            set { SetPropertyAndNotify(ref _voltage, value); }
        }

        public double Temperature
        {
            get { return _temperature; }
            set { SetPropertyAndNotify(ref _temperature, value); }
        }

        /// <summary>
        /// The three capacities are set independently; nothing here checks that the remaining
        /// capacity stays within the full or the design capacity.
        /// </summary>
        public int DesignCapacity
        {
            get { return _designCapacity; }
            set { SetPropertyAndNotify(ref _designCapacity, value); }
        }

        public int RemainCapacity
        {
            get { return _remainCapacity; }
            set { SetPropertyAndNotify(ref _remainCapacity, value); }
        }

        public int FullCapacity
        {
            get { return _fullCapacity; }
            set { SetPropertyAndNotify(ref _fullCapacity, value); }
        }

        /// <summary>
        /// No clamping: charge and health are shown as set, even outside 0 to 100.
        /// </summary>
        public int StateOfCharge
        {
            get { return _stateOfCharge; }
            set { SetPropertyAndNotify(ref _stateOfCharge, value); }
        }

        public int StateOfHealth
        {
            get { return _stateOfHealth; }
            set { SetPropertyAndNotify(ref _stateOfHealth, value); }
        }

        public string Warning
        {
            get { return _warning; }
            set { SetPropertyAndNotify(ref _warning, value); }
        }

        public ICommand CloseCommand { get; private set; }

        #endregion // Properties
    }
}
