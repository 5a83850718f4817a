using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Text;
using System.Text.RegularExpressions;
using WpfTerminal.Constants;
using WpfTerminal.Dialogs.BatterySmart;
using WpfTerminal.Dialogs.DialogService;
using WpfTerminal.Dialogs.MessageDialogService;
using WpfTerminal.Dialogs.ProbeSetTime;
using WpfTerminal.Dialogs.SendFileDialog;
using WpfTerminal.Dialogs.StatusInfo;
using WpfTerminal.Helpers;
using WpfTerminal.Model.DataModel;
using WpfTerminal.Model.DataSourceModel;
using WpfTerminal.Properties;

namespace WpfTerminal.ViewModel
{
    /// <summary>
    /// The probe dialogs: set time, status info, battery and send file. The dialog view models live
    /// only in the Open methods; the rules they use take plain values.
    /// </summary>
    public partial class MainViewModel
    {
        #region Probe Set Time

        partial void OpenProbeSetTime()
        {
            ProbeSetTimeViewModel vm = new ProbeSetTimeViewModel(Resources.PROBESETTIME_TITLE, Resources.PROBESETTIME_MESSAGE);
            vm.IsUtcTime = configuration.ProbeSetTime.IsUtcTime;
            if (Dialogs.ShowProbeSetTimeDialog(vm) == DialogResult.Ok)
            {
                SetProbeTime(vm.IsUtcTime);
            }
        }

        /// <summary>
        /// Sets the probe clock (the worker puts in the time when it sends TS) and keeps the choice
        /// in [PROBESETTIME] TIMETYPE.
        /// </summary>
        public void SetProbeTime(bool isUtc)
        {
            SendCommandSequence(null, new CommandObject(eAPPLICATIONCOMMAND.PROBESETTIME, isUtc));
            configuration.ProbeSetTime.IsUtcTime = isUtc;
            SaveConfiguration(CONSTANTS.CONFIGURATIONFILE_PROBESETTIME_SECTIONNAME, CONSTANTS.CONFIGURATIONFILE_PROBESETTIME_TIMETYPE_KEY, TimeType(isUtc));
        }

        #endregion // Probe Set Time

        #region Status Info

        /// <summary>
        /// Identifies the probe, then asks MS, SS and BS; the dialog opens when BS completes (with
        /// an error when an earlier command failed and the engine dropped the rest).
        /// </summary>
        partial void OpenStatusInfo()
        {
            IdentifyProbe(row =>
            {
                StatusInfoViewModel vm = new StatusInfoViewModel(Resources.STATUSINFO_TITLE, string.Empty);
                vm.ProbeModel = ProbeModel;
                vm.HwRevision = HardwareRevision(ProbeIdentity, ProbeModel);
                vm.FirmwareVersion = FirmwareVersion;
                vm.SerialNumber = SerialNumber;
                vm.BatteryTypes = ReadAutonomyBatteries(CONSTANTS.AUTONOMYBATTERYFILENAME).Select(b => b.Type).ToList();
                Dictionary<int, List<string>> sensorCodes = row != null ? GetSensorCodes(row) : new Dictionary<int, List<string>>();

                SendCommand(new CommandObject(eAPPLICATIONCOMMAND.NOVERBOSE, null));
                SendCommand(new CommandObject(eAPPLICATIONCOMMAND.PROBEMEMORYSTATUS, null), (results, answer, error) =>
                {
                    DeviceMemoryStatusData memory = results as DeviceMemoryStatusData;
                    if (memory != null)
                    {
                        vm.UsedDataSet = memory.UsedDataSet;
                        vm.FreeDataSet = memory.FreeDataSet;
                        vm.UsedCast = memory.UsedCast;
                        vm.FreeCast = memory.FreeCast;
                    }
                });
                SendCommand(new CommandObject(eAPPLICATIONCOMMAND.SENSORSIDENTIFY, new DeviceSensorIdentifyCommandParameter(sensorCodes)), (results, answer, error) =>
                {
                    DeviceSensorsIdentifyData sensors = results as DeviceSensorsIdentifyData;
                    if (sensors != null)
                    {
                        vm.Sensors = SensorNames(sensors.DeviceSensorList, sensorCodes);
                    }
                });
                SendCommand(new CommandObject(eAPPLICATIONCOMMAND.BATTERYSMART, null), (results, answer, error) =>
                {
                    BatterySmartData battery = results as BatterySmartData;
                    if (battery != null)
                    {
                        vm.BatteryVoltage = battery.Voltage;
                        vm.BatteryLevel = battery.StateOfCharge;
                        vm.BatteryStatus = IsBatteryLow(battery.StateOfCharge, battery.BatSocLimit) ? Resources.STATUSINFO_BATTWARNING : string.Empty;
                    }
                    Dialogs.ShowStatusInfoDialog(vm);
                });
                SendCommand(new CommandObject(eAPPLICATIONCOMMAND.VERBOSE, null));
            });
        }

        /// <summary>
        /// The hardware revision out of the identity "model revision" that identification sets.
        /// </summary>
        public static string HardwareRevision(string probeIdentity, string probeModel)
        {
            return probeIdentity.Trim().Substring(probeModel.Length).Trim();
        }

        /// <summary>
        /// The name of each sensor code (e.g. "001") in the sensor-code dictionary, or the code itself.
        /// </summary>
        public static List<string> SensorNames(IEnumerable<string> codes, Dictionary<int, List<string>> sensorCodes)
        {
            return codes.Select(c =>
            {
                int code;
                List<string> sensor;
                return int.TryParse(c, out code) && sensorCodes.TryGetValue(code, out sensor) ? sensor[0] : c;
            }).ToList();
        }

        /// <summary>
        /// The battery warns when its state of charge is at or below the probe's limit (both percent).
        /// </summary>
        public static bool IsBatteryLow(int stateOfCharge, int socLimit)
        {
            return stateOfCharge <= socLimit;
        }

        #endregion // Status Info

        #region Battery

        /// <summary>
        /// Asks BS and shows its figures; nothing opens when BS fails.
        /// </summary>
        partial void OpenBatterySmart()
        {
            SendCommandSequence((results, answer, error) =>
            {
                BatterySmartData battery = results as BatterySmartData;
                if (battery == null)
                {
                    return;
                }
                BatterySmartViewModel vm = new BatterySmartViewModel(Resources.BATTERYSTATUS_TITLE, string.Empty);
                vm.Voltage = battery.Voltage;
                vm.Temperature = battery.Temperature;
                vm.DesignCapacity = battery.DesignCapacity;
                vm.RemainCapacity = battery.RemainCapacity;
                vm.FullCapacity = battery.FullCapacity;
                vm.StateOfCharge = battery.StateOfCharge;
                vm.StateOfHealth = battery.StateOfHealth;
                vm.Warning = IsBatteryLow(battery.StateOfCharge, battery.BatSocLimit) ? Resources.BATTERYSTATUS_WARNING : string.Empty;
                Dialogs.ShowBatterySmartDialog(vm);
            }, new CommandObject(eAPPLICATIONCOMMAND.BATTERYSMART, null));
        }

        #endregion // Battery

        #region Send File

        /// <summary>
        /// Picks a text file and sends it line by line while the dialog shows the progress;
        /// closing the dialog stops the sending.
        /// </summary>
        partial void OpenSendFile()
        {
            Microsoft.Win32.OpenFileDialog dialog = new Microsoft.Win32.OpenFileDialog();
            dialog.Filter = "Text files (*.txt)|*.txt|All files (*.*)|*.*";
            if (dialog.ShowDialog() != true)
            {
                return;
            }
            string fileName = dialog.FileName;
            string text;
            try
            {
                text = File.ReadAllText(fileName);
            }
            catch (Exception)
            {
                ShowMessage(Resources.MESSAGEDIALOG_SENDFILEERROR, MessageBoxButton.OK, MessageBoxIcon.Error);
                return;
            }
            int fileSize = Encoding.Default.GetByteCount(text);
            SendFileDialogViewModel vm = new SendFileDialogViewModel(Resources.SENDFILEDIALOG_TITLE, string.Empty);
            vm.SendFileData = SendFileProgress(fileName, fileSize, 0, 0);
            Stopwatch watch = Stopwatch.StartNew();
            bool stop = false;
            SendFileChunks(SplitFileIntoChunks(text), () => stop,
                sent => vm.SendFileData = SendFileProgress(fileName, fileSize, sent, watch.Elapsed.TotalSeconds),
                () => ShowMessage(Resources.MESSAGEDIALOG_SENDFILEERROR, MessageBoxButton.OK, MessageBoxIcon.Error));
            Dialogs.ShowSendFileDialogDialog(vm);
            stop = true;
        }

        /// <summary>
        /// The file's text cut after each line feed, each piece keeping its line ending.
        /// </summary>
        public static List<string> SplitFileIntoChunks(string text)
        {
            return Regex.Split(text, "(?<=\n)").Where(c => c.Length > 0).ToList();
        }

        /// <summary>
        /// Sends the chunks as raw keys (PRESSEDKEY), each one when the previous has completed, until
        /// stopped() is true. sent gets the bytes sent so far; failed runs when a chunk fails, and
        /// nothing more is sent. Text the probe sent meanwhile goes to the terminal.
        /// </summary>
        public void SendFileChunks(IList<string> chunks, Func<bool> stopped, Action<int> sent, Action failed)
        {
            int index = 0;
            int bytes = 0;
            Action next = null;
            next = () =>
            {
                if (index >= chunks.Count || stopped())
                {
                    return;
                }
                string chunk = chunks[index++];
                SendCommand(new CommandObject(eAPPLICATIONCOMMAND.PRESSEDKEY, chunk), (results, answer, error) =>
                {
                    ShowText(answer);
                    if (error != ERROR.NO_ERROR)
                    {
                        failed();
                        return;
                    }
                    bytes += Encoding.Default.GetByteCount(chunk);
                    sent(bytes);
                    next();
                });
            };
            next();
        }

        /// <summary>
        /// The progress figures (times in seconds): remaining time at the rate so far, estimated
        /// time = elapsed + remaining, progress in percent (100 for an empty file).
        /// </summary>
        public static SendFileDialogData SendFileProgress(string fileName, int fileSize, int bytesTransferred, double elapsedSeconds)
        {
            int remaining = bytesTransferred > 0 ? (int)(elapsedSeconds * (fileSize - bytesTransferred) / bytesTransferred) : 0;
            int progress = fileSize > 0 ? (int)(100L * bytesTransferred / fileSize) : 100;
            return new SendFileDialogData(fileName, fileSize, bytesTransferred, fileSize - bytesTransferred,
                (int)elapsedSeconds + remaining, (int)elapsedSeconds, remaining, progress);
        }

        #endregion // Send File
    }
}
