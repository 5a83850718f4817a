using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Windows.Media;
using LiveCharts;
using LiveCharts.Defaults;
using LiveCharts.Geared;
using WpfTerminal.Constants;
using WpfTerminal.Dialogs.ChartCast;
using WpfTerminal.Dialogs.SVPProfiler;
using WpfTerminal.Dialogs.UploadCast;
using WpfTerminal.Helpers;
using WpfTerminal.Model.DataModel;
using WpfTerminal.Model.DataSourceModel;
using WpfTerminal.Properties;

namespace WpfTerminal.ViewModel
{
    /// <summary>
    /// The dialogs that download casts from the probe's memory: Upload cast (files of the chosen
    /// casts), Chart cast (a cast drawn as a chart) and SVP profiler (sound velocity files and the
    /// profiler program). Each identifies the probe, lists the casts in memory, then shows its
    /// dialog.
    /// </summary>
    public partial class MainViewModel
    {
        #region Upload Cast

        partial void OpenUploadCast()
        {
            IdentifyProbe(probe => ReadCastList(eAPPLICATIONCOMMAND.PROBEMEMORYSTATUS, eAPPLICATIONCOMMAND.CASTSTATUS, casts =>
            {
                UploadCastViewModel vm = new UploadCastViewModel(Resources.UPLOADCAST_TITLE, string.Empty);
                UploadCastData data = configuration.UploadCast;
                int baudRate;
                int.TryParse(configuration.SerialPort.Baudrate, out baudRate);
                vm.TargetFolder = DefaultFolder(data.TargetFolder);
                vm.CastName = data.CastName;
                vm.RAWDataIsEnabled = data.RAWData;
                vm.CSVIsEnabled = data.CSV;
                // High speed changes the serial port's baud rate: a socket has none.
                vm.HighSpeedIsVisible = vm.HighSpeedIsEditable = configuration.PortType != CONSTANTS.CONFIGURATION_COMMPORT_SOCKETTYPE && HighSpeedAllowed(probe, FirmwareVersion, baudRate);
                vm.HighSpeedIsEnabled = vm.HighSpeedIsVisible && data.HighSpeed;
                vm.SetMemoryCastStatus(casts);
                Action stop = null;
                vm.UploadClicked += (sender, e) =>
                {
                    bool highSpeed = vm.HighSpeedIsEnabled;
                    List<CommandObject> commands = BuildUploadCommands(vm.TargetFolder, vm.CastName, vm.SelectedItems.ToList(), GetSensorCodes(probe), vm.RAWDataIsEnabled, vm.CSVIsEnabled, highSpeed);
                    vm.SetUploadingCastData(0, 0, 0, false, Brushes.LightGray);
                    vm.StopBtnIsEnabled = true;
                    vm.CloseBtnIsEnabled = vm.IsCastSelected = false;
                    if (highSpeed)
                    {
                        DataSource.EnableHSDownalodMode(true, probe.MaxBaudarteSupported, baudRate);
                    }
                    stop = SendDownloads(commands,
                        (cast, ok) => vm.SetUploadingCastData(cast.CastDatasetCount, cast.CastDatasetReceived, cast.CastDatasetCount - cast.CastDatasetReceived, false, ok ? Brushes.Green : Brushes.Red),
                        vm.SetUploadCastSummary,
                        ok =>
                        {
                            DataSource.EnableHSDownalodMode(false, probe.MaxBaudarteSupported, baudRate);
                            vm.StopBtnIsEnabled = false;
                            vm.CloseBtnIsEnabled = vm.SelectionIsEnabled = true;
                            vm.IsCastSelected = vm.SelectedItems.Count > 0;
                        });
                };
                vm.StopClicked += (sender, e) => stop();
                vm.CloseClicked += (sender, e) => SaveUploadCast(vm.TargetFolder, vm.CastName, vm.RAWDataIsEnabled, vm.CSVIsEnabled, vm.HighSpeedIsEnabled);
                Dialogs.ShowUploadCastDialog(vm);
                vm.Dispose();
            }));
        }

        /// <summary>
        /// High speed download needs a probe row that supports it, a firmware not older than the
        /// row's minimum (both read as numbers) and a maximum baud rate above the port's.
        /// </summary>
        public static bool HighSpeedAllowed(CTDAutonomy probe, string firmwareVersion, int baudRate)
        {
            double firmware, minimum;
            return probe != null && probe.HighSpeedDownloadSupported
                && double.TryParse(firmwareVersion, NumberStyles.Float, CultureInfo.InvariantCulture, out firmware)
                && double.TryParse(probe.HSMinFWVer, NumberStyles.Float, CultureInfo.InvariantCulture, out minimum)
                && firmware >= minimum && probe.MaxBaudarteSupported > baudRate;
        }

        /// <summary>
        /// The upload of the casts, between NOVERBOSE and VERBOSE: for each cast PROBESENSORSTATUS
        /// (writes the header of the cast's file) then CASTDATASET (appends its datasets to
        /// targetFolder\castName+CastIndex, .csv or .txt); with high speed, HIGHSPEED before and
        /// the closing commands of BuildUploadEndCommands after.
        /// </summary>
        public static List<CommandObject> BuildUploadCommands(string targetFolder, string castName, IList<DeviceCastStatusData> casts, Dictionary<int, List<string>> sensorCodes, bool rawData, bool csv, bool highSpeed)
        {
            List<CommandObject> commands = new List<CommandObject> { new CommandObject(eAPPLICATIONCOMMAND.NOVERBOSE, null) };
            if (highSpeed)
            {
                commands.Add(new CommandObject(eAPPLICATIONCOMMAND.HIGHSPEED, null));
            }
            for (int index = 0; index < casts.Count; index++)
            {
                DeviceCastStatusData cast = casts[index];
                commands.Add(new CommandObject(eAPPLICATIONCOMMAND.PROBESENSORSTATUS, new DeviceSensorStatusCommandParameter(targetFolder, castName, cast.CastIndex, sensorCodes, rawData, csv)));
                commands.Add(new CommandObject(eAPPLICATIONCOMMAND.CASTDATASET, new DeviceCastDatasetCommandParameter(targetFolder, castName, cast.CastIndex, cast.DataSetCount, 0, index, 1, csv)));
            }
            commands.AddRange(BuildUploadEndCommands(highSpeed));
            return commands;
        }

        /// <summary>
        /// What ends a download batch: with high speed DEFAULTSPEED, then VERIFYBAUDRATE (the port
        /// goes back to the default baud rate when the probe no longer answers at high speed);
        /// always VERBOSE.
        /// </summary>
        public static List<CommandObject> BuildUploadEndCommands(bool highSpeed)
        {
            List<CommandObject> commands = new List<CommandObject>();
            if (highSpeed)
            {
                commands.Add(new CommandObject(eAPPLICATIONCOMMAND.DEFAULTSPEED, null));
                commands.Add(new CommandObject(eAPPLICATIONCOMMAND.VERIFYBAUDRATE, null));
            }
            commands.Add(new CommandObject(eAPPLICATIONCOMMAND.VERBOSE, null));
            return commands;
        }

        public void SaveUploadCast(string targetFolder, string castName, bool rawData, bool csv, bool highSpeed)
        {
            configuration.UploadCast = new UploadCastData(targetFolder, castName, rawData) { CSV = csv, HighSpeed = highSpeed };
            SaveConfiguration(CONSTANTS.CONFIGURATIONFILE_UPLOADCAST_SECTIONNAME,
                CONSTANTS.CONFIGURATIONFILE_UPLOADCAST_TARGETFOLDER_KEY, targetFolder,
                CONSTANTS.CONFIGURATIONFILE_UPLOADCAST_CASTNAME_KEY, castName,
                CONSTANTS.CONFIGURATIONFILE_UPLOADCAST_RAWDATA_KEY, rawData,
                CONSTANTS.CONFIGURATIONFILE_UPLOADCAST_HIGHSPEED_KEY, highSpeed);
        }

        #endregion // Upload Cast

        #region Chart Cast

        partial void OpenChartCast()
        {
            IdentifyProbe(probe => ReadCastList(eAPPLICATIONCOMMAND.PROBEMEMORYSTATUSCHART, eAPPLICATIONCOMMAND.CASTSTATUSCHART, casts =>
            {
                ChartCastViewModel vm = new ChartCastViewModel(Resources.CHARTCAST_TITLE, string.Empty);
                vm.TargetFolder = DefaultFolder(configuration.ChartCastData.TargetFolder);
                vm.TxtFileName = configuration.ChartCastData.TxtFileName;
                vm.CloseBtnIsEnabled = true;
                vm.SetMemoryCastStatus(casts);
                Action stop = null;
                vm.UploadClicked += (sender, e) =>
                {
                    DeviceCastStatusData item = vm.SelectedItems[0];
                    Dictionary<int, List<string>> codes = GetSensorCodes(probe);
                    Action<bool> done = ok =>
                    {
                        if (ok && vm.SeriesCast.Count > 0)
                        {
                            vm.CreateChart();
                        }
                        vm.StopBtnIsEnabled = false;
                        vm.CloseBtnIsEnabled = vm.SelectionIsEnabled = true;
                        vm.IsCastSelected = vm.SelectedItems.Count > 0;
                    };
                    vm.SetUploadingCastData(0, 0, 0, false, Brushes.LightGray);
                    vm.CloseBtnIsEnabled = vm.IsCastSelected = false;
                    // The series take one value per dataset, so they are made from the cast's
                    // sensors before its download starts.
                    SendCommandSequence((results, answer, error) =>
                    {
                        if (error != ERROR.NO_ERROR)
                        {
                            done(false);
                            return;
                        }
                        long interval = TimeSpan.FromMilliseconds(30).Ticks;
                        vm.SeriesCast = new SeriesCollection(Mappers.Xy<DateTimePoint>().X(point => point.DateTime.Ticks / interval).Y(point => point.Value));
                        foreach (string title in ChartSeriesTitles(answer, codes))
                        {
                            vm.SeriesCast.Add(new GLineSeries { Title = title, Values = new ChartValues<DateTimePoint>() });
                        }
                        vm.StopBtnIsEnabled = true;
                        stop = SendDownloads(new List<CommandObject>
                            {
                                new CommandObject(eAPPLICATIONCOMMAND.NOVERBOSE, null),
                                new CommandObject(eAPPLICATIONCOMMAND.CASTDATASETCHART, new DeviceCastDatasetCommandParameter(item.CastIndex, item.DataSetCount, 0, 0, 1, vm)),
                                new CommandObject(eAPPLICATIONCOMMAND.VERBOSE, null)
                            },
                            (cast, ok) => vm.SetUploadingCastData(cast.CastDatasetCount, cast.CastDatasetReceived, cast.CastDatasetCount - cast.CastDatasetReceived, false, ok ? Brushes.Green : Brushes.Red),
                            (toUpload, uploaded, failed) => { },
                            done);
                    }, new CommandObject(eAPPLICATIONCOMMAND.PROBESENSORSTATUS, new DeviceSensorStatusCommandParameter("LIVECHART", "LIVECHART", item.CastIndex, codes, false, false)));
                };
                vm.StopClicked += (sender, e) => stop();
                vm.CloseClicked += (sender, e) => SaveChartCast(vm.TargetFolder, vm.TxtFileName);
                Dialogs.ShowChartCastDialog(vm);
                vm.Dispose();
            }));
        }

        /// <summary>
        /// The titles of a cast's value columns, in line order: the codes of its SS answer
        /// ("SS 000 001 016 ") looked up in the sensor codes; a code not listed keeps its text.
        /// </summary>
        public static List<string> ChartSeriesTitles(string sensorStatusAnswer, Dictionary<int, List<string>> sensorCodes)
        {
            string flag = CONSTANTS.PROBESENSORSTATUSCOMMAND + CONSTANTS.SPACE_STRING;
            int start = sensorStatusAnswer == null ? -1 : sensorStatusAnswer.LastIndexOf(flag);
            if (start < 0)
            {
                return new List<string>();
            }
            string line = sensorStatusAnswer.Substring(start + flag.Length).Split('\r', '\n')[0];
            return SensorNames(line.Split(new[] { CONSTANTS.SPACE_CHAR }, StringSplitOptions.RemoveEmptyEntries), sensorCodes);
        }

        public void SaveChartCast(string targetFolder, string txtFileName)
        {
            configuration.ChartCastData = new ChartCastData(targetFolder, txtFileName);
            SaveConfiguration(CONSTANTS.CONFIGURATIONFILE_CHARTCAST_SECTIONNAME, CONSTANTS.CONFIGURATIONFILE_CHARTCAST_TXTFILENAME_KEY, txtFileName);
        }

        #endregion // Chart Cast

        #region SVP Profiler

        partial void OpenSVPProfiler()
        {
            IdentifyProbe(probe => ReadCastList(eAPPLICATIONCOMMAND.PROBEMEMORYSTATUSSVP, eAPPLICATIONCOMMAND.CASTSTATUSSVP, casts =>
            {
                SVPProfilerViewModel vm = new SVPProfilerViewModel(Resources.SVPPROFILEVIEW_TITLE, string.Empty);
                SVPProfilerData data = configuration.SVPProfilerData;
                vm.TargetFolder = DefaultFolder(data.TargetFolder);
                vm.CastName = data.CastName;
                vm.PressureStart = data.PressureStart;
                vm.PressureStop = data.PressureStop;
                vm.PressureStep = data.PressureStep;
                vm.UpwardProfiling = data.UpwardProfiling;
                vm.DownwardProfiling = data.DownwardProfiling;
                vm.SVPFormat = data.SVPFormat;
                vm.AsvpFormat = data.AsvpFormat;
                vm.Latitude = data.Latitude;
                vm.Longitude = data.Longitude;
                vm.Radii = data.Radii;
                vm.StopBtnIsEnabled = false;
                vm.CloseBtnIsEnabled = true;
                vm.SetMemoryCastStatus(casts);
                Action stop = null;
                Action save = () => SaveSvpProfiler(new SVPProfilerData(vm.TargetFolder, vm.CastName, vm.PressureStart, vm.PressureStop, vm.PressureStep,
                    vm.UpwardProfiling, vm.DownwardProfiling, vm.SVPFormat, vm.AsvpFormat, vm.Latitude, vm.Longitude, vm.Radii));
                vm.UploadClicked += (sender, e) =>
                {
                    List<DeviceCastStatusData> selected = vm.SelectedItems.ToList();
                    Dictionary<int, List<string>> codes = GetSensorCodes(probe);
                    List<CommandObject> commands = new List<CommandObject> { new CommandObject(eAPPLICATIONCOMMAND.NOVERBOSE, null) };
                    for (int index = 0; index < selected.Count; index++)
                    {
                        DeviceCastStatusData item = selected[index];
                        commands.Add(new CommandObject(eAPPLICATIONCOMMAND.PROBESENSORSTATUS, new DeviceSensorStatusCommandParameter(vm.TargetFolder, vm.CastName, item.CastIndex, codes, false, vm, item.ProbeReply, SerialNumber, item.DataSetCount)));
                        commands.Add(new CommandObject(eAPPLICATIONCOMMAND.CASTDATASETSVP, new DeviceCastDatasetCommandParameter(vm.TargetFolder, vm.CastName, item.CastIndex, item.DataSetCount, 0, index, 1, vm)));
                    }
                    commands.AddRange(BuildUploadEndCommands(false));
                    vm.SetUploadingCastData(0, 0, 0, false, Brushes.LightGray);
                    vm.StopBtnIsEnabled = true;
                    vm.CloseBtnIsEnabled = vm.IsCastSelected = false;
                    stop = SendDownloads(commands,
                        (cast, ok) => vm.SetUploadingCastData(cast.CastDatasetCount, cast.CastDatasetReceived, cast.CastDatasetCount - cast.CastDatasetReceived, false, ok ? Brushes.Green : Brushes.Red),
                        vm.SetUploadCastSummary,
                        ok =>
                        {
                            vm.StopBtnIsEnabled = false;
                            vm.CloseBtnIsEnabled = vm.SelectionIsEnabled = true;
                            vm.IsCastSelected = vm.SelectedItems.Count > 0;
                        });
                };
                vm.StopClicked += (sender, e) => stop();
                // The dialog reads ProgramUnattendedOK as soon as this returns, and closes when it
                // is true.
                vm.SetClicked += (sender, e) =>
                {
                    ProgramUnattendedCast(Resources.SVPPROFILEVIEW_PROGRAMOK, Resources.SVPPROFILEVIEW_PROGRAMERROR, new CommandObject(eAPPLICATIONCOMMAND.PROFILERSETSVP,
                        SvpProfilerParameters(vm.PressureStart, vm.PressureStop, vm.PressureStep, vm.UpwardProfiling, vm.DownwardProfiling)));
                    if (ProgramUnattendedOK)
                    {
                        save();
                    }
                };
                vm.CalcBatClicked += (sender, e) => SendCommandSequence((results, answer, error) =>
                {
                    BatterySmartData battery = results as BatterySmartData;
                    if (battery != null)
                    {
                        string[] texts = BatteryTexts(battery.StateOfCharge, battery.RemainCapacity, probe != null ? probe.Run : 0);
                        vm.BattCharge = texts[0];
                        vm.BattCapacity = texts[1];
                        vm.BattAutonomy = texts[2];
                    }
                }, new CommandObject(eAPPLICATIONCOMMAND.BATTERYSMART, null));
                vm.CloseClicked += (sender, e) => save();
                Dialogs.ShowSVPProfilerdialog(vm);
                vm.Dispose();
            }));
        }

        /// <summary>
        /// The SV parameter: start, stop and step pressure (dbar, one decimal), then the upward and
        /// the downward flag (1 or 0), separated by spaces.
        /// </summary>
        public static string SvpProfilerParameters(double pressureStart, double pressureStop, double pressureStep, bool upward, bool downward)
        {
            return string.Join(CONSTANTS.SPACE_STRING,
                pressureStart.ToString(CONSTANTS.SVPDIGITFORMAT, CultureInfo.InvariantCulture),
                pressureStop.ToString(CONSTANTS.SVPDIGITFORMAT, CultureInfo.InvariantCulture),
                pressureStep.ToString(CONSTANTS.SVPDIGITFORMAT, CultureInfo.InvariantCulture),
                upward ? "1" : "0",
                downward ? "1" : "0");
        }

        /// <summary>
        /// The battery's charge (%), remaining capacity (mAh) and the hours that capacity lasts at
        /// the probe's run current (mA); no autonomy without a run current.
        /// </summary>
        public static string[] BatteryTexts(int stateOfCharge, int remainingCapacity, double runCurrent)
        {
            return new[]
            {
                stateOfCharge + " " + Resources.BATTERYSTATUS_SOCUNIT,
                remainingCapacity + " " + Resources.BATTERYSTATUS_CAPUNIT,
                runCurrent > 0 ? (remainingCapacity / runCurrent).ToString("0.0", CultureInfo.InvariantCulture) + " " + Resources.UNATTENDEDCAST_HOURUNIT : string.Empty
            };
        }

        public void SaveSvpProfiler(SVPProfilerData data)
        {
            configuration.SVPProfilerData = data;
            SaveConfiguration(CONSTANTS.CONFIGURATIONFILE_SVPPROFILER_SECTIONNAME,
                CONSTANTS.CONFIGURATIONFILE_SVPPROFILER_CASTNAME_KEY, data.CastName,
                CONSTANTS.CONFIGURATIONFILE_SVPPROFILER_PRESSURESTART_KEY, data.PressureStart,
                CONSTANTS.CONFIGURATIONFILE_SVPPROFILER_PRESSURESTOP_KEY, data.PressureStop,
                CONSTANTS.CONFIGURATIONFILE_SVPPROFILER_PRESSURESTEP_KEY, data.PressureStep,
                CONSTANTS.CONFIGURATIONFILE_SVPPROFILER_DOWNWARDPROFILING_KEY, data.DownwardProfiling,
                CONSTANTS.CONFIGURATIONFILE_SVPPROFILER_UPWARDPROFILING_KEY, data.UpwardProfiling,
                CONSTANTS.CONFIGURATIONFILE_SVPPROFILER_SVPFORMAT_KEY, data.SVPFormat,
                CONSTANTS.CONFIGURATIONFILE_SVPPROFILER_ASVPFORMAT_KEY, data.AsvpFormat,
                CONSTANTS.CONFIGURATIONFILE_SVPPROFILER_LATITUDE_KEY, data.Latitude,
                CONSTANTS.CONFIGURATIONFILE_SVPPROFILER_LONGITUDE_KEY, data.Longitude,
                CONSTANTS.CONFIGURATIONFILE_SVPPROFILER_RADII_KEY, data.Radii);
        }

        #endregion // SVP Profiler

        #region Cast List and Downloads

        /// <summary>
        /// The folder the casts are written to: the program's folder while none is chosen (an
        /// empty folder would put the files at the root of the drive).
        /// </summary>
        private static string DefaultFolder(string folder)
        {
            return string.IsNullOrEmpty(folder) ? AppDomain.CurrentDomain.BaseDirectory.TrimEnd('\\') : folder;
        }

        /// <summary>
        /// Asks the memory status, then the status of each used cast, and hands read the casts
        /// the probe still holds (a deleted cast answers ER 052 and is left out). A failed cast
        /// status clears the rest, so read then gets the casts read so far.
        /// </summary>
        public void ReadCastList(eAPPLICATIONCOMMAND memoryStatus, eAPPLICATIONCOMMAND castStatus, Action<List<DeviceCastStatusData>> read)
        {
            List<DeviceCastStatusData> casts = new List<DeviceCastStatusData>();
            Action<object, string, ERROR> end = (results, answer, error) => read(casts);
            SendCommand(new CommandObject(eAPPLICATIONCOMMAND.NOVERBOSE, null));
            SendCommand(new CommandObject(memoryStatus, null), (results, answer, error) =>
            {
                DeviceMemoryStatusData memory = results as DeviceMemoryStatusData;
                int used;
                int.TryParse(memory != null ? memory.UsedCast : null, out used);
                foreach (CommandObject command in BuildCastStatusCommands(castStatus, used))
                {
                    SendCommand(command, (castResults, castAnswer, castError) =>
                    {
                        DeviceCastStatusData cast = castResults as DeviceCastStatusData;
                        if (cast != null && cast.CastIndex.Length > 0)
                        {
                            casts.Add(cast);
                        }
                    });
                }
                SendCommand(new CommandObject(eAPPLICATIONCOMMAND.VERBOSE, null), end);
            });
        }

        /// <summary>
        /// The cast status command (CASTSTATUS, …CHART or …SVP) of each used cast, 1 to usedCasts.
        /// </summary>
        public static List<CommandObject> BuildCastStatusCommands(eAPPLICATIONCOMMAND castStatus, int usedCasts)
        {
            List<CommandObject> commands = new List<CommandObject>();
            for (int cast = 1; cast <= usedCasts; cast++)
            {
                commands.Add(new CommandObject(castStatus, cast.ToString(CultureInfo.InvariantCulture)));
            }
            return commands;
        }

        /// <summary>
        /// Sends a download batch (as BuildUploadCommands makes it). progress gets a download's live
        /// parameters after each dataset and at its end, with false when that cast failed or was
        /// stopped; summary the casts to upload, uploaded and failed; done runs once at the end,
        /// with true when every cast was uploaded. Outside high speed a failed command clears the
        /// rest of the batch, in high speed only a download that gives up does; then the closing
        /// commands are sent again. The returned action stops: it clears the queue and sends
        /// STOPCAST, which the running download takes at the head of the queue and ends without
        /// writing its file; then the closing commands are sent again too.
        /// </summary>
        public Action SendDownloads(List<CommandObject> commands, Action<DeviceCastDatasetCommandParameter, bool> progress, Action<int, int, int> summary, Action<bool> done)
        {
            bool highSpeed = commands.Exists(c => c.Command == eAPPLICATIONCOMMAND.HIGHSPEED);
            int casts = commands.Count(c => c.Parameters is DeviceCastDatasetCommandParameter);
            int uploaded = 0, failed = 0;
            bool stopped = false, closed = false, finished = false;
            Action close = null;
            Action<object, string, ERROR> end = (results, answer, error) =>
            {
                if (!finished)
                {
                    finished = true;
                    done(uploaded == casts);
                }
                if (error != ERROR.NO_ERROR)
                {
                    // A failure cleared the queue, VERBOSE too (in high speed only a download that
                    // gives up does): the probe is put back at its speed and in verbose.
                    close();
                }
            };
            close = () =>
            {
                if (!closed)
                {
                    closed = true;
                    foreach (CommandObject command in BuildUploadEndCommands(highSpeed))
                    {
                        SendCommand(command, command.Command == eAPPLICATIONCOMMAND.VERBOSE ? end : null);
                    }
                }
            };
            Action<object, string, ERROR> check = (results, answer, error) =>
            {
                if (error != ERROR.NO_ERROR && !highSpeed)
                {
                    failed = casts - uploaded;
                    summary(casts, uploaded, failed);
                    end(results, answer, error);
                }
            };
            summary(casts, 0, 0);
            foreach (CommandObject command in commands)
            {
                DeviceCastDatasetCommandParameter cast = command.Parameters as DeviceCastDatasetCommandParameter;
                if (cast == null)
                {
                    SendCommand(command, command.Command == eAPPLICATIONCOMMAND.VERBOSE ? end : check);
                    continue;
                }
                SendCommand(command, (results, answer, error) =>
                {
                    bool ok = error == ERROR.NO_ERROR && !stopped;
                    uploaded += ok ? 1 : 0;
                    failed += ok ? 0 : 1;
                    progress(cast, ok);
                    summary(casts, uploaded, failed);
                    check(results, answer, error);
                    if (stopped)
                    {
                        close();
                    }
                }, parameters => progress(cast, true));
            }
            return () =>
            {
                stopped = true;
                DataSource.ClearCommandsQueue();
                SendCommand(new CommandObject(eAPPLICATIONCOMMAND.STOPCAST, null), (results, answer, error) => close());
            };
        }

        #endregion // Cast List and Downloads
    }
}
