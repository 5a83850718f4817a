using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using WpfTerminal.Constants;
using WpfTerminal.Dialogs.MessageDialogService;
using WpfTerminal.Model.DataModel;
using WpfTerminal.Model.DataSourceModel;
using WpfTerminal.Properties;

namespace WpfTerminal.ViewModel
{
    /// <summary>
    /// The connected probe (its model, firmware and serial number) and the probe data files of
    /// Configuration: AUTONOMYPROBELIST (a CTDAutonomy row per probe model), AUTONOMYBATTERYLIST,
    /// AUTONOMYSENSORLIST and the sensor-code file each probe row names. The lists are
    /// comma-separated, one row per line; '#' starts a comment line.
    /// </summary>
    public partial class MainViewModel
    {
        #region Fields

        private string _probeModel = string.Empty;
        private string _firmwareVersion = string.Empty;
        private string _serialNumber = string.Empty;

        #endregion // Fields

        #region Properties

        /// <summary>
        /// The model the probe reported to PI, empty until it is identified.
        /// </summary>
        public string ProbeModel
        {
            get { return _probeModel; }
            set { SetPropertyAndNotify(ref _probeModel, value); }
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

        #endregion // Properties

        #region Connected Probe

        /// <summary>
        /// Asks the probe its model (PI), firmware (FR) and serial number (SN), then hands identified
        /// the probe's AUTONOMYPROBELIST row (null when the model is not listed or PI fails).
        /// </summary>
        public void IdentifyProbe(Action<CTDAutonomy> identified)
        {
            ProbeModel = string.Empty;
            SendCommand(new CommandObject(eAPPLICATIONCOMMAND.NOVERBOSE, null));
            SendCommand(new CommandObject(eAPPLICATIONCOMMAND.PROBEIDENTIFY, null), (results, answer, error) =>
            {
                ProbeIdentificationData identification = results as ProbeIdentificationData;
                if (identification != null)
                {
                    ProbeModel = identification.DeviceType.Trim();
                    ProbeIdentity = identification.DeviceType + " " + identification.DeviceHwRevision;
                }
            });
            SendCommand(new CommandObject(eAPPLICATIONCOMMAND.FIRMWARERELEASE, null), (results, answer, error) =>
            {
                FirmwareReleaseData firmware = results as FirmwareReleaseData;
                FirmwareVersion = firmware != null ? firmware.Version.Trim() : string.Empty;
            });
            SendCommand(new CommandObject(eAPPLICATIONCOMMAND.PROBESERIALNUMBER, null), (results, answer, error) =>
            {
                DeviceSerialNumberData serial = results as DeviceSerialNumberData;
                SerialNumber = serial != null ? serial.SerialNumber.Trim() : string.Empty;
            });
            // VERBOSE completes last, also when a failure before it dropped it (with an error).
            SendCommand(new CommandObject(eAPPLICATIONCOMMAND.VERBOSE, null), (results, answer, error) =>
            {
                if (identified != null)
                {
                    identified(ProbeModel.Length > 0 ? FindAutonomyProbe(CONSTANTS.AUTONOMYPROBEFILENAME, ProbeModel) : null);
                }
            });
        }

        /// <summary>
        /// The row of the probe list whose type is the model, or null.
        /// </summary>
        public static CTDAutonomy FindAutonomyProbe(string fileName, string model)
        {
            return ReadAutonomyProbes(fileName).FirstOrDefault(p => p.Type == model);
        }

        /// <summary>
        /// The sensor codes of the probe's parameters file: code → [title, unit]. Shows
        /// MESSAGEDIALOG_SENSORCODEFILEERROR and gives an empty dictionary when it can't be read.
        /// </summary>
        public Dictionary<int, List<string>> GetSensorCodes(CTDAutonomy probe)
        {
            try
            {
                return ReadSensorCodes(CONSTANTS.DEVICES_ROOTPATH + probe.ParametersFileName);
            }
            catch (Exception)
            {
                ShowMessage(Resources.MESSAGEDIALOG_SENSORCODEFILEERROR, MessageBoxButton.OK, MessageBoxIcon.Error);
                return new Dictionary<int, List<string>>();
            }
        }

        #endregion // Connected Probe

        #region Probe Data Files

        public static List<CTDAutonomy> ReadAutonomyProbes(string fileName)
        {
            return ReadList(fileName, 9, f => new CTDAutonomy(f[0], ToDouble(f[1]), ToDouble(f[2]), int.Parse(f[3], CultureInfo.InvariantCulture),
                f[4], f[5] == CONSTANTS.GENERALCONSTANT_TRUE, f[6], int.Parse(f[7], CultureInfo.InvariantCulture), f[8]));
        }

        public static List<Battery> ReadAutonomyBatteries(string fileName)
        {
            return ReadList(fileName, 3, f => new Battery(f[0], ToDouble(f[1]), ToDouble(f[2])));
        }

        public static List<SensorAutonomy> ReadAutonomySensors(string fileName)
        {
            return ReadList(fileName, 3, f => new SensorAutonomy(f[0], ToDouble(f[1]), int.Parse(f[2], CultureInfo.InvariantCulture)));
        }

        /// <summary>
        /// Rows "code,title,unit"; throws when the file is missing.
        /// </summary>
        public static Dictionary<int, List<string>> ReadSensorCodes(string fileName)
        {
            if (!File.Exists(fileName))
            {
                throw new FileNotFoundException(fileName);
            }
            return ReadList(fileName, 3, f => f).ToDictionary(f => int.Parse(f[0], CultureInfo.InvariantCulture), f => new List<string> { f[1], f[2] });
        }

        /// <summary>
        /// The rows of a list with at least the given number of fields; a missing file is an
        /// empty list.
        /// </summary>
        private static List<T> ReadList<T>(string fileName, int fields, Func<string[], T> create)
        {
            if (!File.Exists(fileName))
            {
                return new List<T>();
            }
            return File.ReadAllLines(fileName)
                .Where(line => line.Trim().Length > 0 && !line.TrimStart().StartsWith("#"))
                .Select(line => line.Split(CONSTANTS.COMMA_STRING[0]).Select(f => f.Trim()).ToArray())
                .Where(f => f.Length >= fields)
                .Select(create)
                .ToList();
        }

        private static double ToDouble(string text)
        {
            return double.Parse(text, CultureInfo.InvariantCulture);
        }

        #endregion // Probe Data Files
    }
}
