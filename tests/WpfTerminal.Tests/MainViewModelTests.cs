/*
 * Drives MainViewModel as its window would, with a dispatcher that runs each action at once and a
 * recorder in place of message boxes, against the StandIn and FaultyStandIn fixtures.
 * MainViewModelTestBase builds a ConfigurationData without running its constructors, fills its
 * groups with fixed values and installs it in the static MainViewModel.configuration. It also
 * moves the process into a fresh temporary folder, so the program's relative paths land there.
 * Dispose disconnects, waits for DataSource to clear, restores the previous folder and deletes the
 * temporary one. The tests cover configuration files, terminal text, connection outcomes,
 * programming commands, cast uploads and autonomy figures.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Runtime.CompilerServices;
using WpfTerminal.Constants;
using WpfTerminal.Dialogs.MessageDialogService;
using WpfTerminal.Helpers;
using WpfTerminal.Model.DataModel;
using WpfTerminal.Model.DataSourceModel;
using WpfTerminal.Properties;
using WpfTerminal.ViewModel;
using Xunit;

namespace WpfTerminal.Tests
{
    #region Main view model base

    /// <summary>Records the messages the main view model shows.</summary>
    sealed class MessageRecorder : IMessageDialogService
    {
        /// <summary>
        /// Appended under a lock in ShowMessageBox; tests read it only after their waits have
        /// finished.
        /// </summary>
        public readonly List<string> Messages = new List<string>();
        /// <summary>
        /// Returned for every message shown.
        /// </summary>
        public MessageBoxResult Answer = MessageBoxResult.Yes;

        public MessageBoxResult ShowMessageBox(string message, string caption, MessageBoxButton buttons, MessageBoxIcon icon)
        {
            lock (Messages) Messages.Add(message);
            return Answer;
        }
    }

    /// <summary>
    /// The program's main view model as the main window makes it (the UI thread is the calling
    /// one), with the non-WPF settings of ConfigurationData's defaults, in a temporary working
    /// folder: the program's paths are relative (".\Configuration\..."), so on Linux they name
    /// files of that literal name in it.
    /// </summary>
    public abstract class MainViewModelTestBase : IDisposable
    {
        internal readonly MessageRecorder Messages = new MessageRecorder();
        internal readonly MainViewModel Main;
        /// <summary>
        /// Each test object gets its own new, uniquely named folder, so one test's files cannot be
        /// seen by another.
        /// </summary>
        protected readonly string Folder = Directory.CreateTempSubdirectory("main-tests-").FullName;
        /// <summary>
        /// Saved so Dispose can restore the process-wide current directory.
        /// </summary>
        readonly string previousDirectory = Environment.CurrentDirectory;

        protected MainViewModelTestBase()
        {
            // Must be set before anything reads or writes a relative path.
            Environment.CurrentDirectory = Folder;
            // GetUninitializedObject runs no constructor, so only the groups assigned below hold
            // values.
            ConfigurationData c = (ConfigurationData)RuntimeHelpers.GetUninitializedObject(typeof(ConfigurationData));
            c.SerialPort = new SerialPortSetupData("COM1", "9600", "8", "1", "NONE", "NONE", "TRUE");
            c.SocketPort = new SocketPortSetupData("127.0.0.1", "1");
            // Its first value, 1000, is MaxSerialAnswerTime; the configuration test expects it to
            // survive loading a file that lacks that key.
            c.AdvancedSettings = new AdvancedSetttingsData(1000, 3, 200, 50, 100, 60, 30, 2);
            c.CaptureToLog = new CaptureToLogData("CaptureLogFile.txt", "FALSE");
            c.ProbeSetTime = new ProbeSetTimeData("LOCAL");
            c.UploadCast = new UploadCastData("", "CAST", false);
            c.ChartCastData = new ChartCastData("", "ChartData");
            c.UnattendedCast = new UnattendedCastData("LOCAL", "13:30:00", "00:10:00", 1, 2000, true, 1, 1.0, 10, 1.0, "00:10:00", "13:30:00", "00:10:00", 10, 1, "00:10:00", 12, 1, 1, 1);
            c.SVPProfilerData = new SVPProfilerData("", "SVP", 1, 1, 1, false, true, false, false, "45.548518", "9.284633", "1");
            // Static, so it has to be in place before the view model below is built.
            MainViewModel.configuration = c;
            // The action => action() dispatcher runs UI work at once on the calling thread, so
            // properties change before a test's next line runs.
            Main = new MainViewModel(action => action(), Messages);
        }

        /// <summary>Connects the main view model to the stand-in through [COMMPORT] SOCKET.</summary>
        protected void Connect(int port)
        {
            MainViewModel.configuration.PortType = CONSTANTS.CONFIGURATION_COMMPORT_SOCKETTYPE;
            MainViewModel.configuration.SocketPort = new SocketPortSetupData("127.0.0.1", port.ToString(CultureInfo.InvariantCulture));
            // Connect reads PortType and SocketPort from the static configuration, so both are set
            // first.
            Main.Connect();
        }

        protected List<DeviceCastStatusData> ReadCasts()
        {
            List<DeviceCastStatusData> casts = null;
            // The callback receives the list once the memory status and the per-cast status
            // commands have finished; Until polls until it has run.
            Main.ReadCastList(eAPPLICATIONCOMMAND.PROBEMEMORYSTATUS, eAPPLICATIONCOMMAND.CASTSTATUS, list => casts = list);
            StandIn.Until(() => casts != null, "the cast list");
            return casts;
        }

        /// <summary>A shipped list of Configuration, where the program looks for it.</summary>
        protected static void UseShippedFile(string name)
        {
            // Overwrites any earlier copy, so the program finds the shipped list under its
            // relative Configuration path in the test folder.
            File.Copy(Path.Combine(AppContext.BaseDirectory, "Configuration", name), ".\\Configuration\\" + name, true);
        }

        protected static string Ini(string section, string key)
        {
            string[] lines = File.ReadAllLines(CONSTANTS.CONFIGURATIONFILENAME);
            int start = Array.IndexOf(lines, "[" + section + "]");
            // Takes the lines after "[section]" up to the next "[", and returns the text after
            // "key=" on the first match, or null if the key is absent; for "[A]", "K=V" and key K
            // it returns "V". A missing section makes IndexOf return -1, so the search starts at
            // the first line of the file.
            return lines.Skip(start + 1).TakeWhile(l => !l.StartsWith("[")).FirstOrDefault(l => l.StartsWith(key + "="))?.Substring(key.Length + 1);
        }

        public void Dispose()
        {
            // Disconnect comes first, and Until waits for DataSource to become null, so the link
            // is closed before the folder is restored and deleted.
            Main.Disconnect();
            StandIn.Until(() => Main.DataSource == null, "the disconnect");
            Environment.CurrentDirectory = previousDirectory;
            Directory.Delete(Folder, true);
        }
    }

    #endregion // Main view model base

    /// <summary>
    /// The terminal's start and its dialogs' rules, through the main view model to the stand-in.
    /// </summary>
    public sealed class MainViewModelTests : MainViewModelTestBase, IClassFixture<StandIn>
    {
        /// <summary>
        /// One StandIn for the class, shared by every test.
        /// </summary>
        readonly StandIn probe;

        public MainViewModelTests(StandIn probe)
        {
            this.probe = probe;
        }

        #region Start

        [Fact]
        public void ReadsTheConfigurationAndWritesAGroupBack()
        {
            // Sets one key in each of four groups; every other key is absent from the file.
            File.WriteAllText("test.ini", "# settings\n[COMMPORT]\nPORTTYPE=SOCKET\n[ADVANCEDSETTINGS]\nREPEATCOMMANDRETRY=4\n[UNATTENDEDCAST]\nPRESSURESTEP=2.5\n[SVPPROFILER]\nUPWARDPROFILING=TRUE\n");
            Main.LoadConfiguration("test.ini");
            ConfigurationData c = MainViewModel.configuration;
            Assert.Equal("SOCKET", c.PortType);
            Assert.Equal(4, c.AdvancedSettings.RepeatCommandRetry);
            Assert.Equal(2.5, c.UnattendedCast.PressureStep);
            Assert.True(c.SVPProfilerData.UpwardProfiling);
            // Absent keys keep the values configuration held.
            Assert.Equal("9600", c.SerialPort.Baudrate);
            Assert.Equal(1000, c.AdvancedSettings.MaxSerialAnswerTime);

            // Writes one group into the file just loaded; reloading it shows the new socket values
            // and that PRESSURESTEP = 2.5 in the other group was kept.
            Main.SaveSocketPortSetup("127.0.0.2", "7000");
            Main.LoadConfiguration("test.ini");
            Assert.Equal(new[] { "127.0.0.2", "7000" }, new[] { c.SocketPort.IPAddress, c.SocketPort.IPPort });
            Assert.Equal(2.5, c.UnattendedCast.PressureStep);
            // The new port is written as a plain key line.
            Assert.Contains("IPPORT=7000", File.ReadAllLines("test.ini"));
        }

        [Fact]
        public void ConnectsIdentifiesAndShowsTheProbesEcho()
        {
            Connect(probe.Port);
            Assert.Equal(APPLICATIONSTATUS.CONNECTED, Main.ApplicationStatus);
            // The decoded fields fill in after the command is sent, so each one is polled.
            Main.IdentifyCommand.Execute(null);
            // Joins DeviceType and DeviceHwRevision, as decoded from PROBEIDENTIFY, with a space.
            StandIn.Until(() => Main.ProbeIdentity == "STANDIN 2.0", "the decoded identity");
            StandIn.Until(() => Main.FirmwareVersion == "1.08" && Main.SerialNumber == "1234", "firmware and serial number");

            Main.SendKeys("FR");
            // The carriage return goes out in a call of its own, after the keys.
            Main.SendKeys("\r");
            // The probe's answer shows up as its own terminal line.
            StandIn.Until(() => Main.TerminalLines.Any(l => l.Data == "FR 1.08"), "the probe's answer on the screen");

            Main.Disconnect();
            // The status changes after the disconnect, so it is polled.
            StandIn.Until(() => Main.ApplicationStatus == APPLICATIONSTATUS.DISCONNECTED, "the disconnect");
        }

        [Fact]
        public void RefusedConnectionShowsTheError()
        {
            // A cleared serial port box, then a socket nobody listens on.
            MainViewModel.configuration.PortType = CONSTANTS.CONFIGURATION_COMMPORT_SERIALTYPE;
            MainViewModel.configuration.SerialPort = new SerialPortSetupData("", "9600", "8", "1", "NONE", "NONE", "FALSE");
            // Connect returns with the status already set, so no wait is needed.
            Main.Connect();
            Assert.Equal(APPLICATIONSTATUS.CONNECTION_ERROR, Main.ApplicationStatus);
            // The second failure is a socket connect to a port nobody listens on.
            Connect(StandIn.FreePort());
            Assert.Equal(APPLICATIONSTATUS.CONNECTION_ERROR, Main.ApplicationStatus);
            // Two failed attempts give two messages, both the same resource text.
            Assert.Equal(new[] { Resources.MESSAGEDIALOG_CONNECTDATASOURCEERROR, Resources.MESSAGEDIALOG_CONNECTDATASOURCEERROR }, Messages.Messages);
            // Neither failed attempt leaves a data source behind.
            Assert.Null(Main.DataSource);
        }

        [Fact]
        public void TerminalHandlesBackspaceVt100ClearAndTheLineLimit()
        {
            // "\r\n" ends a line; "\b" removes the x before it, so "twx\bo" becomes "two"; the
            // final "\n" leaves an empty current line.
            Main.AppendTerminalText("one\r\ntwx\bo\n");
            Assert.Equal(new[] { "one", "two", "" }, Main.TerminalLines.Select(l => l.Data));
            // Cursor-home followed by erase-down clears every earlier line, leaving only the text
            // after them.
            Main.AppendTerminalText("old" + CONSTANTS.VT100_CURSORHOME_STRING + CONSTANTS.VT100_ERASEDOWN_STRING + "new");
            Assert.Equal(new[] { "new" }, Main.TerminalLines.Select(l => l.Data));

            MainViewModel.configuration.AdvancedSettings.MaxVisualizedLines = 3;
            // Appended after "new": new, 1, 2, 3, 4 are five lines; with the limit at 3 the two
            // oldest go, leaving 2, 3, 4.
            Main.AppendTerminalText("\n1\n2\n3\n4");
            Assert.Equal(new[] { "2", "3", "4" }, Main.TerminalLines.Select(l => l.Data));
        }

        #endregion // Start

        #region Dialogs

        [Fact]
        public void CapturesTerminalLinesToTheLog()
        {
            // Starts capture with append off; the later call with append on writes TRUE to the
            // ini.
            Main.StartCaptureToLog("log.txt", false);
            Main.AppendTerminalText("one\ntwo\n");
            Main.StartCaptureToLog("log.txt", true);
            Assert.Equal("TRUE", Ini(CONSTANTS.CONFIGURATIONFILE_CAPTURETOLOG_SECTIONNAME, CONSTANTS.CONFIGURATIONFILE_CAPTURETOLOG_APPEND_KEY));
            Main.AppendTerminalText("three\n");
            // Moves capture to another file before log.txt is read; its three lines show that
            // restarting with append kept "one" and "two".
            Main.StartCaptureToLog("other.txt", false);
            Assert.Equal(new[] { "one", "two", "three" }, File.ReadAllLines("log.txt"));
        }

        [Fact]
        public void SetsTheProbeClockInUtc()
        {
            Connect(probe.Port);
            // true selects UTC: the sent time is compared with UtcNow, and the ini records UTC.
            Main.SetProbeTime(true);
            string sent = probe.WaitLog(l => l.StartsWith("<- TS "), 1, "TS at the probe").Last();
            DateTime time = DateTime.ParseExact(sent.Substring(6), "dd-MM-yyyy HH:mm:ss", CultureInfo.InvariantCulture);
            // Accepts a probe time up to 30 s behind now and up to 5 s ahead.
            Assert.InRange((DateTime.UtcNow - time).TotalSeconds, -5, 30);
            Assert.Equal("UTC", Ini(CONSTANTS.CONFIGURATIONFILE_PROBESETTIME_SECTIONNAME, CONSTANTS.CONFIGURATIONFILE_PROBESETTIME_TIMETYPE_KEY));
        }

        [Fact]
        public void SendsAFileLineByLine()
        {
            Connect(probe.Port);
            // "SN\r\nDF\r\n" is 8 characters, the byte count the progress callback must reach.
            List<string> chunks = MainViewModel.SplitFileIntoChunks("SN\r\nDF\r\n");
            int sent = 0;
            // The first callback never asks to stop; the last fails the test if any chunk fails.
            Main.SendFileChunks(chunks, () => false, bytes => sent = bytes, () => Assert.Fail("a chunk failed"));
            StandIn.Until(() => sent == 8, "every byte sent");
            // The answer to the last line sent shows that every line reached the probe.
            StandIn.Until(() => Main.TerminalLines.Any(l => l.Data == "DF RAW"), "the answer to the last line");
        }

        [Fact]
        public void ProgramsATimedAcquisitionAndKeepsTheProbesAnswer()
        {
            Connect(probe.Port);
            // Static; cleared so only this programming can set it.
            MainViewModel.ProgramUnattendedOK = false;
            // Built from the base's UnattendedCast values, which give "13:30:00 00:10:00 1 2000 1"
            // at the probe.
            string parameter = MainViewModel.UnattendedCastParameter(eAPPLICATIONCOMMAND.TIMEDACQUISITION, MainViewModel.configuration.UnattendedCast, 0, false);
            Main.ProgramUnattendedCast("ok", "error", new CommandObject(eAPPLICATIONCOMMAND.TIMEDACQUISITION, parameter));
            // The flag and the "ok" message are already set when ProgramUnattendedCast returns.
            Assert.True(MainViewModel.ProgramUnattendedOK);
            Assert.Equal("ok", Messages.Messages.Single());
            probe.WaitLog(l => l == "<- TA 13:30:00 00:10:00 1 2000 1", 1, "the program at the probe");
        }

        [Fact]
        public void UploadsEverySelectedCastToItsFile()
        {
            Connect(probe.Port);
            List<DeviceCastStatusData> casts = ReadCasts();
            // The fixture's three casts, in order.
            Assert.Equal(new[] { 8, 12, 16 }, casts.Select(c => c.DataSetCount));
            // Sensor codes come from the shipped parameters file, the same file
            // AutonomyFollowsTheShippedLists reads.
            Dictionary<int, List<string>> codes = MainViewModel.ReadSensorCodes(Path.Combine(AppContext.BaseDirectory, "Configuration", "STANDIN_PARAMETERS.txt"));
            bool? uploaded = null;
            int[] summary = null;
            // Only casts 1 and 3 are selected; the summary callback gets total, done and failed,
            // expected to be 2, 2 and 0.
            Main.SendDownloads(MainViewModel.BuildUploadCommands(Folder, "CAST", new[] { casts[0], casts[2] }, codes, false, false, false),
                (cast, ok) => { }, (total, done, failed) => summary = new[] { total, done, failed }, ok => uploaded = ok);
            StandIn.Until(() => uploaded.HasValue, "the end of the upload");
            Assert.True(uploaded);
            Assert.Equal(new[] { 2, 2, 0 }, summary);
            // Two header rows (titles, units), then one row per dataset.
            Assert.Equal(2 + 8, File.ReadAllLines(Folder + "\\CAST1.txt").Length);
            // 16 datasets of cast 3 plus the two header rows = 18.
            Assert.Equal(2 + 16, File.ReadAllLines(Folder + "\\CAST3.txt").Length);
            Assert.StartsWith("Date\tTime\tPres\tTemp\tCond\tSal\tSndVel", File.ReadAllLines(Folder + "\\CAST3.txt")[0]);
            // Cast 2 was not selected, so it gets no file.
            Assert.False(File.Exists(Folder + "\\CAST2.txt"));
        }

        [Fact]
        public void StopEndsTheUploadWithoutDatasets()
        {
            Connect(probe.Port);
            List<DeviceCastStatusData> casts = ReadCasts();
            bool? uploaded = null;
            // Declared before the call so the progress callback can invoke the stop action that
            // SendDownloads returns.
            Action stop = null;
            // Cast 3 comes first; when its second dataset is received the callback stops, so cast
            // 1 never starts.
            stop = Main.SendDownloads(MainViewModel.BuildUploadCommands(Folder, "CAST", new[] { casts[2], casts[0] }, new Dictionary<int, List<string>>(), false, false, false),
                (cast, ok) => { if (cast.CastDatasetReceived == 2) stop(); }, (total, done, failed) => { }, ok => uploaded = ok);
            StandIn.Until(() => uploaded.HasValue, "the end of the upload");
            // A stopped upload reports false.
            Assert.False(uploaded);
            // The header was written before the download; no dataset follows it, nor a later cast.
            Assert.Equal(2, File.ReadAllLines(Folder + "\\CAST3.txt").Length);
            Assert.False(File.Exists(Folder + "\\CAST1.txt"));
            // The stop reaches the probe as SO.
            probe.WaitLog(l => l == "<- SO", 1, "the stop at the probe");
        }

        [Fact]
        public void ProgramsTheSvpProfilerAndAllowsHighSpeedByFirmware()
        {
            Connect(probe.Port);
            MainViewModel.ProgramUnattendedOK = false;
            // The profiler arguments reach the probe as "SV 1.0 100.0 0.5 0 1": 1 becomes "1.0",
            // 100 becomes "100.0", false becomes 0 and true becomes 1.
            Main.ProgramUnattendedCast("ok", "error", new CommandObject(eAPPLICATIONCOMMAND.PROFILERSETSVP, MainViewModel.SvpProfilerParameters(1, 100, 0.5, false, true)));
            Assert.True(MainViewModel.ProgramUnattendedOK);
            probe.WaitLog(l => l == "<- SV 1.0 100.0 0.5 0 1", 1, "the profiler program at the probe");

            CTDAutonomy row = MainViewModel.FindAutonomyProbe(Path.Combine(AppContext.BaseDirectory, "Configuration", "AUTONOMYPROBELIST.txt"), "STANDIN");
            // For this row, firmware 1.08 at 9600 baud allows high speed; firmware 1.04 or a
            // 115200 baud rate does not.
            Assert.True(MainViewModel.HighSpeedAllowed(row, "1.08", 9600));
            Assert.False(MainViewModel.HighSpeedAllowed(row, "1.04", 9600));
            Assert.False(MainViewModel.HighSpeedAllowed(row, "1.08", 115200));
        }

        [Fact]
        public void AutonomyFollowsTheShippedLists()
        {
            string folder = Path.Combine(AppContext.BaseDirectory, "Configuration");
            // This local hides the fixture field; it is the STANDIN row of the shipped probe list.
            CTDAutonomy probe = MainViewModel.FindAutonomyProbe(Path.Combine(folder, "AUTONOMYPROBELIST.txt"), "STANDIN");
            List<SensorAutonomy> sensors = MainViewModel.ReadAutonomySensors(Path.Combine(folder, "AUTONOMYSENSORLIST.txt"));
            // On all the time: standby + run + the sensors fitted (pressure 2, sound velocity 30).
            Assert.Equal(0.5 + 120 + 32, MainViewModel.MeanCurrent(probe, sensors, new[] { 0, 16 }, 0, 1, 1), 6);
            // One second on in ten: a tenth of the on current.
            Assert.Equal(0.5 + 15.2, MainViewModel.MeanCurrent(probe, sensors, new[] { 0, 16 }, 0, 1, 10), 6);
            // The probe row names its own parameters file, which is read below.
            Assert.Equal("STANDIN_PARAMETERS.txt", probe.ParametersFileName);
            // Code 16 is the sound velocity column, with the same title and unit as the upload
            // header.
            Assert.Equal(new List<string> { "SndVel", "[m/s]" }, MainViewModel.ReadSensorCodes(Path.Combine(folder, probe.ParametersFileName))[16]);
        }

        [Fact]
        public void UnattendedAutonomyLastsTheProbesRemainingCapacity()
        {
            Connect(probe.Port);
            // The autonomy reads the sensor list from the relative Configuration folder, so the
            // shipped copy is put there first; the probe list is passed by full path.
            UseShippedFile("AUTONOMYSENSORLIST.txt");
            CTDAutonomy row = MainViewModel.FindAutonomyProbe(Path.Combine(AppContext.BaseDirectory, "Configuration", "AUTONOMYPROBELIST.txt"), "STANDIN");
            string[] battery = null;
            string autonomy = null;
            // Sensors 0 and 16 with the same three numbers as the all-the-time MeanCurrent case,
            // 152.5 mA.
            Main.UnattendedCastAutonomy(row, new List<int> { 0, 16 }, 0, 1, 1, texts => battery = texts, text => autonomy = text);
            StandIn.Until(() => autonomy != null, "the autonomy");
            // The stand-in's BS: 95 % charge, 2800 mAh left; on all the time the probe draws 152.5 mA.
            Assert.Equal(new[] { "95 %", "2800 mAh" }, battery.Take(2));
            // 2800 / 152.5 = 18.36 hours, and 18.36 / 24 = 0.77 days, each shown to two decimals.
            double hours = 2800 / 152.5;
            Assert.Equal(hours.ToString("0.00") + " hours (" + (hours / 24).ToString("0.00") + " days)", autonomy);
        }

        #endregion // Dialogs
    }

    /// <summary>
    /// The dialogs' error paths: a probe that refuses a program, datasets the reception test
    /// finds broken.
    /// </summary>
    public sealed class MainViewModelErrorTests : MainViewModelTestBase, IClassFixture<FaultyStandIn>
    {
        /// <summary>
        /// One FaultyStandIn for the class.
        /// </summary>
        readonly FaultyStandIn probe;

        public MainViewModelErrorTests(FaultyStandIn probe)
        {
            this.probe = probe;
        }

        [Fact]
        public void ARefusedProgramLeavesTheFlagDown()
        {
            Connect(probe.Port);
            // Set to true first, so the false after the call shows that the refusal cleared it.
            MainViewModel.ProgramUnattendedOK = true;
            Main.ProgramUnattendedCast("ok", "error", new CommandObject(eAPPLICATIONCOMMAND.TIMEDACQUISITION, "13:30:00 00:10:00 1 2000 1"));
            Assert.False(MainViewModel.ProgramUnattendedOK);
            // The refusal shows only the error text.
            Assert.Equal("error", Messages.Messages.Single());
        }

        [Fact]
        public void AFailedCommandEndsTheCommandsQueuedBehindIt()
        {
            Connect(probe.Port);
            ERROR? serialNumber = null;
            // The callback keeps the error of the last result it receives; FR, which the fixture
            // refuses, is queued before SN.
            Main.SendCommandSequence((results, answer, error) => serialNumber = error,
                new CommandObject(eAPPLICATIONCOMMAND.FIRMWARERELEASE, null), new CommandObject(eAPPLICATIONCOMMAND.PROBESERIALNUMBER, null));
            // SN was queued behind the refused FR: the engine dropped it, and its sender hears so.
            StandIn.Until(() => serialNumber.HasValue, "the end of the sequence");
            Assert.Equal(ERROR.COMMAND_ERROR, serialNumber);
            // SN never reaches the probe.
            Assert.DoesNotContain("<- SN", probe.Log);
        }

        [Fact]
        public void ReceptionTestChecksTheDatasetChecksum()
        {
            // Talks to the fixture directly, without the engine, to get raw dataset lines.
            using (System.Net.Sockets.TcpClient client = new System.Net.Sockets.TcpClient("127.0.0.1", probe.Port))
            using (StreamReader reader = new StreamReader(client.GetStream()))
            {
                // This single byte is answered with "ER 000" before any dataset request.
                client.GetStream().Write(new byte[] { 0x14 });
                Assert.Equal("ER 000", reader.ReadLine());
                client.GetStream().Write(System.Text.Encoding.ASCII.GetBytes("CD 1 1\n"));
                // The reception test takes lines up to "\n", keeping the "\r".
                string line = reader.ReadLine() + "\r";
                // A good line passes; turning " 1." into " 2." changes the data but not its
                // checksum, so the check fails.
                Assert.True(MainViewModel.CastDatasetChecksumOK(line), line);
                Assert.False(MainViewModel.CastDatasetChecksumOK(line.Replace(" 1.", " 2.")));
                // Cast 2 dataset 5 comes with a broken checksum the first time.
                client.GetStream().Write(System.Text.Encoding.ASCII.GetBytes("SO\nCD 2 5\n"));
                line = reader.ReadLine() + "\r";
                while (!line.StartsWith("CD 2")) line = reader.ReadLine() + "\r";
                Assert.False(MainViewModel.CastDatasetChecksumOK(line), line);
            }
        }
    }
}
