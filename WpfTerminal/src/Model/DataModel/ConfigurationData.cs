/*
 * Builds the application's default settings. The constructor fills each settings section object
 * (serial, socket, appearance, cast, logging, probe time, upload, chart, SVP and advanced) with
 * fixed literals or values taken from CONSTANTS. The public properties hand out and replace whole
 * section objects, so a caller can swap in other sections after construction. No validation
 * happens here, and each section class receives the values exactly as given.
 */
using System;
using WpfTerminal.Constants;

namespace WpfTerminal.Model.DataModel
{
    public class ConfigurationData
    {
        private SerialPortSetupData _serialPort;
        private SocketPortSetupData _socketPort;
        private AdvancedSetttingsData _advancedSettings;
        private AspectSetupData _aspectSetup;
        private ChartCastData _chartCastData;
        private UnattendedCastData _unattendedCast;
        private SVPProfilerData _sVPProfilerData;
        private string _portType;


        private CaptureToLogData _captureToLog;
        private ProbeSetTimeData _probeSetTime;
        private UploadCastData _uploadCast;

        public SerialPortSetupData SerialPort { get => _serialPort; set => _serialPort = value; }
        public SocketPortSetupData SocketPort { get => _socketPort; set => _socketPort = value; }
        public AdvancedSetttingsData AdvancedSettings { get => _advancedSettings; set => _advancedSettings = value; }
        public AspectSetupData AspectSetup { get => _aspectSetup; set => _aspectSetup = value; }
        public ChartCastData ChartCastData { get => _chartCastData; set => _chartCastData = value; }
        public UnattendedCastData UnattendedCast { get => _unattendedCast; set => _unattendedCast = value; }
        public SVPProfilerData SVPProfilerData { get => _sVPProfilerData; set => _sVPProfilerData = value; }
        /// <summary>
        /// PortType is the only member the constructor does not set, so it stays null until a
        /// caller assigns it.
        /// </summary>
        public string PortType { get => _portType; set => _portType = value; }
        public CaptureToLogData CaptureToLog { get => _captureToLog; set => _captureToLog = value; }
        public ProbeSetTimeData ProbeSetTime { get => _probeSetTime; set => _probeSetTime = value; }
        public UploadCastData UploadCast { get => _uploadCast; set => _uploadCast = value; }

        public ConfigurationData()
        {

            // Serial defaults are kept as strings in the exact spellings that
            // SerialPortSetupData's Get methods match, such as "NONE" for parity and flow control
            // and "1" for stop bits.
            _serialPort = new SerialPortSetupData(
                    port: "COM1",
                    baudrate: "9600",
                    databit: "8",
                    stopbit: "1",
                    parity: "NONE",
                    flowcontrol: "NONE",
                    dtrSignal: "TRUE");
            _socketPort = new SocketPortSetupData(
                "192.168.0.1",
                "5000");
            // BrushConverter parses the colour strings from CONSTANTS into brushes, and a string
            // it cannot parse throws here, which stops construction. The font size is read with
            // the invariant culture, so the result does not depend on the machine's locale.
            _aspectSetup = new AspectSetupData(
                    (System.Windows.Media.Brush)new System.Windows.Media.BrushConverter().ConvertFrom(CONSTANTS.DEFAULT_BACKGROUND),
                    (System.Windows.Media.Brush)new System.Windows.Media.BrushConverter().ConvertFrom(CONSTANTS.DEFAULT_FOREGROUND),
                    Convert.ToInt32(value: CONSTANTS.DEFAULT_FONTSIZE, provider: System.Globalization.CultureInfo.InvariantCulture),
                    "English");
            // Times of day and durations are passed as strings such as "13:30:00" and "00:10:00"
            // and are not parsed here. The numeric defaults are parsed from CONSTANTS with the
            // invariant culture. All arguments are positional, so their order must match the
            // UnattendedCastData constructor.
            _unattendedCast = new UnattendedCastData(
                "LOCAL",
                "13:30:00",
                "00:10:00",
                Convert.ToInt32(value: CONSTANTS.DEFAULT_UNATTENDEDCAST_TIMEDNUMSAMPLES, provider: System.Globalization.CultureInfo.InvariantCulture),
                Convert.ToInt32(value: CONSTANTS.DEFAULT_UNATTENDEDCAST_TIMEDNUMACQUISITIONS, provider: System.Globalization.CultureInfo.InvariantCulture),
                Convert.ToBoolean(CONSTANTS.DEFAULT_UNATTENDEDCAST_TIMEDSWITCHOFF),
                Convert.ToInt32(value: CONSTANTS.DEFAULT_UNATTENDEDCAST_LINEARNUMSAMPLES, provider: System.Globalization.CultureInfo.InvariantCulture),
                Convert.ToDouble(value: CONSTANTS.DEFAULT_UNATTENDEDCAST_PRESSURESTEP, provider: System.Globalization.CultureInfo.InvariantCulture),
                Convert.ToDouble(value: CONSTANTS.DEFAULT_UNATTENDEDCAST_MEASURESFORSEC, provider: System.Globalization.CultureInfo.InvariantCulture),
                Convert.ToDouble(value: CONSTANTS.DEFAULT_UNATTENDEDCAST_TRIGGER, provider: System.Globalization.CultureInfo.InvariantCulture),
                "00:10:00",
                "13:30:00",
                "00:10:00",
                Convert.ToInt32(value: CONSTANTS.DEFAULT_UNATTENDEDCAST_BURSTNUMCYCLES, provider: System.Globalization.CultureInfo.InvariantCulture),
                Convert.ToInt32(value: CONSTANTS.DEFAULT_UNATTENDEDCAST_BURSTNUMSAMPLES, provider: System.Globalization.CultureInfo.InvariantCulture),
                "00:10:00",
                Convert.ToInt32(value: CONSTANTS.DEFAULT_UNATTENDEDCAST_ROSETTENUMBOTTLES, provider: System.Globalization.CultureInfo.InvariantCulture),
                Convert.ToInt32(value: CONSTANTS.DEFAULT_UNATTENDEDCAST_ROSETTEBOTTLEFIRE, provider: System.Globalization.CultureInfo.InvariantCulture),
                Convert.ToDouble(value: CONSTANTS.DEFAULT_UNATTENDEDCAST_ROSETTEREVERSEDEPTH, provider: System.Globalization.CultureInfo.InvariantCulture),
                Convert.ToDouble(value: CONSTANTS.DEFAULT_UNATTENDEDCAST_ROSETTEDEPTHSTEP, provider: System.Globalization.CultureInfo.InvariantCulture)
                );
            // Capture to log starts with a default file name, and its flag is the string "FALSE"
            // rather than a bool.
            _captureToLog = new CaptureToLogData(
                    "CaptureLogFile.txt",
                    "FALSE");
            _probeSetTime = new ProbeSetTimeData("LOCAL");
            // The upload and chart sections start with an empty first string and a fixed name. The
            // upload raw-data flag comes from CONSTANTS.
            _uploadCast = new UploadCastData(
                    "",
                    "CAST",
                    Convert.ToBoolean(CONSTANTS.DEFAULT_UPLOADCAST_RAWDATA)
                    );
            _chartCastData = new ChartCastData(
                    "",
                    "ChartData"
                    );
            _sVPProfilerData = new SVPProfilerData(
                "",
                "SVP",
                Convert.ToDouble(CONSTANTS.DEFAULT_SVPPROFILING_PRESSURESTART),
                Convert.ToDouble(CONSTANTS.DEFAULT_SVPPROFILING_PRESSURESTOP),
                Convert.ToDouble(CONSTANTS.DEFAULT_SVPPROFILING_PRESSURESTEP),
                Convert.ToBoolean(CONSTANTS.DEFAULT_SVPPROFILING_UPWARD),
                Convert.ToBoolean(CONSTANTS.DEFAULT_SVPPROFILING_DOWNWARD),
                Convert.ToBoolean(CONSTANTS.DEFAULT_SVPPROFILING_SVPFORMAT),
                Convert.ToBoolean(CONSTANTS.DEFAULT_SVPPROFILING_ASVPFORMAT),
                "45.548518",
                "9.284633",
                "1"
                );
            // These are integer constants, so no parsing or culture applies. The units are
            // not fixed by this class.
            _advancedSettings = new AdvancedSetttingsData(
                    CONSTANTS.DEFAULT_ADVANCED_MAXSERIALANSWERTIME,
                    CONSTANTS.DEFAULT_ADVANCED_REPEATCOMMANDRETRY,
                    CONSTANTS.DEFAULT_ADVANCED_MAXVISUALIZEDLINES,
                    CONSTANTS.DEFAULT_ADVANCED_DELAYBETWEENRETRY,
                    CONSTANTS.DEFAULT_ADVANCED_DELAYRETRYCOMPORTRECONNECT,
                    CONSTANTS.DEFAULT_ADVANCED_TIMEOUTCOMPORTRECONNECT,
                    CONSTANTS.DEFAULT_ADVANCED_TIMEOUTBSREPEAT,
                    CONSTANTS.DEFAULT_ADVANCED_TIMEOUTBSICON);
        }
    }
}
