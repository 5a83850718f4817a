using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Windows.Threading;
using Microsoft.Win32;
using WpfTerminal.Constants;
using WpfTerminal.Dialogs.DialogService;
using WpfTerminal.Dialogs.FwUpDialog;
using WpfTerminal.Dialogs.MessageDialogService;
using WpfTerminal.Dialogs.TelemetryTest;
using WpfTerminal.Dialogs.UnattendedCast;
using WpfTerminal.Helpers;
using WpfTerminal.Model.DataModel;
using WpfTerminal.Model.DataSourceModel;
using WpfTerminal.Properties;

namespace WpfTerminal.ViewModel
{
    /// <summary>
    /// The owner of the acquisition dialogs: the unattended cast programs, the telemetry test and
    /// the firmware upgrade.
    /// </summary>
    public partial class MainViewModel
    {
        #region Fields

        /// <summary>
        /// Receives the probe's unsolicited text while the telemetry reception test runs.
        /// </summary>
        private Action<string> _telemetryText;

        #endregion // Fields

        #region Unattended Cast

        /// <summary>
        /// Identifies the probe and asks its sensors (SS), then shows the dialog.
        /// </summary>
        partial void OpenUnattendedCast()
        {
            IdentifyProbe(probe =>
            {
                Dictionary<int, List<string>> codes = probe != null ? GetSensorCodes(probe) : new Dictionary<int, List<string>>();
                SendCommandSequence((results, answer, error) =>
                {
                    DeviceSensorsIdentifyData sensors = results as DeviceSensorsIdentifyData;
                    ShowUnattendedCast(probe, codes, sensors != null ? sensors.DeviceSensorList.Select(c => int.Parse(c, CultureInfo.InvariantCulture)).ToList() : new List<int>());
                }, new CommandObject(eAPPLICATIONCOMMAND.SENSORSIDENTIFY, new DeviceSensorIdentifyCommandParameter(codes)));
            });
        }

        /// <summary>
        /// Presets the dialog from configuration.UnattendedCast and the probe's row of the probe
        /// list (null when unknown: no acquisition is offered), and saves the settings when it
        /// closes with Ok (Close, or a program the probe accepted).
        /// </summary>
        private void ShowUnattendedCast(CTDAutonomy probe, Dictionary<int, List<string>> codes, List<int> sensorCodes)
        {
            UnattendedCastViewModel vm = new UnattendedCastViewModel(Resources.UNATTENDEDCAST_TITLE, string.Empty);
            UnattendedCastData c = configuration.UnattendedCast;
            vm.IsUtcTime = c.IsUtcTime;
            vm.TimedStartTime = c.TimedStartTime;
            vm.TimedTimeInterval = c.TimedTimeInterval;
            vm.TimedNumSamples = c.TimedNumSamples;
            vm.TimedNumAcquisitions = c.TimedNumAcquisitions;
            vm.TimedSwitchOff = c.TimedSwitchOff;
            vm.LinearNumSamples = c.LinearNumSamples;
            vm.PressureStep = c.PressureStep;
            vm.MeasureForSec = c.MeasureForSec;
            vm.Trigger = c.Trigger;
            vm.MonitoringTimeout = c.MonitoringTimeout;
            vm.BurstStartTime = c.BurstStartTime;
            vm.BurstTimeInterval = c.BurstTimeInterval;
            vm.BurstNumCycles = c.BurstNumCycles;
            vm.BurstNumSamples = c.BurstNumSamples;
            vm.RosetteTimeFactor = c.RosetteTimeFactor;
            vm.RosetteNumBottles = c.RosetteNumBottles;
            vm.RosetteBottleFire = c.RosetteBottleFire;
            vm.RosetteReverseDepth = c.RosetteReverseDepth;
            vm.RosetteDepthStep = c.RosetteDepthStep;

            string types = probe != null ? probe.UnattendedCastType : string.Empty;
            vm.TimedVisible = types.Contains(CONSTANTS.ID_TIMEDCAST);
            vm.LinearVisible = types.Contains(CONSTANTS.ID_LINEARCAST);
            vm.ContinuousVisible = types.Contains(CONSTANTS.ID_CONTINUOUSCAST);
            vm.ConditionalVisible = types.Contains(CONSTANTS.ID_CONDITIONALCAST);
            vm.BurstVisible = types.Contains(CONSTANTS.ID_BURSTCAST);
            // Nothing tells whether a rosette is fitted: its settings go with the casts that drive it.
            vm.RosetteIsPresent = vm.TimedVisible || vm.LinearVisible;
            double sampleRate = probe != null ? probe.SampleRate : 0;
            vm.MaxSampleRate = (int)sampleRate;
            foreach (int code in sensorCodes.Where(codes.ContainsKey))
            {
                vm.ListProbeSensors.Add(new ConditionalCastSensor(code, codes[code][0], codes[code][1]));
            }
            vm.SensorSelect = vm.ListProbeSensors.FirstOrDefault();

            Func<eAPPLICATIONCOMMAND, bool, CommandObject> program = (command, linear) =>
                new CommandObject(command, UnattendedCastParameter(command, UnattendedCastSettings(vm), vm.SensorSelect.Code, linear));
            vm.TimedAcqClicked += (s, e) => ProgramUnattendedCast(Resources.UNATTENDEDCAST_TIMEDPROGRAMOK, Resources.UNATTENDEDCAST_TIMEDPROGRAMERROR,
                program(eAPPLICATIONCOMMAND.TIMEDACQUISITION, false), vm.EnableRosetteTimed ? program(eAPPLICATIONCOMMAND.ROSETTECOMMAND, false) : null);
            vm.LinearProfilesClicked += (s, e) => ProgramUnattendedCast(Resources.UNATTENDEDCAST_LINEARPROGRAMOK, Resources.UNATTENDEDCAST_LINEARPROGRAMERROR,
                program(eAPPLICATIONCOMMAND.LINEARPROFILES, true), vm.EnableRosetteLinear ? program(eAPPLICATIONCOMMAND.ROSETTECOMMAND, true) : null);
            vm.ContinuousAcqClicked += (s, e) => ProgramUnattendedCast(Resources.UNATTENDEDCAST_CONTPROGRAMOK, Resources.UNATTENDEDCAST_CONTPROGRAMERROR,
                program(eAPPLICATIONCOMMAND.CONTINUOUSACQ, false));
            vm.ConditionalAcqClicked += (s, e) => ProgramUnattendedCast(Resources.UNATTENDEDCAST_CONDPROGRAMOK, Resources.UNATTENDEDCAST_CONDPROGRAMERROR,
                program(eAPPLICATIONCOMMAND.CONDITIONALACQ, false));
            vm.BurstSamplingClicked += (s, e) => ProgramUnattendedCast(Resources.UNATTENDEDCAST_BURSTPROGRAMOK, Resources.UNATTENDEDCAST_BURSTPROGRAMERROR,
                program(eAPPLICATIONCOMMAND.BURSTSAMPLING, false));

            // A timed acquisition is on for its samples at the probe's sample rate, a burst for its
            // samples at MeasureForSec per second (as the view bounds the burst interval); all on
            // runs the probe, its sensors and every extra accessory without pause.
            double accessories = new[] { CONSTANTS.CURRENTUVANTIFOULING, CONSTANTS.CURRENTANTIFOULING, CONSTANTS.CURRENTCTSENSORPUMP,
                CONSTANTS.CURRENTDATATELEMETRY, CONSTANTS.CURRENTWIRELESSMODULE }.Sum(ToDouble);
            Action<string[]> battery = texts => { vm.BattCharge = texts[0]; vm.BattCapacity = texts[1]; };
            vm.CalcAutonomyTimedClicked += (s, e) => UnattendedCastAutonomy(probe, sensorCodes, 0, vm.TimedNumSamples / sampleRate, Seconds(vm.TimedTimeInterval),
                battery, autonomy => vm.BattAutonomyTimed = autonomy);
            vm.CalcAutonomyBurstClicked += (s, e) => UnattendedCastAutonomy(probe, sensorCodes, 0, vm.BurstNumSamples / vm.MeasureForSec, Seconds(vm.BurstTimeInterval),
                battery, autonomy => vm.BattAutonomyBurst = autonomy);
            vm.CalcAutonomyAllONClicked += (s, e) => UnattendedCastAutonomy(probe, sensorCodes, accessories, 1, 1,
                battery, autonomy => vm.BattAutonomyAllON = autonomy);

            if (Dialogs.ShowUnattendedCastDialog(vm) == DialogResult.Ok)
            {
                SaveUnattendedCast(UnattendedCastSettings(vm));
            }
            vm.Dispose();
        }

        /// <summary>
        /// Sends the program between NOVERBOSE and VERBOSE and waits for each command, a command
        /// only after the one before it passed, so ProgramUnattendedOK holds the probe's answer
        /// when this returns; null commands are left out.
        /// </summary>
        public void ProgramUnattendedCast(string programOK, string programError, params CommandObject[] commands)
        {
            SendCommand(new CommandObject(eAPPLICATIONCOMMAND.NOVERBOSE, null));
            ProgramUnattendedOK = commands.Where(command => command != null).All(command => SendCommandAndWait(command, out _));
            SendCommand(new CommandObject(eAPPLICATIONCOMMAND.VERBOSE, null));
            ShowMessage(ProgramUnattendedOK ? programOK : programError, MessageBoxButton.OK, ProgramUnattendedOK ? MessageBoxIcon.Information : MessageBoxIcon.Error);
        }

        /// <summary>
        /// Asks the probe for its battery (BATTERYSMART); on the answer, hands battery its state of
        /// charge and remaining capacity as BatteryTexts writes them, and autonomy the hours and days
        /// that capacity lasts at the mean current of the probe, or UNATTENDEDCAST_BATTND without
        /// the probe's row or a battery answer.
        /// </summary>
        public void UnattendedCastAutonomy(CTDAutonomy probe, List<int> sensorCodes, double accessories, double onTime, double interval,
            Action<string[]> battery, Action<string> autonomy)
        {
            double current = probe != null ? MeanCurrent(probe, ReadAutonomySensors(CONSTANTS.AUTONOMYSENSORFILENAME), sensorCodes, accessories, onTime, interval) : 0;
            SendCommandSequence((results, answer, error) =>
            {
                BatterySmartData data = results as BatterySmartData;
                if (data != null)
                {
                    battery(BatteryTexts(data.StateOfCharge, data.RemainCapacity, current));
                }
                if (probe == null || data == null)
                {
                    autonomy(Resources.UNATTENDEDCAST_BATTND);
                    return;
                }
                double hours = data.RemainCapacity / current;
                autonomy(hours.ToString(CONSTANTS.DIGITFORMAT) + " " + Resources.UNATTENDEDCAST_HOURUNIT + " (" + (hours / 24).ToString(CONSTANTS.DIGITFORMAT) + " " + Resources.UNATTENDEDCAST_DAYUNIT + ")");
            }, new CommandObject(eAPPLICATIONCOMMAND.BATTERYSMART, null));
        }

        private static UnattendedCastData UnattendedCastSettings(UnattendedCastViewModel vm)
        {
            return new UnattendedCastData(TimeType(vm.IsUtcTime), vm.TimedStartTime, vm.TimedTimeInterval, vm.TimedNumSamples, vm.TimedNumAcquisitions,
                vm.TimedSwitchOff, vm.LinearNumSamples, vm.PressureStep, vm.MeasureForSec, vm.Trigger, vm.MonitoringTimeout, vm.BurstStartTime,
                vm.BurstTimeInterval, vm.BurstNumCycles, vm.BurstNumSamples, vm.RosetteTimeFactor, vm.RosetteNumBottles, vm.RosetteBottleFire,
                vm.RosetteReverseDepth, vm.RosetteDepthStep);
        }

        private void SaveUnattendedCast(UnattendedCastData c)
        {
            configuration.UnattendedCast = c;
            SaveConfiguration(CONSTANTS.CONFIGURATIONFILE_UNATTENDEDCAST_SECTIONNAME,
                CONSTANTS.CONFIGURATIONFILE_UNATTENDEDCAST_TIMETYPE_KEY, TimeType(c.IsUtcTime),
                CONSTANTS.CONFIGURATIONFILE_UNATTENDEDCAST_TIMEDSTARTTIME_KEY, c.TimedStartTime,
                CONSTANTS.CONFIGURATIONFILE_UNATTENDEDCAST_TIMEDTIMEINTERVAL_KEY, c.TimedTimeInterval,
                CONSTANTS.CONFIGURATIONFILE_UNATTENDEDCAST_TIMEDNUMSAMPLES_KEY, c.TimedNumSamples,
                CONSTANTS.CONFIGURATIONFILE_UNATTENDEDCAST_TIMEDNUMACQUISITIONS_KEY, c.TimedNumAcquisitions,
                CONSTANTS.CONFIGURATIONFILE_UNATTENDEDCAST_TIMEDSWITCHOFF_KEY, c.TimedSwitchOff,
                CONSTANTS.CONFIGURATIONFILE_UNATTENDEDCAST_LINEARNUMSAMPLES_KEY, c.LinearNumSamples,
                CONSTANTS.CONFIGURATIONFILE_UNATTENDEDCAST_PRESSURESTEP_KEY, c.PressureStep,
                CONSTANTS.CONFIGURATIONFILE_UNATTENDEDCAST_MEASURESFORSEC_KEY, c.MeasureForSec,
                CONSTANTS.CONFIGURATIONFILE_UNATTENDEDCAST_MONITORINGTIMEOUT_KEY, c.MonitoringTimeout,
                CONSTANTS.CONFIGURATIONFILE_UNATTENDEDCAST_TRIGGER_KEY, c.Trigger,
                CONSTANTS.CONFIGURATIONFILE_UNATTENDEDCAST_BURSTSTARTTIME_KEY, c.BurstStartTime,
                CONSTANTS.CONFIGURATIONFILE_UNATTENDEDCAST_BURSTTIMEINTERVAL_KEY, c.BurstTimeInterval,
                CONSTANTS.CONFIGURATIONFILE_UNATTENDEDCAST_BURSTNUMCYCLES_KEY, c.BurstNumCycles,
                CONSTANTS.CONFIGURATIONFILE_UNATTENDEDCAST_BURSTNUMSAMPLES_KEY, c.BurstNumSamples,
                CONSTANTS.CONFIGURATIONFILE_UNATTENDEDCAST_ROSETTETIMEFACTOR_KEY, c.RosetteTimeFactor,
                CONSTANTS.CONFIGURATIONFILE_UNATTENDEDCAST_ROSETTENUMBOTTLES_KEY, c.RosetteNumBottles,
                CONSTANTS.CONFIGURATIONFILE_UNATTENDEDCAST_ROSETTEBOTTLEFIRE_KEY, c.RosetteBottleFire,
                CONSTANTS.CONFIGURATIONFILE_UNATTENDEDCAST_ROSETTEREVERSEDEPTH_KEY, c.RosetteReverseDepth,
                CONSTANTS.CONFIGURATIONFILE_UNATTENDEDCAST_ROSETTEDEPTHSTEP_KEY, c.RosetteDepthStep);
        }

        /// <summary>
        /// The parameter of an acquisition program command: its settings in the order
        /// UnattendedCastData lists them (the conditional one: sensor code, trigger, measures per
        /// second, monitoring timeout), space-separated; times as hh:mm:ss, decimals "0.00" with
        /// '.', flags 1/0, the sensor code in three digits as SS gives it. RP takes the rosette
        /// settings of a linear profile when linearRosette, else those of a timed acquisition.
        /// CONTINUOUSACQ has no settings: null, so only its code is sent.
        /// </summary>
        public static string UnattendedCastParameter(eAPPLICATIONCOMMAND command, UnattendedCastData s, int sensorCode, bool linearRosette)
        {
            switch (command)
            {
                case eAPPLICATIONCOMMAND.TIMEDACQUISITION:
                    return JoinParameters(s.TimedStartTime, s.TimedTimeInterval, s.TimedNumSamples, s.TimedNumAcquisitions, s.TimedSwitchOff);
                case eAPPLICATIONCOMMAND.LINEARPROFILES:
                    return JoinParameters(s.LinearNumSamples, s.PressureStep);
                case eAPPLICATIONCOMMAND.CONDITIONALACQ:
                    return JoinParameters(sensorCode.ToString("D3", CultureInfo.InvariantCulture), s.Trigger, s.MeasureForSec, s.MonitoringTimeout);
                case eAPPLICATIONCOMMAND.BURSTSAMPLING:
                    return JoinParameters(s.BurstStartTime, s.BurstTimeInterval, s.BurstNumCycles, s.BurstNumSamples);
                case eAPPLICATIONCOMMAND.ROSETTECOMMAND:
                    return linearRosette ? JoinParameters(s.RosetteNumBottles, s.RosetteBottleFire, s.RosetteReverseDepth, s.RosetteDepthStep)
                        : JoinParameters(s.RosetteTimeFactor, s.RosetteNumBottles, s.RosetteBottleFire);
            }
            return null;
        }

        private static string JoinParameters(params object[] values)
        {
            return string.Join(CONSTANTS.SPACE_STRING, values.Select(v => v is bool ? ((bool)v ? "1" : "0")
                : v is double ? ((double)v).ToString(CONSTANTS.DIGITFORMAT, CultureInfo.InvariantCulture) : Convert.ToString(v, CultureInfo.InvariantCulture)));
        }

        /// <summary>
        /// The mean current [mA] of a probe on for onTime seconds of every interval and in standby
        /// otherwise: standby + (run + its sensors + accessories) × onTime / interval, with the
        /// sensors the rows of the sensor list whose Id is one of sensorCodes.
        /// </summary>
        public static double MeanCurrent(CTDAutonomy probe, List<SensorAutonomy> sensors, IEnumerable<int> sensorCodes, double accessories, double onTime, double interval)
        {
            double on = probe.Run + sensors.Where(sensor => sensorCodes.Contains(sensor.Id)).Sum(sensor => sensor.Current) + accessories;
            return probe.Standby + (interval > 0 ? on * Math.Min(onTime, interval) / interval : on);
        }

        private static double Seconds(string time)
        {
            return TimeSpan.Parse(time, CultureInfo.InvariantCulture).TotalSeconds;
        }

        #endregion // Unattended Cast

        #region Telemetry Test

        /// <summary>
        /// Transmission: the TELEMETRYTEST commands in turn, each sent when the one before it
        /// completed, until Stop. Reception: the probe's unsolicited text, counted in bytes and
        /// lines; a second without any byte counts one timeout. Closing stops both.
        /// </summary>
        partial void OpenTelemetryTest()
        {
            TelemetryTestViewModel vm = new TelemetryTestViewModel(Resources.TELEMETRYTEST_TITLE, string.Empty);
            eAPPLICATIONCOMMAND[] tests = { eAPPLICATIONCOMMAND.TELEMETRYTESTPI, eAPPLICATIONCOMMAND.TELEMETRYTESTVN, eAPPLICATIONCOMMAND.TELEMETRYTESTSN,
                eAPPLICATIONCOMMAND.TELEMETRYTESTDF, eAPPLICATIONCOMMAND.TELEMETRYTESTFR, eAPPLICATIONCOMMAND.TELEMETRYTESTCA, eAPPLICATIONCOMMAND.TELEMETRYTESTRB,
                eAPPLICATIONCOMMAND.TELEMETRYTESTRT, eAPPLICATIONCOMMAND.TELEMETRYTESTRS, eAPPLICATIONCOMMAND.TELEMETRYTESTSS };
            Stopwatch tx = new Stopwatch();
            Stopwatch rx = new Stopwatch();
            int next = 0;
            int run = 0;
            long bytesInTick = 0;
            string pending = string.Empty;

            Action sendNext = null;
            sendNext = () =>
            {
                int started = run;
                eAPPLICATIONCOMMAND command = tests[next++ % tests.Length];
                vm.TransmittedCmd++;
                SendCommand(new CommandObject(command, command == eAPPLICATIONCOMMAND.TELEMETRYTESTSS ? new DeviceSensorIdentifyCommandParameter(null) : null), (results, answer, error) =>
                {
                    if (error == ERROR.NO_ERROR)
                    {
                        vm.ReceivedCmd++;
                    }
                    else
                    {
                        vm.NumError++;
                    }
                    vm.TxQuality = TelemetryQuality(vm.ReceivedCmd, vm.NumError);
                    if (tx.IsRunning && started == run)
                    {
                        sendNext();
                    }
                });
            };
            Action stopTx = () =>
            {
                if (tx.IsRunning)
                {
                    tx.Stop();
                    SendCommand(new CommandObject(eAPPLICATIONCOMMAND.VERBOSE, null));
                }
                vm.BtnTransmission = Resources.TELEMETRYTEST_START;
                vm.BtnReceptionEnable = true;
            };
            vm.StartClicked += (s, e) =>
            {
                if (tx.IsRunning)
                {
                    stopTx();
                    return;
                }
                vm.TransmittedCmd = vm.ReceivedCmd = vm.NumError = vm.TxQuality = 0;
                DataSource?.EnableTelemetryTest(true);
                SendCommand(new CommandObject(eAPPLICATIONCOMMAND.NOVERBOSE, null));
                run++;
                tx.Restart();
                vm.BtnTransmission = Resources.TELEMETRYTEST_STOP;
                vm.BtnReceptionEnable = false;
                sendNext();
            };

            Action stopRx = () =>
            {
                rx.Stop();
                _telemetryText = null;
                vm.BtnReception = Resources.TELEMETRYTEST_START;
                vm.BtnTransmissionEnable = true;
            };
            vm.StartRxClicked += (s, e) =>
            {
                if (rx.IsRunning)
                {
                    stopRx();
                    return;
                }
                vm.ReceivedByte = 0;
                vm.ReceivedMsg = vm.DecodedMsg = vm.MsgChecksumError = vm.RxMsgLen = vm.RxTimeoutError = vm.RxQuality = vm.TrasferRate = 0;
                pending = string.Empty;
                rx.Restart();
                vm.BtnReception = Resources.TELEMETRYTEST_STOP;
                vm.BtnTransmissionEnable = false;
                _telemetryText = text =>
                {
                    vm.ReceivedByte += text.Length;
                    bytesInTick += text.Length;
                    foreach (string line in TakeReceivedLines(ref pending, text))
                    {
                        vm.ReceivedMsg++;
                        vm.RxMsgLen = line.Length;
                        if (CastDatasetChecksumOK(line))
                        {
                            vm.DecodedMsg++;
                        }
                        else
                        {
                            vm.MsgChecksumError++;
                        }
                    }
                    vm.RxQuality = TelemetryQuality(vm.DecodedMsg, vm.MsgChecksumError);
                };
            };

            DispatcherTimer timer = new DispatcherTimer { Interval = TimeSpan.FromMilliseconds(CONSTANTS.TIMER_INTERVAL) };
            timer.Tick += (s, e) =>
            {
                vm.ElapsedTime = tx.Elapsed.ToString(@"hh\:mm\:ss");
                vm.ElapsedTimeRx = rx.Elapsed.ToString(@"hh\:mm\:ss");
                if (rx.IsRunning)
                {
                    vm.TrasferRate = (int)(vm.ReceivedByte / rx.Elapsed.TotalSeconds);
                    if (bytesInTick == 0)
                    {
                        vm.RxTimeoutError++;
                    }
                }
                bytesInTick = 0;
            };
            timer.Start();

            // Close (or the window's close box) stops both tests.
            Dialogs.ShowTelemetryTestDialog(vm);
            timer.Stop();
            stopTx();
            stopRx();
            DataSource?.EnableTelemetryTest(false);
            vm.Dispose();
        }

        partial void OnTerminalText(string text)
        {
            if (_telemetryText != null)
            {
                _telemetryText(text);
            }
        }

        /// <summary>
        /// Adds received text to the unfinished line and takes out the lines it completes, each
        /// up to its "\n" (excluded; a "\r" before it stays, as ReadLine gives it).
        /// </summary>
        public static List<string> TakeReceivedLines(ref string pending, string text)
        {
            List<string> lines = (pending + text).Split(CONSTANTS.LF_CHAR).ToList();
            pending = lines[lines.Count - 1];
            lines.RemoveAt(lines.Count - 1);
            return lines;
        }

        /// <summary>
        /// True when the last token of a received line is the checksum the engine computes for a
        /// cast dataset line (ComputeCastDatasetChecksum of the line and its "\n").
        /// </summary>
        public static bool CastDatasetChecksumOK(string line)
        {
            byte checksum;
            return line.Length >= 4 && byte.TryParse(line.Substring(line.LastIndexOf(CONSTANTS.SPACE_CHAR) + 1), out checksum)
                && checksum == DataSourceBase.ComputeCastDatasetChecksum(line + CONSTANTS.LF_CHAR);
        }

        /// <summary>
        /// The share of good results in percent, 0 before any result.
        /// </summary>
        public static int TelemetryQuality(int good, int bad)
        {
            return good + bad > 0 ? good * 100 / (good + bad) : 0;
        }

        #endregion // Telemetry Test

        #region Firmware Upgrade

        /// <summary>
        /// Browse picks the .bin file; Upload sends it block by block through the raw-key path,
        /// each block when the one before it was written; Cancel (or the close box) stops it.
        /// </summary>
        partial void OpenFwUp()
        {
            const int blockSize = 256;
            FwUpViewModel vm = new FwUpViewModel(Resources.FWUP_TITLE, string.Empty);
            bool uploading = false;
            Action<string> stop = step =>
            {
                uploading = false;
                SendCommand(new CommandObject(eAPPLICATIONCOMMAND.VERBOSE, null));
                vm.EnableUpload = true;
                vm.LogInfo += step + Environment.NewLine;
            };
            vm.BrowseBinClicked += (s, e) =>
            {
                OpenFileDialog dialog = new OpenFileDialog { Title = Resources.FWUP_SELECTFILE, Filter = Resources.FWUP_FILEBIN + " (*.bin)|*.bin" };
                if (dialog.ShowDialog() == true)
                {
                    vm.BinPath = dialog.FileName;
                }
            };
            vm.UploadClicked += (s, e) =>
            {
                if (!File.Exists(vm.BinPath))
                {
                    vm.LogInfo += Resources.FWUP_ERROR + ": " + Resources.FWUP_SELECTFILE + Environment.NewLine;
                    return;
                }
                List<MemBlock> blocks = SplitMemBlocks(File.ReadAllBytes(vm.BinPath), blockSize);
                int total = blocks.Sum(block => block.Data.Length);
                int index = 0;
                uploading = true;
                vm.EnableUpload = false;
                vm.ProgressWrite = vm.WriteDone = 0;
                vm.WriteRemain = total;
                vm.LogInfo += Resources.FWUP_WRITING + Environment.NewLine;
                SendCommand(new CommandObject(eAPPLICATIONCOMMAND.NOVERBOSE, null));
                Action sendNext = null;
                sendNext = () =>
                {
                    if (index == blocks.Count)
                    {
                        stop(Resources.FWUP_WRITEDONE);
                        return;
                    }
                    MemBlock block = blocks[index++];
                    SendCommand(new CommandObject(eAPPLICATIONCOMMAND.PRESSEDKEY, MemBlockText(block)), (results, answer, error) =>
                    {
                        if (!uploading)
                        {
                            return;
                        }
                        if (error != ERROR.NO_ERROR)
                        {
                            stop(Resources.FWUP_ERROR);
                            return;
                        }
                        vm.WriteDone += block.Data.Length;
                        vm.WriteRemain = total - vm.WriteDone;
                        vm.ProgressWrite = vm.WriteDone * 100 / total;
                        sendNext();
                    });
                };
                sendNext();
            };

            Dialogs.ShowFwUpDialog(vm);
            if (uploading)
            {
                stop(string.Empty);
            }
            vm.Dispose();
        }

        /// <summary>
        /// The file in blocks of blockSize bytes (the last one shorter), each with its offset.
        /// </summary>
        public static List<MemBlock> SplitMemBlocks(byte[] data, int blockSize)
        {
            List<MemBlock> blocks = new List<MemBlock>();
            for (int address = 0; address < data.Length; address += blockSize)
            {
                blocks.Add(new MemBlock { Address = (uint)address, Data = data.AsSpan(address, Math.Min(blockSize, data.Length - address)).ToArray() });
            }
            return blocks;
        }

        /// <summary>
        /// What PRESSEDKEY sends for a block: its bytes, one character each. The raw-key path
        /// writes the string with Latin1, which keeps every byte as it is.
        /// </summary>
        public static string MemBlockText(MemBlock block)
        {
            return new string(block.Data.Select(b => (char)b).ToArray());
        }

        #endregion // Firmware Upgrade
    }
}
