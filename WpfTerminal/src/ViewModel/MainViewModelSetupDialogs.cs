/*
 * Opens the setup and information dialogs, copying the stored configuration into each dialog's
 * view model and, on OK, writing the edited values back to the in-memory configuration and,
 * through SaveConfiguration, to the file sections. The serial and socket setups also write the
 * port type under [COMMPORT], so whichever of the two was saved last sets it. The capture to log
 * keeps one StreamWriter in a field across calls. StartCaptureToLog replaces that writer, and
 * OnTerminalLine writes each terminal line through it while it is set.
 */
using System;
using System.IO;
using System.Linq;
using System.Windows.Media;
using WpfTerminal.Constants;
using WpfTerminal.Dialogs.About;
using WpfTerminal.Dialogs.AspectSetup;
using WpfTerminal.Dialogs.CaptureToLog;
using WpfTerminal.Dialogs.DialogService;
using WpfTerminal.Dialogs.InfoSendCmd;
using WpfTerminal.Dialogs.MessageDialogService;
using WpfTerminal.Dialogs.SerialPortSetup;
using WpfTerminal.Dialogs.SocketPortSetup;
using WpfTerminal.Model.DataModel;
using WpfTerminal.Model.DataSourceModel;
using WpfTerminal.Properties;

namespace WpfTerminal.ViewModel
{
    /// <summary>
    /// Owner part of the setup and information dialogs: port setups, aspect, about, the command
    /// queue info and the capture of the terminal lines to a log file.
    /// </summary>
    public partial class MainViewModel
    {
        #region Fields

        /// <summary>
        /// The open capture file, or null when no capture runs or the last attempt to open one
        /// failed. StartCaptureToLog disposes and replaces it, and OnTerminalLine writes to it.
        /// </summary>
        private StreamWriter _captureToLogWriter;

        #endregion // Fields

        #region Setup Dialogs

        partial void OpenSerialPortSetup()
        {
            // The dialog starts from the stored serial setup; Cancel leaves both the configuration
            // and the file untouched.
            SerialPortSetupData s = configuration.SerialPort;
            SerialPortSetupViewModel vm = new SerialPortSetupViewModel(Resources.SERIALPORTSETUP_TITLE, string.Empty)
            {
                Port = s.Port,
                Baudrate = s.Baudrate,
                Databit = s.Databit,
                Stopbit = s.Stopbit,
                Parity = s.Parity,
                Flowcontrol = s.Flowcontrol,
                DTRSignal = s.DTRSignal
            };
            if (Dialogs.ShowSerialPortSetupDialog(vm) == DialogResult.Ok)
            {
                // The stored setup is not edited in place: a new SerialPortSetupData is built from
                // the dialog's values.
                SaveSerialPortSetup(new SerialPortSetupData(vm.Port, vm.Baudrate, vm.Databit, vm.Stopbit, vm.Parity, vm.Flowcontrol, vm.DTRSignal));
            }
        }

        /// <summary>
        /// Makes the serial port the one to connect and writes [SERIALPORT] and [COMMPORT].
        /// </summary>
        public void SaveSerialPortSetup(SerialPortSetupData serialPort)
        {
            // The in-memory configuration changes before the file is written, so it holds the new
            // setup even if a save goes wrong.
            configuration.SerialPort = serialPort;
            configuration.PortType = CONSTANTS.CONFIGURATION_COMMPORT_SERIALTYPE;
            // All seven serial keys go into one call, as key/value pairs after the section name.
            SaveConfiguration(CONSTANTS.CONFIGURATIONFILE_SERIALPORT_SECTIONNAME,
                CONSTANTS.CONFIGURATIONFILE_SERIALPORT_PORTNAME_KEY, serialPort.Port,
                CONSTANTS.CONFIGURATIONFILE_SERIALPORT_BAUDRATE_KEY, serialPort.Baudrate,
                CONSTANTS.CONFIGURATIONFILE_SERIALPORT_DATABIT_KEY, serialPort.Databit,
                CONSTANTS.CONFIGURATIONFILE_SERIALPORT_STOPBIT_KEY, serialPort.Stopbit,
                CONSTANTS.CONFIGURATIONFILE_SERIALPORT_PARITY_KEY, serialPort.Parity,
                CONSTANTS.CONFIGURATIONFILE_SERIALPORT_FLOWCONTROL_KEY, serialPort.Flowcontrol,
                CONSTANTS.CONFIGURATIONFILE_SERIALPORT_DTRSIGNAL_KEY, serialPort.DTRSignal);
            // The port type lives in its own section, so it takes a second call.
            SaveConfiguration(CONSTANTS.CONFIGURATIONFILE_COMMPORT_SECTIONNAME, CONSTANTS.CONFIGURATIONFILE_COMMPORT_TYPE_KEY, configuration.PortType);
        }

        partial void OpenSocketPortSetup()
        {
            SocketPortSetupViewModel vm = new SocketPortSetupViewModel(Resources.SOCKETPORTSETUP_TITLE, string.Empty)
            {
                IPAddress = configuration.SocketPort.IPAddress,
                IPPort = configuration.SocketPort.IPPort
            };
            if (Dialogs.ShowSocketPortSetupDialog(vm) == DialogResult.Ok)
            {
                // The address and port are saved as the dialog holds them, as strings.
                SaveSocketPortSetup(vm.IPAddress, vm.IPPort);
            }
        }

        /// <summary>
        /// A socket port is a whole number from MINIMUM_SOCKET_IPPORT to MAXIMUM_SOCKET_IPPORT.
        /// </summary>
        public static bool IsSocketPortInRange(string ipPort)
        {
            int port;
            // TryParse accepts surrounding white space, so " 80 " parses. Text that is empty, not
            // numeric or too large for an int gives false. Both bounds are inclusive.
            return int.TryParse(ipPort, out port) && port >= CONSTANTS.MINIMUM_SOCKET_IPPORT && port <= CONSTANTS.MAXIMUM_SOCKET_IPPORT;
        }

        /// <summary>
        /// Makes the socket the port to connect and writes [SOCKETPORT] and [COMMPORT].
        /// </summary>
        public void SaveSocketPortSetup(string ipAddress, string ipPort)
        {
            configuration.SocketPort = new SocketPortSetupData(ipAddress, ipPort);
            configuration.PortType = CONSTANTS.CONFIGURATION_COMMPORT_SOCKETTYPE;
            SaveConfiguration(CONSTANTS.CONFIGURATIONFILE_SOCKETPORT_SECTIONNAME,
                CONSTANTS.CONFIGURATIONFILE_SOCKETPORT_IPADDRESS_KEY, ipAddress,
                CONSTANTS.CONFIGURATIONFILE_SOCKETPORT_IPPORT_KEY, ipPort);
            SaveConfiguration(CONSTANTS.CONFIGURATIONFILE_COMMPORT_SECTIONNAME, CONSTANTS.CONFIGURATIONFILE_COMMPORT_TYPE_KEY, configuration.PortType);
        }

        /// <summary>
        /// Colours and font size apply to the terminal at once; the language at the next start.
        /// A colour the lists do not hold stays as it was.
        /// </summary>
        partial void OpenAspectSetup()
        {
            // The old setup is kept so that, after configuration.AspectSetup is replaced, its
            // colours can stand in for a missing selection and its language can be compared.
            AspectSetupData aspect = configuration.AspectSetup;
            AspectSetupViewModel vm = new AspectSetupViewModel(Resources.ASPECTSETUP_TITLE, string.Empty) { FontSize = aspect.FontSize };
            // Colours are matched by their string form (#AARRGGBB for a solid brush) because two
            // brushes of the same colour are distinct objects. When no entry matches, the
            // selection is null.
            vm.Background = vm.ColorList.FirstOrDefault(c => c.BrushColor.ToString() == aspect.Background.ToString());
            vm.Foreground = vm.ColorList.FirstOrDefault(c => c.BrushColor.ToString() == aspect.Foreground.ToString());
            // An unknown stored language falls back to the first entry, which requires
            // LanguageList to hold at least one language.
            vm.Language = vm.LanguageList.FirstOrDefault(l => l.TextLanguage == aspect.Language) ?? vm.LanguageList[0];
            if (Dialogs.ShowAspectSetupDialog(vm) != DialogResult.Ok)
            {
                return;
            }
            // A selection can still be null here when the stored colour had no match in the list
            // and none was picked.
            Brush background = vm.Background?.BrushColor ?? aspect.Background;
            Brush foreground = vm.Foreground?.BrushColor ?? aspect.Foreground;
            configuration.AspectSetup = new AspectSetupData(background, foreground, vm.FontSize, vm.Language.TextLanguage);
            // Raised only after the configuration is replaced, so bindings read the new values.
            OnPropertyChanged(nameof(AspectSetup));
            // The brushes are stored as their string form, the same form used for matching when
            // the dialog opens.
            SaveAspectSetup(background.ToString(), foreground.ToString(), vm.FontSize, vm.Language.TextLanguage);
            // Compared with the old setup's language, so the restart message appears only when the
            // language actually changed.
            if (vm.Language.TextLanguage != aspect.Language)
            {
                ShowMessage(Resources.ASPECTSETUP_RESTARTMSG, MessageBoxButton.OK, MessageBoxIcon.Information);
            }
        }

        /// <summary>
        /// Writes [ASPECTSETUP]: the colours as #AARRGGBB, the font size and the language's English
        /// name; ISFIRTSLAUNCH is left as it is.
        /// </summary>
        public void SaveAspectSetup(string background, string foreground, int fontSize, string language)
        {
            SaveConfiguration(CONSTANTS.CONFIGURATIONFILE_ASPECTSETUP_SECTIONNAME,
                CONSTANTS.CONFIGURATIONFILE_ASPECTSETUP_BACKGROUND_KEY, background,
                CONSTANTS.CONFIGURATIONFILE_ASPECTSETUP_FOREGROUND_KEY, foreground,
                CONSTANTS.CONFIGURATIONFILE_ASPECTSETUP_FONTSIZE_KEY, fontSize,
                CONSTANTS.CONFIGURATIONFILE_ASPECTSETUP_LANGUAGE_KEY, language);
        }

        #endregion // Setup Dialogs

        #region Information Dialogs

        partial void OpenAbout()
        {
            Dialogs.ShowAboutDialog(new AboutViewModel(Resources.ABOUT_TITLE, string.Empty));
        }

        partial void OpenInfoSendCmd()
        {
            DataSourceBase source = DataSource;
            // The four queue figures are copied once, when the dialog opens.
            Dialogs.ShowInfoSendCmdDialog(new InfoSendCmdViewModel(Resources.INFOSENDCMD_TITLE, string.Empty)
            {
                CmdSending = source.CmdSending,
                NumberRetry = source.NumberRetry,
                CmdInQueque = source.CmdInQueque,
                StatusCmd = source.StatusCmd
            });
        }

        #endregion // Information Dialogs

        #region Capture To Log

        partial void OpenCaptureToLog()
        {
            CaptureToLogViewModel vm = new CaptureToLogViewModel(Resources.CAPTURETOLOG_TITLE, Resources.CAPTURETOLOG_MESSAGE)
            {
                CaptureToLogFilename = configuration.CaptureToLog.CaptureToLogFileName,
                AppendToLogFile = configuration.CaptureToLog.AppendToLogFile == CONSTANTS.GENERALCONSTANT_TRUE
            };
            if (Dialogs.ShowCaptureToLogDialog(vm) == DialogResult.Ok)
            {
                StartCaptureToLog(vm.CaptureToLogFilename, vm.AppendToLogFile);
            }
            // Disposed after both OK and Cancel.
            vm.Dispose();
        }

        /// <summary>
        /// Stores and writes [CAPTURETOLOG], then writes every following terminal line to the file,
        /// appended to it or in a new one; a capture already running ends.
        /// </summary>
        public void StartCaptureToLog(string fileName, bool append)
        {
            // The choice is stored and saved before the file is opened, so a failed open still
            // leaves the new name and mode in the configuration.
            configuration.CaptureToLog = new CaptureToLogData(fileName, Flag(append));
            SaveConfiguration(CONSTANTS.CONFIGURATIONFILE_CAPTURETOLOG_SECTIONNAME,
                CONSTANTS.CONFIGURATIONFILE_CAPTURETOLOG_CAPTURELOGFILENAME_KEY, fileName,
                CONSTANTS.CONFIGURATIONFILE_CAPTURETOLOG_APPEND_KEY, append);
            // The running capture is closed first, so reopening the same file does not collide
            // with the old writer.
            if (_captureToLogWriter != null)
            {
                _captureToLogWriter.Dispose();
            }
            // Cleared before the attempt, so a failed open leaves no capture running rather than
            // the old one.
            _captureToLogWriter = null;
            try
            {
                // With append false the file is created or truncated; with append true it is
                // created or extended.
                _captureToLogWriter = new StreamWriter(fileName, append);
            }
            catch (Exception ex)
            {
                // On failure the exception text is shown and CommandInfo keeps its previous
                // status.
                ShowMessage(ex.Message, MessageBoxButton.OK, MessageBoxIcon.Error);
                return;
            }
            CommandInfo = append ? Resources.CAPTURETOLOG_STATUSAPPEND : Resources.CAPTURETOLOG_STATUSCREATE;
        }

        partial void OnTerminalLine(string line)
        {
            if (_captureToLogWriter != null)
            {
                // Each line is flushed at once, so the file is up to date even if the writer is
                // never disposed.
                _captureToLogWriter.WriteLine(line);
                _captureToLogWriter.Flush();
            }
        }

        #endregion // Capture To Log
    }
}
