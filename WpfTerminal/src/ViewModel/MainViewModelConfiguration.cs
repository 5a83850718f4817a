/*
 * Fills the shared configuration object from an INI file and writes single sections back to it.
 * LoadConfiguration rebuilds each settings group through its constructor. Each value comes from a
 * typed Get overload that falls back to the group's current value. _configurationFile links the
 * two halves: LoadConfiguration sets it and SaveConfiguration writes to it, so the file a load
 * names is the one later saves change. Both halves use CreateParser, so files are read and written
 * in the same format.
 */
using System;
using System.Globalization;
using System.IO;
using IniParser;
using IniParser.Model;
using WpfTerminal.Constants;
using WpfTerminal.Model.DataModel;

namespace WpfTerminal.ViewModel
{
    /// <summary>
    /// Reads configuration.ini into configuration at start, and writes a group back when its
    /// dialog changes it. A key that is absent keeps the value configuration already holds (the
    /// defaults ConfigurationData was made with).
    /// </summary>
    public partial class MainViewModel
    {
        #region Fields

        /// <summary>
        /// The path SaveConfiguration writes to. It keeps this constant until LoadConfiguration
        /// replaces it.
        /// </summary>
        private string _configurationFile = CONSTANTS.CONFIGURATIONFILENAME;

        #endregion // Fields

        #region Read

        public void LoadConfiguration(string fileName)
        {
            // This is set before the existence check, so a later save creates the named file even
            // when it is missing now.
            _configurationFile = fileName;
            if (!File.Exists(fileName))
            {
                // With no file, configuration is left exactly as it was, and every group keeps its
                // defaults.
                return;
            }
            IniData data = CreateParser().ReadFile(fileName);
            // c is shorthand for configuration. Each group below is replaced by a new object built
            // from the file, not edited in place.
            ConfigurationData c = configuration;

            c.PortType = Get(data, CONSTANTS.CONFIGURATIONFILE_COMMPORT_SECTIONNAME, CONSTANTS.CONFIGURATIONFILE_COMMPORT_TYPE_KEY, c.PortType);

            string section = CONSTANTS.CONFIGURATIONFILE_SERIALPORT_SECTIONNAME;
            // Every argument reads one key and defaults to the current group's value. If a numeric
            // key holds text that won't parse, Convert throws and the load stops: groups already
            // assigned keep their new values and the later groups keep their old ones.
            c.SerialPort = new SerialPortSetupData(
                Get(data, section, CONSTANTS.CONFIGURATIONFILE_SERIALPORT_PORTNAME_KEY, c.SerialPort.Port),
                Get(data, section, CONSTANTS.CONFIGURATIONFILE_SERIALPORT_BAUDRATE_KEY, c.SerialPort.Baudrate),
                Get(data, section, CONSTANTS.CONFIGURATIONFILE_SERIALPORT_DATABIT_KEY, c.SerialPort.Databit),
                Get(data, section, CONSTANTS.CONFIGURATIONFILE_SERIALPORT_STOPBIT_KEY, c.SerialPort.Stopbit),
                Get(data, section, CONSTANTS.CONFIGURATIONFILE_SERIALPORT_PARITY_KEY, c.SerialPort.Parity),
                Get(data, section, CONSTANTS.CONFIGURATIONFILE_SERIALPORT_FLOWCONTROL_KEY, c.SerialPort.Flowcontrol),
                Get(data, section, CONSTANTS.CONFIGURATIONFILE_SERIALPORT_DTRSIGNAL_KEY, c.SerialPort.DTRSignal));

            section = CONSTANTS.CONFIGURATIONFILE_ADVANCED_SECTIONNAME;
            // a holds the current group, so absent keys default to its values while the
            // replacement is built.
            AdvancedSetttingsData a = c.AdvancedSettings;
            c.AdvancedSettings = new AdvancedSetttingsData(
                Get(data, section, CONSTANTS.CONFIGURATIONFILE_ADVANCED_MAXSERIALANSWERTIME_KEY, a.MaxSerialAnswerTime),
                Get(data, section, CONSTANTS.CONFIGURATIONFILE_ADVANCED_REPEATCOMMANDRETRY_KEY, a.RepeatCommandRetry),
                Get(data, section, CONSTANTS.CONFIGURATIONFILE_ADVANCED_MAXVISUALIZEDLINES_KEY, a.MaxVisualizedLines),
                Get(data, section, CONSTANTS.CONFIGURATIONFILE_ADVANCED_DELAYBETWEENRETRY_KEY, a.DelayBetweenRetry),
                Get(data, section, CONSTANTS.CONFIGURATIONFILE_ADVANCED_DELAYRETRYCOMPORTRECONNECT_KEY, a.DelayRetryComPortReconnect),
                Get(data, section, CONSTANTS.CONFIGURATIONFILE_ADVANCED_TIMEOUTCOMPORTRECONNECT_KEY, a.TimeoutComPortReConnect),
                Get(data, section, CONSTANTS.CONFIGURATIONFILE_ADVANCED_TIMEOUTBSREPEAT_KEY, a.TimeoutBsRepeat),
                Get(data, section, CONSTANTS.CONFIGURATIONFILE_ADVANCED_TIMEOUTBSICON_KEY, a.TimeoutBsIcon));

            section = CONSTANTS.CONFIGURATIONFILE_SOCKETPORT_SECTIONNAME;
            c.SocketPort = new SocketPortSetupData(
                Get(data, section, CONSTANTS.CONFIGURATIONFILE_SOCKETPORT_IPADDRESS_KEY, c.SocketPort.IPAddress),
                Get(data, section, CONSTANTS.CONFIGURATIONFILE_SOCKETPORT_IPPORT_KEY, c.SocketPort.IPPort));

            section = CONSTANTS.CONFIGURATIONFILE_CAPTURETOLOG_SECTIONNAME;
            c.CaptureToLog = new CaptureToLogData(
                Get(data, section, CONSTANTS.CONFIGURATIONFILE_CAPTURETOLOG_CAPTURELOGFILENAME_KEY, c.CaptureToLog.CaptureToLogFileName),
                Get(data, section, CONSTANTS.CONFIGURATIONFILE_CAPTURETOLOG_APPEND_KEY, c.CaptureToLog.AppendToLogFile));

            // The stored value is the UTC/local text, not a bool. The current flag is turned into
            // that text by TimeType to serve as the default, and the constructor receives the
            // text.
            c.ProbeSetTime = new ProbeSetTimeData(Get(data, CONSTANTS.CONFIGURATIONFILE_PROBESETTIME_SECTIONNAME, CONSTANTS.CONFIGURATIONFILE_PROBESETTIME_TIMETYPE_KEY, TimeType(c.ProbeSetTime.IsUtcTime)));

            section = CONSTANTS.CONFIGURATIONFILE_UPLOADCAST_SECTIONNAME;
            UploadCastData u = c.UploadCast;
            c.UploadCast = new UploadCastData(
                Get(data, section, CONSTANTS.CONFIGURATIONFILE_UPLOADCAST_TARGETFOLDER_KEY, u.TargetFolder),
                Get(data, section, CONSTANTS.CONFIGURATIONFILE_UPLOADCAST_CASTNAME_KEY, u.CastName),
                Get(data, section, CONSTANTS.CONFIGURATIONFILE_UPLOADCAST_RAWDATA_KEY, u.RAWData));
            // HighSpeed is not a constructor argument, so it is set on the new group afterwards.
            // Its default comes from u, the old group.
            c.UploadCast.HighSpeed = Get(data, section, CONSTANTS.CONFIGURATIONFILE_UPLOADCAST_HIGHSPEED_KEY, u.HighSpeed);

            // TargetFolder is carried over from the current group and is never read from the file.
            // Only TxtFileName comes from the chart section.
            c.ChartCastData = new ChartCastData(c.ChartCastData.TargetFolder,
                Get(data, CONSTANTS.CONFIGURATIONFILE_CHARTCAST_SECTIONNAME, CONSTANTS.CONFIGURATIONFILE_CHARTCAST_TXTFILENAME_KEY, c.ChartCastData.TxtFileName));

            section = CONSTANTS.CONFIGURATIONFILE_UNATTENDEDCAST_SECTIONNAME;
            UnattendedCastData n = c.UnattendedCast;
            c.UnattendedCast = new UnattendedCastData(
                Get(data, section, CONSTANTS.CONFIGURATIONFILE_UNATTENDEDCAST_TIMETYPE_KEY, TimeType(n.IsUtcTime)),
                Get(data, section, CONSTANTS.CONFIGURATIONFILE_UNATTENDEDCAST_TIMEDSTARTTIME_KEY, n.TimedStartTime),
                Get(data, section, CONSTANTS.CONFIGURATIONFILE_UNATTENDEDCAST_TIMEDTIMEINTERVAL_KEY, n.TimedTimeInterval),
                Get(data, section, CONSTANTS.CONFIGURATIONFILE_UNATTENDEDCAST_TIMEDNUMSAMPLES_KEY, n.TimedNumSamples),
                Get(data, section, CONSTANTS.CONFIGURATIONFILE_UNATTENDEDCAST_TIMEDNUMACQUISITIONS_KEY, n.TimedNumAcquisitions),
                Get(data, section, CONSTANTS.CONFIGURATIONFILE_UNATTENDEDCAST_TIMEDSWITCHOFF_KEY, n.TimedSwitchOff),
                Get(data, section, CONSTANTS.CONFIGURATIONFILE_UNATTENDEDCAST_LINEARNUMSAMPLES_KEY, n.LinearNumSamples),
                Get(data, section, CONSTANTS.CONFIGURATIONFILE_UNATTENDEDCAST_PRESSURESTEP_KEY, n.PressureStep),
                Get(data, section, CONSTANTS.CONFIGURATIONFILE_UNATTENDEDCAST_MEASURESFORSEC_KEY, n.MeasureForSec),
                Get(data, section, CONSTANTS.CONFIGURATIONFILE_UNATTENDEDCAST_TRIGGER_KEY, n.Trigger),
                Get(data, section, CONSTANTS.CONFIGURATIONFILE_UNATTENDEDCAST_MONITORINGTIMEOUT_KEY, n.MonitoringTimeout),
                Get(data, section, CONSTANTS.CONFIGURATIONFILE_UNATTENDEDCAST_BURSTSTARTTIME_KEY, n.BurstStartTime),
                Get(data, section, CONSTANTS.CONFIGURATIONFILE_UNATTENDEDCAST_BURSTTIMEINTERVAL_KEY, n.BurstTimeInterval),
                Get(data, section, CONSTANTS.CONFIGURATIONFILE_UNATTENDEDCAST_BURSTNUMCYCLES_KEY, n.BurstNumCycles),
                Get(data, section, CONSTANTS.CONFIGURATIONFILE_UNATTENDEDCAST_BURSTNUMSAMPLES_KEY, n.BurstNumSamples),
                Get(data, section, CONSTANTS.CONFIGURATIONFILE_UNATTENDEDCAST_ROSETTETIMEFACTOR_KEY, n.RosetteTimeFactor),
                Get(data, section, CONSTANTS.CONFIGURATIONFILE_UNATTENDEDCAST_ROSETTENUMBOTTLES_KEY, n.RosetteNumBottles),
                Get(data, section, CONSTANTS.CONFIGURATIONFILE_UNATTENDEDCAST_ROSETTEBOTTLEFIRE_KEY, n.RosetteBottleFire),
                Get(data, section, CONSTANTS.CONFIGURATIONFILE_UNATTENDEDCAST_ROSETTEREVERSEDEPTH_KEY, n.RosetteReverseDepth),
                Get(data, section, CONSTANTS.CONFIGURATIONFILE_UNATTENDEDCAST_ROSETTEDEPTHSTEP_KEY, n.RosetteDepthStep));

            section = CONSTANTS.CONFIGURATIONFILE_SVPPROFILER_SECTIONNAME;
            SVPProfilerData s = c.SVPProfilerData;
            // As with the chart group, TargetFolder is kept from the current value and only the
            // remaining keys are read.
            c.SVPProfilerData = new SVPProfilerData(s.TargetFolder,
                Get(data, section, CONSTANTS.CONFIGURATIONFILE_SVPPROFILER_CASTNAME_KEY, s.CastName),
                Get(data, section, CONSTANTS.CONFIGURATIONFILE_SVPPROFILER_PRESSURESTART_KEY, s.PressureStart),
                Get(data, section, CONSTANTS.CONFIGURATIONFILE_SVPPROFILER_PRESSURESTOP_KEY, s.PressureStop),
                Get(data, section, CONSTANTS.CONFIGURATIONFILE_SVPPROFILER_PRESSURESTEP_KEY, s.PressureStep),
                Get(data, section, CONSTANTS.CONFIGURATIONFILE_SVPPROFILER_UPWARDPROFILING_KEY, s.UpwardProfiling),
                Get(data, section, CONSTANTS.CONFIGURATIONFILE_SVPPROFILER_DOWNWARDPROFILING_KEY, s.DownwardProfiling),
                Get(data, section, CONSTANTS.CONFIGURATIONFILE_SVPPROFILER_SVPFORMAT_KEY, s.SVPFormat),
                Get(data, section, CONSTANTS.CONFIGURATIONFILE_SVPPROFILER_ASVPFORMAT_KEY, s.AsvpFormat),
                Get(data, section, CONSTANTS.CONFIGURATIONFILE_SVPPROFILER_LATITUDE_KEY, s.Latitude),
                Get(data, section, CONSTANTS.CONFIGURATIONFILE_SVPPROFILER_LONGITUDE_KEY, s.Longitude),
                Get(data, section, CONSTANTS.CONFIGURATIONFILE_SVPPROFILER_RADII_KEY, s.Radii));

            // The brushes are WPF objects: the group is read only where the file holds it.
            if (data.Sections.ContainsSection(CONSTANTS.CONFIGURATIONFILE_ASPECTSETUP_SECTIONNAME))
            {
                // Without the section, the brushes, font size and language keep their current
                // values.
                ReadAspectSetup(data);
            }
        }

        private void ReadAspectSetup(IniData data)
        {
            string section = CONSTANTS.CONFIGURATIONFILE_ASPECTSETUP_SECTIONNAME;
            AspectSetupData aspect = configuration.AspectSetup;
            // Each brush is read as text and turned back into a Brush by BrushConverter. An absent
            // key defaults to the current brush's ToString form, so the same brush is rebuilt.
            // Text the converter cannot parse makes ConvertFrom throw.
            System.Windows.Media.BrushConverter converter = new System.Windows.Media.BrushConverter();
            configuration.AspectSetup = new AspectSetupData(
                (System.Windows.Media.Brush)converter.ConvertFrom(Get(data, section, CONSTANTS.CONFIGURATIONFILE_ASPECTSETUP_BACKGROUND_KEY, aspect.Background.ToString())),
                (System.Windows.Media.Brush)converter.ConvertFrom(Get(data, section, CONSTANTS.CONFIGURATIONFILE_ASPECTSETUP_FOREGROUND_KEY, aspect.Foreground.ToString())),
                Get(data, section, CONSTANTS.CONFIGURATIONFILE_ASPECTSETUP_FONTSIZE_KEY, aspect.FontSize),
                Get(data, section, CONSTANTS.CONFIGURATIONFILE_ASPECTSETUP_LANGUAGE_KEY, aspect.Language));
        }

        private static string Get(IniData data, string section, string key, string defaultValue)
        {
            // The stored text wins only when both the section and the key exist. A present key
            // wins even if its value is empty or won't parse for the typed overloads.
            return data.Sections.ContainsSection(section) && data[section].ContainsKey(key) ? data[section][key] : defaultValue;
        }

        private static int Get(IniData data, string section, string key, int defaultValue)
        {
            // The default is formatted in the invariant culture so it parses back unchanged. For
            // example, 9600 becomes "9600" and returns as 9600. Text that is not an integer throws
            // FormatException.
            return Convert.ToInt32(Get(data, section, key, defaultValue.ToString(CultureInfo.InvariantCulture)), CultureInfo.InvariantCulture);
        }

        private static double Get(IniData data, string section, string key, double defaultValue)
        {
            // Invariant formatting makes a default of 0.5 travel as "0.5" even where the current
            // culture uses a decimal comma, so it parses back to 0.5.
            return Convert.ToDouble(Get(data, section, key, defaultValue.ToString(CultureInfo.InvariantCulture)), CultureInfo.InvariantCulture);
        }

        private static bool Get(IniData data, string section, string key, bool defaultValue)
        {
            // Only text equal to GENERALCONSTANT_TRUE reads as true, and any other text reads as
            // false. The default goes through Flag so that an absent key returns the default.
            return Get(data, section, key, Flag(defaultValue)) == CONSTANTS.GENERALCONSTANT_TRUE;
        }

        #endregion // Read

        #region Write

        /// <summary>
        /// Writes the keys of one section as KEY=VALUE, leaving the rest of the file as it was.
        /// keysAndValues alternates key and value.
        /// </summary>
        public void SaveConfiguration(string section, params object[] keysAndValues)
        {
            FileIniDataParser parser = CreateParser();
            // An existing file is read whole so other sections and keys survive the write. A new
            // IniData takes the parser's configuration so it is written in the same format.
            IniData data = File.Exists(_configurationFile) ? parser.ReadFile(_configurationFile) : new IniData { Configuration = parser.Parser.Configuration };
            if (!data.Sections.ContainsSection(section))
            {
                data.Sections.AddSection(section);
            }
            // Items are taken in pairs, and a trailing key without a value is skipped. With 5
            // items, pairs (0,1) and (2,3) are written and item 4 is ignored.
            for (int i = 0; i + 1 < keysAndValues.Length; i += 2)
            {
                // A key that is not a string makes this cast throw.
                string key = (string)keysAndValues[i];
                object value = keysAndValues[i + 1];
                // Removing first makes the pair replace any existing key of that name.
                data[section].RemoveKey(key);
                // A bool is written through Flag so the bool Get reads it back. Other values use
                // the invariant culture so the int and double Get overloads parse them.
                data[section].AddKey(key, value is bool ? Flag((bool)value) : Convert.ToString(value, CultureInfo.InvariantCulture));
            }
            // GetFullPath gives a bare file name a folder. Without it, GetDirectoryName would
            // return an empty string, which CreateDirectory rejects.
            Directory.CreateDirectory(Path.GetDirectoryName(Path.GetFullPath(_configurationFile)));
            parser.WriteFile(_configurationFile, data);
        }

        private static FileIniDataParser CreateParser()
        {
            FileIniDataParser parser = new FileIniDataParser();
            // '#' marks comment lines, both when a file is read and when it is written.
            parser.Parser.Configuration.CommentString = "#";
            // No spacer around '=' makes keys come out as KEY=VALUE.
            parser.Parser.Configuration.AssigmentSpacer = string.Empty;
            return parser;
        }

        private static string Flag(bool value)
        {
            // This must produce the same text that the bool Get compares against, so a saved flag
            // reads back unchanged.
            return value ? CONSTANTS.GENERALCONSTANT_TRUE : CONSTANTS.GENERALCONSTANT_FALSE;
        }

        private static string TimeType(bool isUtc)
        {
            // Used only to turn a current bool into the UTC/local text that serves as a default
            // when reading.
            return isUtc ? CONSTANTS.CONFIGURATIONFILE_PROBESETTIME_UTCTIME : CONSTANTS.CONFIGURATIONFILE_PROBESETTIME_LOCALTIME;
        }

        #endregion // Write
    }
}
