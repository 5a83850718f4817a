/*
 * Offers fixed lists of text choices for each serial setting, plus the ports present when it is
 * built, and holds each choice as a string property that announces its change. OK and Cancel both
 * close the window through CloseDialogWithResult, which sets the window's DialogResult to true
 * either way, so UserDialogResult is what tells them apart.
 */
using System.Collections.Generic;
using System.IO.Ports;
using System.Windows;
using System.Windows.Input;
using WpfTerminal.Command;
using WpfTerminal.Constants;
using WpfTerminal.Dialogs.DialogService;

namespace WpfTerminal.Dialogs.SerialPortSetup
{
    /// <summary>
    /// The serial port settings as the texts SerialPortSetupData keeps; OK and Cancel close the
    /// dialog with their result, the owner stores the settings on OK.
    /// </summary>
    public sealed class SerialPortSetupViewModel : DialogViewModelBase
    {
        #region Fields

        /// <summary>
        /// Null until set; a value outside the lists is kept as it is, because the setters do not
        /// check it.
        /// </summary>
        private string _port;
        private string _baudrate;
        private string _databit;
        private string _stopbit;
        private string _parity;
        private string _flowcontrol;
        private string _dtrSignal;

        #endregion // Fields

        #region Constructor

        public SerialPortSetupViewModel(string dialogCaption, string message) : base(dialogCaption, message)
        {
            OKCommand = new RelayCommand<object>(p => CloseDialogWithResult(p as Window, DialogResult.Ok), x => true);
            CancelCommand = new RelayCommand<object>(p => CloseDialogWithResult(p as Window, DialogResult.Cancel), x => true);
        }

        #endregion // Constructor

        #region Properties

        /// <summary>
        /// Read once, when the view model is built, so a port plugged in later appears only in a
        /// new dialog; the array is empty when the machine has no serial ports, and GetPortNames
        /// returns them in no particular order.
        /// </summary>
        public string[] PortList { get; } = SerialPort.GetPortNames();
        /// <summary>
        /// The rates are kept as text, like every other setting here, and run from 1200 to 115200.
        /// </summary>
        public List<string> BaudrateList { get; } = new List<string> { "1200", "2400", "4800", "9600", "19200", "38400", "57600", "115200" };
        public List<string> DatabitList { get; } = new List<string> { "7", "8" };
        public List<string> StopbitList { get; } = new List<string> { "1", "2" };
        /// <summary>
        /// The entries are CONSTANTS texts, not enum values, so a pick is stored as that exact
        /// text.
        /// </summary>
        public List<string> ParityList { get; } = new List<string> { CONSTANTS.CONFIGURATION_SERIALPORT_PARITYNONE, CONSTANTS.CONFIGURATION_SERIALPORT_PARITYODD, CONSTANTS.CONFIGURATION_SERIALPORT_PARITYEVEN };
        public List<string> FlowcontrolList { get; } = new List<string> { CONSTANTS.CONFIGURATION_SERIALPORT_FLOWCONTROLNONE, CONSTANTS.CONFIGURATION_SERIALPORT_FLOWCONTROLHW, CONSTANTS.CONFIGURATION_SERIALPORT_FLOWCONTROLSW };
        /// <summary>
        /// Connect in MainViewModel shows DTR as enabled only when the stored text equals
        /// GENERALCONSTANT_TRUE.
        /// </summary>
        public List<string> DTRSignalList { get; } = new List<string> { CONSTANTS.GENERALCONSTANT_TRUE, CONSTANTS.GENERALCONSTANT_FALSE };

        /// <summary>
        /// Left empty, it makes the serial data source refuse the port at connect time, and that is
        /// reported as a failed connection.
        /// </summary>
        public string Port
        {
            get { return _port; }
            set { SetPropertyAndNotify(ref _port, value); }
        }

        public string Baudrate
        {
            get { return _baudrate; }
            set { SetPropertyAndNotify(ref _baudrate, value); }
        }

        public string Databit
        {
            get { return _databit; }
            set { SetPropertyAndNotify(ref _databit, value); }
        }

        public string Stopbit
        {
            get { return _stopbit; }
            set { SetPropertyAndNotify(ref _stopbit, value); }
        }

        public string Parity
        {
            get { return _parity; }
            set { SetPropertyAndNotify(ref _parity, value); }
        }

        public string Flowcontrol
        {
            get { return _flowcontrol; }
            set { SetPropertyAndNotify(ref _flowcontrol, value); }
        }

        public string DTRSignal
        {
            get { return _dtrSignal; }
            set { SetPropertyAndNotify(ref _dtrSignal, value); }
        }

        public ICommand OKCommand { get; private set; }
        public ICommand CancelCommand { get; private set; }

        #endregion // Properties
    }
}
