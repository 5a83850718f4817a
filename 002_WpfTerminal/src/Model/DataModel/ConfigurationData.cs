using System;

namespace WpfTerminal.Model.DataModel
{
    /// <summary>
    /// Holds one object per settings group and fills each with built-in defaults, so no group
    /// except PortType is null after construction. The setters replace a whole group at once.
    /// </summary>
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
        /// PortType gets no default here and stays null until set.
        /// </summary>
        public string PortType { get => _portType; set => _portType = value; }
        public CaptureToLogData CaptureToLog { get => _captureToLog; set => _captureToLog = value; }
        public ProbeSetTimeData ProbeSetTime { get => _probeSetTime; set => _probeSetTime = value; }
        public UploadCastData UploadCast { get => _uploadCast; set => _uploadCast = value; }

        public ConfigurationData()
        {

            // These texts must match the case labels in SerialPortSetupData exactly, e.g. "NONE"
            // and not "None". Any other spelling falls back to None or One without an error.
            _serialPort = new SerialPortSetupData(
                    port: "COM1",
                    baudrate: "9600",
                    databit: "8",
                    stopbit: "1",
                    parity: "NONE",
                    flowcontrol: "NONE",
                    dtrSignal: "TRUE");
            _socketPort = new SocketPortSetupData(
                ipAddress: "192.168.0.1",
                port: "5000");
            // Colours are "#AARRGGBB" text, and the FF alpha makes both brushes fully opaque.
            // BrushConverter throws on malformed text, so a bad default fails when the object is
            // built.
            _aspectSetup = new AspectSetupData(
                    bgColor: (System.Windows.Media.Brush)new System.Windows.Media.BrushConverter().ConvertFrom("#FFFFFFFF"),
                    txColor: (System.Windows.Media.Brush)new System.Windows.Media.BrushConverter().ConvertFrom("#FF000000"),
                    fontSize: Convert.ToInt32(value: "12", provider: System.Globalization.CultureInfo.InvariantCulture),
                    selectedLanguage: "English");
            // Numbers here are parsed with the invariant culture, so a locale that uses a comma as
            // the decimal mark cannot turn "1.0" into another value or an exception. Time values
            // stay as text and are not checked here.
            _unattendedCast = new UnattendedCastData(
                startsource: "LOCAL",
                starttime: "13:30:00",
                autorunInterval: "00:10:00",
                repetition: Convert.ToInt32(value: "1", provider: System.Globalization.CultureInfo.InvariantCulture),
                surveylimit: Convert.ToInt32(value: "2000", provider: System.Globalization.CultureInfo.InvariantCulture),
                customlimit: Convert.ToBoolean("TRUE"),
                functionCode: Convert.ToInt32(value: "1", provider: System.Globalization.CultureInfo.InvariantCulture),
                datlimit: Convert.ToDouble(value: "1.0", provider: System.Globalization.CultureInfo.InvariantCulture),
                datestart: Convert.ToDouble(value: "10", provider: System.Globalization.CultureInfo.InvariantCulture),
                dateend: Convert.ToDouble(value: "1.0", provider: System.Globalization.CultureInfo.InvariantCulture),
                interval: "00:10:00",
                surveytime: "13:30:00",
                repetitioninterval: "00:10:00",
                iterations: Convert.ToInt32(value: "10", provider: System.Globalization.CultureInfo.InvariantCulture),
                usinginterval: Convert.ToInt32(value: "1", provider: System.Globalization.CultureInfo.InvariantCulture),
                repetitioninterval2: "00:10:00",
                repetitions: Convert.ToInt32(value: "12", provider: System.Globalization.CultureInfo.InvariantCulture),
                minRepetition: Convert.ToInt32(value: "1", provider: System.Globalization.CultureInfo.InvariantCulture),
                distancetoTravel: Convert.ToDouble(value: "1", provider: System.Globalization.CultureInfo.InvariantCulture),
                speedLimit: Convert.ToDouble(value: "1", provider: System.Globalization.CultureInfo.InvariantCulture)
                );
            _captureToLog = new CaptureToLogData(
                    captureLogFile: "CaptureLogFile.txt",
                    captureErrorToLog: "FALSE");
            _probeSetTime = new ProbeSetTimeData(sourceTime: "LOCAL");
            _uploadCast = new UploadCastData(
                    uploadDatafilePath: "",
                    nameFilter: "CAST",
                    useNameFilter: Convert.ToBoolean("FALSE")
                    );
            _chartCastData = new ChartCastData(
                    chartDatafilePath: "",
                    chartDatafileName: "ChartData"
                    );
            // Unlike the block above, these conversions use the current culture. "1" reads the
            // same everywhere, but text with a decimal point would depend on the locale.
            _sVPProfilerData = new SVPProfilerData(
                dataBasePath: "",
                castfileDescription: "SVP",
                convergenceBottom: Convert.ToDouble("1"),
                convergenceSurface: Convert.ToDouble("1"),
                convergenceMedium: Convert.ToDouble("1"),
                saveSVP: Convert.ToBoolean("TRUE"),
                useMedianFilter: Convert.ToBoolean("FALSE"),
                useMeanFilter: Convert.ToBoolean("FALSE"),
                useInconsistentFilter: Convert.ToBoolean("FALSE"),
                latitude: "45.548518",
                longitude: "9.284633",
                geodeticSystem: "1"
                );
            // These are plain integer literals, so no parsing or culture applies. The units are
            // not fixed by this class.
            _advancedSettings = new AdvancedSetttingsData(
                    accessTimeOut: 1000,
                    nrCyclesTimeoutResponse: 10,
                    timeoutResponseWaiting: 200,
                    connectionBindInterval: 1000,
                    aspectRefresh: 5000,
                    nrStattio: 30,
                    lat: 30,
                    chartAcqNaN: 2);
        }
    }
}
