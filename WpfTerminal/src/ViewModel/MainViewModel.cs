using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Threading;
using System.Windows.Input;
using WpfTerminal.Command;
using WpfTerminal.Dialogs.DialogFacade;
using WpfTerminal.Constants;
using WpfTerminal.Dialogs.MessageDialogService;
using WpfTerminal.Helpers;
using WpfTerminal.Model.DataModel;
using WpfTerminal.Model.DataServiceProvider;
using WpfTerminal.Model.DataSourceModel;
using WpfTerminal.Model.DataSourceModel.SerialPortObject;
using WpfTerminal.Model.DataSourceModel.SocketPortObject;
using WpfTerminal.Properties;

namespace WpfTerminal.ViewModel
{
    /// <summary>
    /// The main window's view model: it owns the data service and the connected data source, shows
    /// the probe's text on the terminal screen and routes each command's completion back to the
    /// part of the program that sent it. The notifications of the data service arrive on the
    /// worker thread and are handed to the UI thread through the invoker given to the constructor.
    /// </summary>
    public partial class MainViewModel : BaseViewModel, IDataServiceNotify
    {
        #region Static Members

        /// <summary>
        /// The program's settings, read by the data sources and the dialogs.
        /// </summary>
        public static ConfigurationData configuration;

        /// <summary>
        /// Set by the worker thread from the probe's answer to an acquisition program.
        /// </summary>
        public static volatile bool ProgramUnattendedOK;

        #endregion // Static Members

        #region Nested Types

        /// <summary>
        /// A command sent and not yet completed, with whoever waits for its completion.
        /// </summary>
        private class PendingCommand
        {
            public eAPPLICATIONCOMMAND Command;
            public Action<object, string, ERROR> Completed;
            public Action<object> Progress;
            public ManualResetEventSlim Done = new ManualResetEventSlim(false);
            public object Results;
            public ERROR Error = ERROR.COMMAND_ERROR;
        }

        #endregion // Nested Types

        #region Fields

        private readonly Action<Action> _uiInvoker;
        private readonly IMessageDialogService _messageDialogService;
        private readonly DataService _dataService;
        private DataSourceBase _dataSource;
        private readonly List<PendingCommand> _pendingCommands = new List<PendingCommand>();

        private APPLICATIONSTATUS _applicationStatus = APPLICATIONSTATUS.UNDEFINED;
        private DATASOURCESTATUS _dataSourceStatus = DATASOURCESTATUS.CLOSED;
        private string _dtrStatus = string.Empty;
        private string _commandInfo = string.Empty;
        private string _probeIdentity = string.Empty;
        private TerminalData _currentLine = new TerminalData(string.Empty);
        private bool _carriageReturn;

        #endregion // Fields

        #region Constructor

        /// <summary>
        /// uiInvoker runs an action on the UI thread; the settings are read from configuration.ini
        /// unless they were set before.
        /// </summary>
        public MainViewModel(Action<Action> uiInvoker, IMessageDialogService messageDialogService)
        {
            _uiInvoker = uiInvoker;
            _messageDialogService = messageDialogService;
            if (configuration == null)
            {
                configuration = new ConfigurationData();
                LoadConfiguration(CONSTANTS.CONFIGURATIONFILENAME);
            }

            TerminalLines = new ObservableCollection<TerminalData>();
            ConnectCommand = new RelayCommand<object>(p => Connect(), x => _dataSource == null);
            DisconnectCommand = new RelayCommand<object>(p => Disconnect(), x => _dataSource != null);
            ClearScreenCommand = new RelayCommand<object>(p => ClearScreen(), x => true);
            IdentifyCommand = new RelayCommand<object>(p => Identify(), x => _dataSource != null);
            StopCastCommand = new RelayCommand<object>(p => StopCast(), x => _dataSource != null);
            AutonomyCommand = new RelayCommand<object>(p => StartAutonomyCalculator(), x => true);
            GuideCommand = new RelayCommand<object>(p => OpenUserManual(), x => true);
            CaptureToLogCommand = new RelayCommand<object>(p => OpenCaptureToLog(), x => true);
            SendFileCommand = new RelayCommand<object>(p => OpenSendFile(), x => _dataSource != null);
            SerialPortSetupCommand = new RelayCommand<object>(p => OpenSerialPortSetup(), x => _dataSource == null);
            SocketPortSetupCommand = new RelayCommand<object>(p => OpenSocketPortSetup(), x => _dataSource == null);
            AspectSetupCommand = new RelayCommand<object>(p => OpenAspectSetup(), x => true);
            AboutCommand = new RelayCommand<object>(p => OpenAbout(), x => true);
            InfoSendCmdCommand = new RelayCommand<object>(p => OpenInfoSendCmd(), x => _dataSource != null);
            ProbeSetTimeCommand = new RelayCommand<object>(p => OpenProbeSetTime(), x => _dataSource != null);
            StatusInfoCommand = new RelayCommand<object>(p => OpenStatusInfo(), x => _dataSource != null);
            BatterySmartCommand = new RelayCommand<object>(p => OpenBatterySmart(), x => _dataSource != null);
            UploadCastCommand = new RelayCommand<object>(p => OpenUploadCast(), x => _dataSource != null);
            ChartCastCommand = new RelayCommand<object>(p => OpenChartCast(), x => _dataSource != null);
            SVPProfilerCommand = new RelayCommand<object>(p => OpenSVPProfiler(), x => _dataSource != null);
            UnattendedCastCommand = new RelayCommand<object>(p => OpenUnattendedCast(), x => _dataSource != null);
            TelemetryTestCommand = new RelayCommand<object>(p => OpenTelemetryTest(), x => _dataSource != null);
            FwUpCommand = new RelayCommand<object>(p => OpenFwUp(), x => _dataSource != null);

            _dataService = new DataService();
            _dataService.Subscribe(this);
        }

        #endregion // Constructor

        #region Properties

        /// <summary>
        /// The received lines, at most MaxVisualizedLines; the last one is the line being received.
        /// </summary>
        public ObservableCollection<TerminalData> TerminalLines { get; private set; }

        public APPLICATIONSTATUS ApplicationStatus
        {
            get { return _applicationStatus; }
            set { SetPropertyAndNotify(ref _applicationStatus, value); }
        }

        public DATASOURCESTATUS DataSourceStatus
        {
            get { return _dataSourceStatus; }
            set { SetPropertyAndNotify(ref _dataSourceStatus, value); }
        }

        public string DtrStatus
        {
            get { return _dtrStatus; }
            set { SetPropertyAndNotify(ref _dtrStatus, value); }
        }

        /// <summary>
        /// The command being sent, its retries and the status of the queue (INFO_ texts).
        /// </summary>
        public string CommandInfo
        {
            get { return _commandInfo; }
            set { SetPropertyAndNotify(ref _commandInfo, value); }
        }

        /// <summary>
        /// The probe's type and hardware revision, as the last identify decoded them.
        /// </summary>
        public string ProbeIdentity
        {
            get { return _probeIdentity; }
            set { SetPropertyAndNotify(ref _probeIdentity, value); }
        }

        public DataSourceBase DataSource
        {
            get { return _dataSource; }
        }

        /// <summary>
        /// The terminal's colours and font size.
        /// </summary>
        public AspectSetupData AspectSetup
        {
            get { return configuration.AspectSetup; }
        }

        /// <summary>
        /// The window that owns the dialogs (the main window).
        /// </summary>
        public object DialogOwner { get; set; }

        public ICommand ConnectCommand { get; private set; }
        public ICommand DisconnectCommand { get; private set; }
        public ICommand ClearScreenCommand { get; private set; }
        public ICommand IdentifyCommand { get; private set; }
        public ICommand StopCastCommand { get; private set; }
        public ICommand AutonomyCommand { get; private set; }
        public ICommand GuideCommand { get; private set; }
        public ICommand CaptureToLogCommand { get; private set; }
        public ICommand SendFileCommand { get; private set; }
        public ICommand SerialPortSetupCommand { get; private set; }
        public ICommand SocketPortSetupCommand { get; private set; }
        public ICommand AspectSetupCommand { get; private set; }
        public ICommand AboutCommand { get; private set; }
        public ICommand InfoSendCmdCommand { get; private set; }
        public ICommand ProbeSetTimeCommand { get; private set; }
        public ICommand StatusInfoCommand { get; private set; }
        public ICommand BatterySmartCommand { get; private set; }
        public ICommand UploadCastCommand { get; private set; }
        public ICommand ChartCastCommand { get; private set; }
        public ICommand SVPProfilerCommand { get; private set; }
        public ICommand UnattendedCastCommand { get; private set; }
        public ICommand TelemetryTestCommand { get; private set; }
        public ICommand FwUpCommand { get; private set; }

        #endregion // Properties

        #region Connection

        /// <summary>
        /// Creates the data source that [COMMPORT] PORTTYPE names and connects it.
        /// </summary>
        public void Connect()
        {
            if (_dataSource != null)
            {
                return;
            }
            DataSourceBase source;
            if (configuration.PortType == CONSTANTS.CONFIGURATION_COMMPORT_SOCKETTYPE)
            {
                source = new SocketPortObject(configuration.SocketPort);
                DtrStatus = string.Empty;
            }
            else
            {
                try
                {
                    source = new SerialPortObject(configuration.SerialPort);
                }
                catch (ArgumentException)
                {
                    // An empty port name: refused as a port that does not open.
                    OnConnectDataSource(null, ERROR.OPEN_CONNEXION_FAILED);
                    return;
                }
                DtrStatus = configuration.SerialPort.DTRSignal == CONSTANTS.GENERALCONSTANT_TRUE ? Resources.DRT_ENABLE : Resources.DRT_DISABLE;
            }
            ApplicationStatus = APPLICATIONSTATUS.CONNECTING;
            _dataService.ConnectDataSource(source);
        }

        public void Disconnect()
        {
            if (_dataSource == null)
            {
                return;
            }
            ApplicationStatus = APPLICATIONSTATUS.DISCONNECTING;
            _dataService.DisconnectDataSource();
        }

        #endregion // Connection

        #region Commands

        /// <summary>
        /// Queues a command; completed (on the UI thread) receives its decoded results, the probe's
        /// answer and the error, progress the live parameters of a download in progress.
        /// </summary>
        public void SendCommand(CommandObject command, Action<object, string, ERROR> completed = null, Action<object> progress = null)
        {
            SendPendingCommand(command, completed, progress);
        }

        /// <summary>
        /// Queues a command and blocks until the worker has completed it, so flags the worker sets
        /// (ProgramUnattendedOK) hold the probe's answer when this returns. The completion is
        /// signalled from the worker thread itself, so the UI thread can wait here.
        /// </summary>
        public bool SendCommandAndWait(CommandObject command, out object results)
        {
            PendingCommand pending = SendPendingCommand(command, null, null);
            int timeout = (configuration.AdvancedSettings.RepeatCommandRetry + 1) * (CONSTANTS.MAXSOCKETANSWERTIME + configuration.AdvancedSettings.DelayBetweenRetry);
            bool done = pending != null && pending.Done.Wait(timeout);
            results = done ? pending.Results : null;
            return done && pending.Error == ERROR.NO_ERROR;
        }

        /// <summary>
        /// Sends commands between a NOVERBOSE and a VERBOSE, so the probe echoes nothing while it
        /// answers them; completed runs after the last of them.
        /// </summary>
        public void SendCommandSequence(Action<object, string, ERROR> completed, params CommandObject[] commands)
        {
            SendCommand(new CommandObject(eAPPLICATIONCOMMAND.NOVERBOSE, null));
            for (int i = 0; i < commands.Length; i++)
            {
                SendCommand(commands[i], i == commands.Length - 1 ? completed : null);
            }
            SendCommand(new CommandObject(eAPPLICATIONCOMMAND.VERBOSE, null));
        }

        private PendingCommand SendPendingCommand(CommandObject command, Action<object, string, ERROR> completed, Action<object> progress)
        {
            if (_dataSource == null)
            {
                return null;
            }
            PendingCommand pending = new PendingCommand { Command = command.Command, Completed = completed, Progress = progress };
            lock (_pendingCommands)
            {
                _pendingCommands.Add(pending);
            }
            _dataService.SendCommand(command);
            return pending;
        }

        /// <summary>
        /// The worker runs the queue in order, and a failed command clears what follows it, so the
        /// completion of a command belongs to the first pending command of its kind; those before
        /// it were cleared and never complete.
        /// </summary>
        private PendingCommand TakePendingCommand(eAPPLICATIONCOMMAND command, bool remove)
        {
            lock (_pendingCommands)
            {
                int index = _pendingCommands.FindIndex(p => p.Command == command);
                if (index < 0)
                {
                    return null;
                }
                PendingCommand pending = _pendingCommands[index];
                if (remove)
                {
                    foreach (PendingCommand cleared in _pendingCommands.Take(index))
                    {
                        cleared.Done.Set();
                    }
                    _pendingCommands.RemoveRange(0, index + 1);
                }
                return pending;
            }
        }

        private void Identify()
        {
            CommandInfo = Resources.INFO_SENDPROBEIDENTIFYCOMMAND;
            IdentifyProbe(null);
        }

        private void StopCast()
        {
            if (ShowMessage(Resources.MESSAGEDIALOG_STOPCASTCONFIRM, MessageBoxButton.YesNo, MessageBoxIcon.Question) == MessageBoxResult.Yes)
            {
                SendCommand(new CommandObject(eAPPLICATIONCOMMAND.STOPCAST, null));
            }
        }

        /// <summary>
        /// Typed keys go to the probe as they are; in verbose mode the probe echoes them back.
        /// </summary>
        public void SendKeys(string keys)
        {
            if (!string.IsNullOrEmpty(keys))
            {
                // A raw key's answer is the text the probe sent before the key went out.
                SendCommand(new CommandObject(eAPPLICATIONCOMMAND.PRESSEDKEY, keys), (results, answer, error) => ShowText(answer));
            }
        }

        /// <summary>
        /// Text from the probe goes to the terminal and to whoever listens for it.
        /// </summary>
        private void ShowText(string text)
        {
            if (!string.IsNullOrEmpty(text))
            {
                AppendTerminalText(text);
                OnTerminalText(text);
            }
        }

        #endregion // Commands

        #region Terminal

        /// <summary>
        /// Adds received text to the screen: a VT100 cursor-home or erase-down clears it, a
        /// backspace removes the last character, a line feed or a carriage return ends the line.
        /// </summary>
        public void AppendTerminalText(string text)
        {
            int clear = Math.Max(text.LastIndexOf(CONSTANTS.VT100_CURSORHOME_STRING, StringComparison.Ordinal), text.LastIndexOf(CONSTANTS.VT100_ERASEDOWN_STRING, StringComparison.Ordinal));
            if (clear >= 0)
            {
                ClearScreen();
                text = text.Substring(clear + CONSTANTS.VT100_COMMAND_LENGTH);
            }
            string line = _currentLine.Data;
            foreach (char c in text)
            {
                if (c == CONSTANTS.CR_STRING[0])
                {
                    _carriageReturn = true;
                    continue;
                }
                // A carriage return that no line feed follows ends the line too.
                if (c == CONSTANTS.LF_CHAR || _carriageReturn)
                {
                    SetCurrentLine(line);
                    OnTerminalLine(line);
                    _currentLine = new TerminalData(string.Empty);
                    line = string.Empty;
                }
                _carriageReturn = false;
                if (c == CONSTANTS.BACK_STRING[0])
                {
                    line = line.Length > 0 ? line.Substring(0, line.Length - 1) : line;
                }
                else if (c != CONSTANTS.LF_CHAR)
                {
                    line += c;
                }
            }
            SetCurrentLine(line);
        }

        private void SetCurrentLine(string line)
        {
            int index = TerminalLines.IndexOf(_currentLine);
            _currentLine = new TerminalData(line, _currentLine.ID);
            if (index >= 0)
            {
                TerminalLines[index] = _currentLine;
            }
            else
            {
                TerminalLines.Add(_currentLine);
                while (TerminalLines.Count > configuration.AdvancedSettings.MaxVisualizedLines)
                {
                    TerminalLines.RemoveAt(0);
                }
            }
        }

        /// <summary>
        /// Called with each line the terminal completes.
        /// </summary>
        partial void OnTerminalLine(string line);

        public void ClearScreen()
        {
            TerminalLines.Clear();
            _currentLine = new TerminalData(string.Empty);
        }

        public string TerminalText
        {
            get { return string.Join(Environment.NewLine, TerminalLines.Select(l => l.Data)); }
        }

        #endregion // Terminal

        #region IDataServiceNotify

        public void OnSubscribe(ERROR error)
        {
            RunOnUI(() => ApplicationStatus = error == ERROR.NO_ERROR ? APPLICATIONSTATUS.SUBSCRIBED : APPLICATIONSTATUS.SUBSCRIBE_ERROR);
        }

        public void OnUnsubscribe()
        {
            RunOnUI(() => ApplicationStatus = APPLICATIONSTATUS.UNSUBSCRIBED);
        }

        public void OnConnectDataSource(DataSourceBase dataSource, ERROR error)
        {
            if (error == ERROR.NO_ERROR)
            {
                _dataSource = dataSource;
            }
            RunOnUI(() =>
            {
                if (error == ERROR.NO_ERROR)
                {
                    ApplicationStatus = APPLICATIONSTATUS.CONNECTED;
                    DataSourceStatus = DATASOURCESTATUS.OPEN;
                }
                else
                {
                    ApplicationStatus = APPLICATIONSTATUS.CONNECTION_ERROR;
                    ShowMessage(Resources.MESSAGEDIALOG_CONNECTDATASOURCEERROR, MessageBoxButton.OK, MessageBoxIcon.Error);
                }
            });
        }

        public void OnDisconnectDataSource(DataSourceBase dataSource)
        {
            _dataSource = null;
            lock (_pendingCommands)
            {
                _pendingCommands.ForEach(p => p.Done.Set());
                _pendingCommands.Clear();
            }
            RunOnUI(() =>
            {
                ApplicationStatus = APPLICATIONSTATUS.DISCONNECTED;
                DataSourceStatus = DATASOURCESTATUS.CLOSED;
                DtrStatus = string.Empty;
            });
        }

        /// <summary>
        /// Text from the connected source is the probe's unsolicited output; an empty string from it
        /// is the progress of the command it runs; anything from another source is the completion
        /// of a command.
        /// </summary>
        public void OnChangeOfSourceData(DataSourceBase dataSource, object sourceData, ERROR error)
        {
            if (dataSource == _dataSource && dataSource != null)
            {
                string text = sourceData as string;
                if (!string.IsNullOrEmpty(text))
                {
                    RunOnUI(() => ShowText(text));
                }
                else if (dataSource.DataSourceCommand != null)
                {
                    PendingCommand running = TakePendingCommand(dataSource.DataSourceCommand.Command, false);
                    object parameters = dataSource.DataSourceCommand.Parameters;
                    if (running != null && running.Progress != null)
                    {
                        RunOnUI(() => running.Progress(parameters));
                    }
                }
                return;
            }
            if (dataSource == null || dataSource.DataSourceCommand == null)
            {
                return;
            }
            PendingCommand pending = TakePendingCommand(dataSource.DataSourceCommand.Command, true);
            if (pending == null)
            {
                return;
            }
            pending.Results = dataSource.DataSourceCommand.CommandResults;
            pending.Error = error;
            pending.Done.Set();
            DataSourceBase source = _dataSource;
            // A failed command clears the engine's queue (but in the telemetry test and the high
            // speed download): the commands sent after it end with it.
            List<PendingCommand> cleared = new List<PendingCommand>();
            if (error != ERROR.NO_ERROR && source != null && source.IsEmptyCommandQueue())
            {
                lock (_pendingCommands)
                {
                    cleared.AddRange(_pendingCommands);
                    _pendingCommands.Clear();
                }
                cleared.ForEach(p => p.Done.Set());
            }
            RunOnUI(() =>
            {
                if (source != null)
                {
                    CommandInfo = source.StatusCmd;
                }
                if (pending.Completed != null)
                {
                    pending.Completed(pending.Results, sourceData as string, error);
                }
                foreach (PendingCommand command in cleared.Where(p => p.Completed != null))
                {
                    command.Completed(null, string.Empty, ERROR.COMMAND_ERROR);
                }
            });
        }

        /// <summary>
        /// Called on the UI thread with the probe's unsolicited text.
        /// </summary>
        partial void OnTerminalText(string text);

        public void OnSendCommand(CommandObject command, ERROR error)
        {
            DataSourceBase source = _dataSource;
            RunOnUI(() =>
            {
                if (source != null)
                {
                    CommandInfo = Resources.INFO_COMMAND + " " + source.CmdSending + " " + Resources.INFO_RETRY + " " + source.NumberRetry + " " + Resources.INFO_STATUS + " " + source.StatusCmd;
                    ApplicationStatus = APPLICATIONSTATUS.DATAREQUESTING;
                }
            });
        }

        #endregion // IDataServiceNotify

        #region Tools and Help

        /// <summary>
        /// Starts Tools\CalriRen.exe WTerm with the terminal's folder as working directory, so it
        /// reads its lists from Tools\Configuration.
        /// </summary>
        private void StartAutonomyCalculator()
        {
            string folder = AppDomain.CurrentDomain.BaseDirectory;
            string calculator = Path.Combine(folder, "Tools", "CalriRen.exe");
            if (!File.Exists(calculator))
            {
                ShowMessage(Resources.WARNING_AUTONOMYCALCULATOR, MessageBoxButton.OK, MessageBoxIcon.Warning);
                return;
            }
            Process.Start(new ProcessStartInfo(calculator, "WTerm") { WorkingDirectory = folder });
        }

        private void OpenUserManual()
        {
            if (!File.Exists(CONSTANTS.MANUALFILENAME))
            {
                ShowMessage(Resources.USERMANUAL_MISSING, MessageBoxButton.OK, MessageBoxIcon.Warning);
                return;
            }
            Process.Start(new ProcessStartInfo(Path.GetFullPath(CONSTANTS.MANUALFILENAME)) { UseShellExecute = true });
        }

        #endregion // Tools and Help

        #region Dialogs

        private IDialogFacade _dialogFacade;

        /// <summary>
        /// Shows every dialog, owned by the main window.
        /// </summary>
        private IDialogFacade Dialogs
        {
            get
            {
                if (_dialogFacade == null)
                {
                    _dialogFacade = new DialogFacade { Owner = DialogOwner as System.Windows.Window };
                }
                return _dialogFacade;
            }
        }

        // Each dialog's owner part is in the MainViewModel file of that dialog group.
        partial void OpenCaptureToLog();
        partial void OpenSendFile();
        partial void OpenSerialPortSetup();
        partial void OpenSocketPortSetup();
        partial void OpenAspectSetup();
        partial void OpenAbout();
        partial void OpenInfoSendCmd();
        partial void OpenProbeSetTime();
        partial void OpenStatusInfo();
        partial void OpenBatterySmart();
        partial void OpenUploadCast();
        partial void OpenChartCast();
        partial void OpenSVPProfiler();
        partial void OpenUnattendedCast();
        partial void OpenTelemetryTest();
        partial void OpenFwUp();

        #endregion // Dialogs

        #region Helpers

        private void RunOnUI(Action action)
        {
            _uiInvoker(action);
        }

        public MessageBoxResult ShowMessage(string message, MessageBoxButton buttons, MessageBoxIcon icon)
        {
            if (_messageDialogService == null)
            {
                return MessageBoxResult.None;
            }
            return _messageDialogService.ShowMessageBox(message, Resources.APPLICATIONTITLE, buttons, icon);
        }

        #endregion // Helpers
    }
}
