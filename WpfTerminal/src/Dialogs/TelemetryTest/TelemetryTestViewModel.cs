/*
 * Backs the telemetry test dialog with one group of counters for transmission and another for
 * reception. An outside caller sets all of them, and each reaches the view only on an actual
 * change. The three commands never report themselves unavailable and only raise CloseClicked,
 * StartClicked or StartRxClicked, leaving the test work to subscribers. Close also shuts the
 * window passed as the command parameter, with a Cancel result. Both start-button labels begin as
 * the TELEMETRYTEST_START resource text and can be changed through their setters.
 */
using System;
using System.Runtime.CompilerServices;
using System.Windows;
using System.Windows.Input;
using System.Windows.Threading;
using WpfTerminal.Command;
using WpfTerminal.Dialogs.DialogService;
using WpfTerminal.Properties;

namespace WpfTerminal.Dialogs.TelemetryTest
{
    public sealed class TelemetryTestViewModel : DialogViewModelBase, IDisposable
    {
        #region IO and Events handling

        /// <summary>
        /// Empty default delegates let the commands raise these events safely even when nothing has
        /// subscribed.
        /// </summary>
        public event EventHandler CloseClicked = delegate { };
        public event EventHandler StartClicked = delegate { };
        public event EventHandler StartRxClicked = delegate { };




        /// <summary>
        /// Starts enabled. Nothing in this class disables it, so only callers decide when closing
        /// is allowed.
        /// </summary>
        private bool _btnCloseEnable = true;
        public bool BtnCloseEnable
        {
            get { return _btnCloseEnable; }
            set
            {
                if (_btnCloseEnable != value)
                {
                    _btnCloseEnable = value;
                    OnPropertyChanged("BtnCloseEnable");
                }
            }
        }

        /// <summary>
        /// Elapsed times are strings, so the caller does the formatting. Both the transmit and
        /// receive times start as "0".
        /// </summary>
        private string _elapsedTime = "0";
        public string ElapsedTime
        {
            get { return _elapsedTime; }
            set
            {
                if (_elapsedTime != value)
                {
                    _elapsedTime = value;
                    OnPropertyChanged("ElapsedTime");
                }
            }
        }

        /// <summary>
        /// Transmission counters start at zero and are written by the caller; no value is derived
        /// inside this class.
        /// </summary>
        private int _numError;
        public int NumError
        {
            get { return _numError; }
            set
            {
                if (_numError != value)
                {
                    _numError = value;
                    OnPropertyChanged("NumError");
                }
            }
        }

        /// <summary>
        /// Quality figures are stored ints with no scale or range enforced here.
        /// </summary>
        private int _txQuality;
        public int TxQuality
        {
            get { return _txQuality; }
            set
            {
                if (_txQuality != value)
                {
                    _txQuality = value;
                    OnPropertyChanged("TxQuality");
                }
            }
        }

        private int _transmittedCmd;
        public int TransmittedCmd
        {
            get { return _transmittedCmd; }
            set
            {
                if (_transmittedCmd != value)
                {
                    _transmittedCmd = value;
                    OnPropertyChanged("TransmittedCmd");
                }
            }
        }

        private int _receivedCmd;
        public int ReceivedCmd
        {
            get { return _receivedCmd; }
            set
            {
                if (_receivedCmd != value)
                {
                    _receivedCmd = value;
                    OnPropertyChanged("ReceivedCmd");
                }
            }
        }

        /// <summary>
        /// Transmission and reception each have their own enable flag and label, so each button can
        /// be changed independently.
        /// </summary>
        private bool _btnTransmissionEnable = true;
        public bool BtnTransmissionEnable
        {
            get { return _btnTransmissionEnable; }
            set
            {
                if (_btnTransmissionEnable != value)
                {
                    _btnTransmissionEnable = value;
                    OnPropertyChanged("BtnTransmissionEnable");
                }
            }
        }

        /// <summary>
        /// The label is read from the resources once, when the view model is built, so later
        /// culture changes do not update it.
        /// </summary>
        private String _btnTransmission = Resources.TELEMETRYTEST_START;
        public String BtnTransmission
        {
            get { return _btnTransmission; }
            set
            {
                if (_btnTransmission != value)
                {
                    _btnTransmission = value;
                    OnPropertyChanged("BtnTransmission");
                }
            }
        }

        private bool _btnReceptionEnable = true;
        public bool BtnReceptionEnable
        {
            get { return _btnReceptionEnable; }
            set
            {
                if (_btnReceptionEnable != value)
                {
                    _btnReceptionEnable = value;
                    OnPropertyChanged("BtnReceptionEnable");
                }
            }
        }

        private String _btnReception = Resources.TELEMETRYTEST_START;
        public String BtnReception
        {
            get { return _btnReception; }
            set
            {
                if (_btnReception != value)
                {
                    _btnReception = value;
                    OnPropertyChanged("BtnReception");
                }
            }
        }

        /// <summary>
        /// Reception statistics start here. Like the transmission ones, they are plain stored
        /// values.
        /// </summary>
        private string _elapsedTimeRx = "0";
        public string ElapsedTimeRx
        {
            get { return _elapsedTimeRx; }
            set
            {
                if (_elapsedTimeRx != value)
                {
                    _elapsedTimeRx = value;
                    OnPropertyChanged("ElapsedTimeRx");
                }
            }
        }

        private int _rxMsgLen;
        public int RxMsgLen
        {
            get { return _rxMsgLen; }
            set
            {
                if (_rxMsgLen != value)
                {
                    _rxMsgLen = value;
                    OnPropertyChanged("RxMsgLen");
                }
            }
        }

        /// <summary>
        /// The byte count is a long, unlike the int counters around it, so it can go beyond the int
        /// range.
        /// </summary>
        private long _receivedByte;
        public long ReceivedByte
        {
            get { return _receivedByte; }
            set
            {
                if (_receivedByte != value)
                {
                    _receivedByte = value;
                    OnPropertyChanged("ReceivedByte");
                }
            }
        }

        private int _receivedMsg;
        public int ReceivedMsg
        {
            get { return _receivedMsg; }
            set
            {
                if (_receivedMsg != value)
                {
                    _receivedMsg = value;
                    OnPropertyChanged("ReceivedMsg");
                }
            }
        }

        private int _timeStamp;
        public int TimeStamp
        {
            get { return _timeStamp; }
            set
            {
                if (_timeStamp != value)
                {
                    _timeStamp = value;
                    OnPropertyChanged("TimeStamp");
                }
            }
        }

        private int _decodedMsg;
        public int DecodedMsg
        {
            get { return _decodedMsg; }
            set
            {
                if (_decodedMsg != value)
                {
                    _decodedMsg = value;
                    OnPropertyChanged("DecodedMsg");
                }
            }
        }

        private int _trasferRate;
        public int TrasferRate
        {
            get { return _trasferRate; }
            set
            {
                if (_trasferRate != value)
                {
                    _trasferRate = value;
                    OnPropertyChanged("TrasferRate");
                }
            }
        }

        private int _rxTimeoutError;
        public int RxTimeoutError
        {
            get { return _rxTimeoutError; }
            set
            {
                if (_rxTimeoutError != value)
                {
                    _rxTimeoutError = value;
                    OnPropertyChanged("RxTimeoutError");
                }
            }
        }


        private int _msgChecksumError;
        public int MsgChecksumError
        {
            get { return _msgChecksumError; }
            set
            {
                if (_msgChecksumError != value)
                {
                    _msgChecksumError = value;
                    OnPropertyChanged("MsgChecksumError");
                }
            }
        }


        private int _rxQuality;
        public int RxQuality
        {
            get { return _rxQuality; }
            set
            {
                if (_rxQuality != value)
                {
                    _rxQuality = value;
                    OnPropertyChanged("RxQuality");
                }
            }
        }

        private int _syncError;
        public int SyncError
        {
            get { return _syncError; }
            set
            {
                if (_syncError != value)
                {
                    _syncError = value;
                    OnPropertyChanged("SyncError");
                }
            }
        }



        /// <summary>
        /// The setter goes through SetPropertyAndNotify, but Initialize fills the field directly
        /// before any view is bound.
        /// </summary>
        private ICommand _closeCommand;

        public ICommand CloseCommand
        {
            get { return _closeCommand; }
            set { SetPropertyAndNotify(ref _closeCommand, value, "CloseCommand"); }
        }

        private ICommand _startCommand;

        public ICommand StartCommand
        {
            get { return _startCommand; }
            set { SetPropertyAndNotify(ref _startCommand, value, "StartCommand"); }
        }

        private ICommand _startRxCommand;

        public ICommand StartRxCommand
        {
            get { return _startRxCommand; }
            set { SetPropertyAndNotify(ref _startRxCommand, value, "StartRxCommand"); }
        }

        /// <summary>
        /// Builds the three relay commands. Each can-execute predicate returns true, so the
        /// commands never disable their own buttons.
        /// </summary>
        private void Initialize()
        {
            _closeCommand = new RelayCommand<object>(OnCloseClicked, x => true);
            _startCommand = new RelayCommand<object>(OnStartClicked, x => true);
            _startRxCommand = new RelayCommand<object>(OnStartRxClicked, x => true);
        }

        private Dispatcher _dispatcher;

        /// <summary>
        /// Captures the creating thread's dispatcher, then builds the commands.
        /// </summary>
        public TelemetryTestViewModel(string dialogCaption, string message) : base(dialogCaption, message)
        {
            _dispatcher = Dispatcher.CurrentDispatcher;

            Initialize();
        }

        /// <summary>
        /// The finalizer only forwards to Dispose.
        /// </summary>
        ~TelemetryTestViewModel()
        {
            Dispose();
        }

        /// <summary>
        /// Subscribers run before the window closes. Unlike the profiler dialog, this closes with
        /// Cancel. A parameter that is not a Window reaches CloseDialogWithResult as null.
        /// </summary>
        public void OnCloseClicked(object parameter)
        {
            CloseClicked(this, System.EventArgs.Empty);
            CloseDialogWithResult(parameter as Window, DialogResult.Cancel);
        }
        /// <summary>
        /// Only raises StartClicked. Changing BtnTransmission or the counters is left to the
        /// subscriber, since this method sets no property.
        /// </summary>
        public void OnStartClicked(object parameter)
        {
            StartClicked(this, System.EventArgs.Empty);
        }

        /// <summary>
        /// Only raises StartRxClicked, leaving BtnReception and the reception counters to the
        /// subscriber.
        /// </summary>
        public void OnStartRxClicked(object parameter)
        {
            StartRxClicked(this, System.EventArgs.Empty);
        }

        public void Dispose()
        {
        }
    }



    #endregion
}
