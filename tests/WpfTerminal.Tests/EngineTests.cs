/*
 * Sends probe commands through DataService over a TCP link to the StandIn fixture and checks the
 * decoded results, the cast files written and, where needed, the lines the fixture logged. xUnit
 * builds one StandIn for the class and passes it to each test's constructor, which connects and
 * fails the test unless the connect returns NO_ERROR. Most tests call Exchange and read the
 * finished commands by the order they were passed. Others queue commands with Service.SendCommand
 * without waiting, then read the outcome from Notes.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using WpfTerminal.Helpers;
using WpfTerminal.Model.DataSourceModel;
using WpfTerminal.Model.DataSourceModel.SocketPortObject;
using WpfTerminal.ViewModel;
using Xunit;

namespace WpfTerminal.Tests
{
    /// <summary>
    /// The terminal's jobs through DataService over TCP to the stand-in: cast 1 holds 8 datasets
    /// of sensors 000 001 002 016, cast 2 12, cast 3 16.
    /// </summary>
    public sealed class EngineTests : EngineTestBase, IClassFixture<StandIn>
    {
        /// <summary>
        /// One instance for the whole class through IClassFixture, so every test talks to the same
        /// fixture and reads the same log.
        /// </summary>
        readonly StandIn probe;

        public EngineTests(StandIn probe)
        {
            this.probe = probe;
            // xUnit builds a new test object per test, so each test starts on its own fresh
            // connection.
            Assert.Equal(ERROR.NO_ERROR, ConnectTcp(probe.Port));
        }

        #region Link
        [Fact]
        public void ConnectsAndDisconnects()
        {
            // Kept so the disconnect note can be checked against this exact object by reference
            // with Assert.Same.
            DataSourceBase source = Notes.Source;
            Assert.IsType<SocketPortObject>(source);
            Service.DisconnectDataSource();
            Assert.Same(source, Notes.Take(n => n.Kind == Recorder.Disconnected, "the disconnect").Source);
        }

        [Fact]
        public void TypedKeysComeBackAsTerminalText()
        {
            // PRESSEDKEY goes out raw (no "\n"); the verbose probe echoes it, then answers.
            Service.SendCommand(Cmd(eAPPLICATIONCOMMAND.PRESSEDKEY, "FR\r"));
            Assert.Equal(ERROR.NO_ERROR, Notes.Completion(eAPPLICATIONCOMMAND.PRESSEDKEY).Error);
            // Polls until the full answer line is in the text; the StartsWith after it then checks
            // that the echoed keys "FR\r" come directly before "FR 1.08".
            StandIn.Until(() => Notes.Text.Contains("FR 1.08\r\n"), "the answer as terminal text");
            Assert.StartsWith("FR\rFR 1.08", Notes.Text);
        }
        #endregion // Link

        #region Probe information
        [Fact]
        public void IdentifiesTheProbe()
        {
            // Index 0 is the only command sent; casting CommandResults to the expected type fails
            // the test if a different result type was produced.
            ProbeIdentificationData id = (ProbeIdentificationData)Exchange(Cmd(eAPPLICATIONCOMMAND.PROBEIDENTIFY))[0].CommandResults;
            Assert.Equal("STANDIN", id.DeviceType);
            Assert.Equal("2.0", id.DeviceHwRevision);
        }

        [Fact]
        public void ReadsFirmwareSerialNumberAndDataFormat()
        {
            // Three commands in one exchange; done[0], done[1] and done[2] hold their results in
            // the same order.
            CommandObject[] done = Exchange(Cmd(eAPPLICATIONCOMMAND.FIRMWARERELEASE),
                Cmd(eAPPLICATIONCOMMAND.PROBESERIALNUMBER), Cmd(eAPPLICATIONCOMMAND.PROBEDATAFORMAT));
            Assert.Equal("1.08", ((FirmwareReleaseData)done[0].CommandResults).Version);
            Assert.Equal("1234", ((DeviceSerialNumberData)done[1].CommandResults).SerialNumber);
            Assert.Equal("RAW", ((DeviceDataFormatData)done[2].CommandResults).DataFormat);
        }

        [Fact]
        public void ReadsMemoryStatusAndCastList()
        {
            // CASTSTATUS takes the cast number as text; the fixture holds 8 + 12 + 16 = 36
            // datasets in 3 casts, which the memory status reports as strings.
            CommandObject[] done = Exchange(Cmd(eAPPLICATIONCOMMAND.PROBEMEMORYSTATUS), Cmd(eAPPLICATIONCOMMAND.CASTSTATUS, "2"));
            DeviceMemoryStatusData memory = (DeviceMemoryStatusData)done[0].CommandResults;
            Assert.Equal(new[] { "36", "3" }, new[] { memory.UsedDataSet, memory.UsedCast });
            DeviceCastStatusData cast = (DeviceCastStatusData)done[1].CommandResults;
            Assert.Equal("2", cast.CastIndex);
            // Unlike the memory fields, DataSetCount is a number: 12 for cast 2.
            Assert.Equal(12, cast.DataSetCount);
        }

        [Fact]
        public void DecodesTheBattery()
        {
            BatterySmartData battery = (BatterySmartData)Exchange(Cmd(eAPPLICATIONCOMMAND.BATTERYSMART))[0].CommandResults;
            // Voltage and temperature are compared to 3 decimal places; state of health is
            // compared exactly.
            Assert.Equal(12.45, battery.Voltage, 3);
            Assert.Equal(23, battery.Temperature, 3);
            Assert.Equal(95, battery.StateOfHealth);
        }
        #endregion // Probe information

        #region Cast download
        [Fact]
        public void SensorStatusWritesTheCastHeader()
        {
            // Maps sensor code to its title and unit; keys 0, 1 and 16 match sensors 000, 001 and
            // 016 of cast 1.
            Dictionary<int, List<string>> codes = new Dictionary<int, List<string>>
            {
                [0] = new List<string> { "Pres", "[dbar]" },
                [1] = new List<string> { "Temp", "[C]" },
                [16] = new List<string> { "SndVel", "[m/s]" },
            };
            // CastFile("1") names the file this writes; the header is read back from it below.
            Exchange(Cmd(eAPPLICATIONCOMMAND.PROBESENSORSTATUS, new DeviceSensorStatusCommandParameter(Target, "CAST", "1", codes, false, false)));
            // Code 002 is not in the dictionary: no column.
            Assert.Equal(new[] { "Date\tTime\tPres\tTemp\tSndVel\t", "[D-M-Y]\t[h:m:s]\t[dbar]\t[C]\t[m/s]\t" }, File.ReadAllLines(CastFile("1")));
        }

        [Fact]
        public void DownloadsEveryDatasetOfACast()
        {
            // Asks for all 16 datasets of cast 3.
            Exchange(Cmd(eAPPLICATIONCOMMAND.CASTDATASET, new DeviceCastDatasetCommandParameter(Target, "CAST", "3", 16, 0, 2, 1, false)));
            string[] lines = File.ReadAllLines(CastFile("3"));
            Assert.Equal(16, lines.Length);
            Assert.StartsWith("05-02-2020 12:00:00.00 ", lines[0]);
            Assert.StartsWith("05-02-2020 12:00:07.50 ", lines[15]);
            // Progress ends at the dataset count.
            Assert.Equal(16, Notes.Progress);
        }

        [Fact]
        public void StopCastEndsADownload()
        {
            Service.SendCommand(Cmd(eAPPLICATIONCOMMAND.NOVERBOSE));
            // Queued back to back without waiting, so STOPCAST reaches the probe while the
            // download is still running.
            Service.SendCommand(Cmd(eAPPLICATIONCOMMAND.CASTDATASET, new DeviceCastDatasetCommandParameter(Target, "CAST", "3", 16, 0, 2, 1, false)));
            Service.SendCommand(Cmd(eAPPLICATIONCOMMAND.STOPCAST));
            Recorder.Note download = Notes.Completion(eAPPLICATIONCOMMAND.CASTDATASET);
            Assert.Equal(ERROR.NO_ERROR, download.Error);
            // The download's error stays NO_ERROR; its result is the probe's "ER 012" reply to the
            // stop.
            Assert.Equal("ER 012", download.Source.DataSourceCommand.CommandResults);
            // A stopped download leaves no cast file.
            Assert.False(File.Exists(CastFile("3")));
            // The stop cleared the queue: VERBOSE goes after it.
            Verbose();
        }
        #endregion // Cast download

        #region Settings
        [Fact]
        public void SetsTheProbeTime()
        {
            // The sent time is compared with UtcNow below.
            Exchange(Cmd(eAPPLICATIONCOMMAND.PROBESETTIME, true));
            // The log line is "<- TS " followed by the time; Substring(6) drops that prefix, and
            // Last takes the newest TS in the shared log.
            string sent = probe.WaitLog(l => l.StartsWith("<- TS ", StringComparison.Ordinal), 1, "TS").Last().Substring(6);
            DateTime time = DateTime.ParseExact(sent, "dd-MM-yyyy HH:mm:ss", CultureInfo.InvariantCulture);
            // Accepts a probe time from 60 s behind now to 1 s ahead: one sent 2 s before the
            // check passes, one 2 s ahead fails.
            Assert.InRange((DateTime.UtcNow - time).TotalSeconds, -1, 60);
        }

        [Fact]
        public void ProgramsAnUnattendedAcquisition()
        {
            // The flag is static; clearing it first shows that this acquisition set it, and not an
            // earlier test.
            MainViewModel.ProgramUnattendedOK = false;
            Exchange(Cmd(eAPPLICATIONCOMMAND.TIMEDACQUISITION, "13:30:00 00:10:00 1 2000 1"));
            Assert.True(MainViewModel.ProgramUnattendedOK);
            // The fixture logs the stored program string exactly as sent.
            probe.WaitLog(l => l == "   program stored: TA 13:30:00 00:10:00 1 2000 1", 1, "the stored program");
        }
        #endregion // Settings
    }
}
