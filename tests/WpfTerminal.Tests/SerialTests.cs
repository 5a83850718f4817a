using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using WpfTerminal.Constants;
using WpfTerminal.Helpers;
using WpfTerminal.Model.DataModel;
using WpfTerminal.Model.DataSourceModel;
using WpfTerminal.Model.DataSourceModel.SerialPortObject;
using WpfTerminal.ViewModel;
using Xunit;
using Xunit.Abstractions;

namespace WpfTerminal.Tests
{
    /// <summary>The serial path over a pseudo-terminal pair made by socat; skipped without socat.</summary>
    public sealed class SerialTests : EngineTestBase
    {
        readonly ITestOutputHelper output;

        public SerialTests(ITestOutputHelper output)
        {
            this.output = output;
        }

        /// <summary>Runs test with the terminal's end of a socat pty pair and the stand-in (flags) on the other.</summary>
        internal static void OverPtyPair(string folder, ITestOutputHelper output, string[] flags, Action<string, StandIn> test)
        {
            string socat = Environment.GetEnvironmentVariable("PATH").Split(Path.PathSeparator)
                .Select(d => Path.Combine(d, "socat")).FirstOrDefault(File.Exists);
            // Without socat the method returns without calling test, so the only trace of the skip
            // is the output line.
            if (socat == null)
            {
                output.WriteLine("skipped: socat is not installed");
                return;
            }
            // Both links live in the test's temporary folder. socat is started with raw and echo=0
            // so bytes pass through each pty unchanged.
            string terminalEnd = Path.Combine(folder, "tty0"), probeEnd = Path.Combine(folder, "tty1");
            using (Process pair = Process.Start(socat, "pty,raw,echo=0,link=" + terminalEnd + " pty,raw,echo=0,link=" + probeEnd))
            {
                try
                {
                    StandIn.Until(() => File.Exists(terminalEnd) && File.Exists(probeEnd), "the pty pair");
                    using (StandIn probe = new StandIn(new[] { probeEnd }.Concat(flags).ToArray()))
                    {
                        StandIn.Until(() => probe.Log.Contains("serving " + probeEnd), "the stand-in on the pty");
                        test(terminalEnd, probe);
                    }
                }
                finally
                {
                    // This runs in finally so socat never outlives a failing test. WaitForExit
                    // gives it up to five seconds.
                    pair.Kill();
                    pair.WaitForExit(5000);
                }
            }
        }

        [Fact]
        public void IdentifiesOverASerialLink()
        {
            OverPtyPair(Folder, output, new string[0], (terminalEnd, probe) =>
            {
                SerialPortSetupData setup = new SerialPortSetupData(terminalEnd, "9600", "8", "1", "NONE", "NONE", "FALSE");
                Assert.Equal(ERROR.NO_ERROR, Connect(new SerialPortObject(setup)));
                // Exchange brackets the command with NOVERBOSE and VERBOSE and returns only the
                // given commands' completions, so [0] is PROBEIDENTIFY's.
                ProbeIdentificationData id = (ProbeIdentificationData)Exchange(Cmd(eAPPLICATIONCOMMAND.PROBEIDENTIFY))[0].CommandResults;
                Assert.Equal("STANDIN", id.DeviceType);
                Service.DisconnectDataSource();
            });
        }
    }

    /// <summary>High speed changes the serial port's baud rate: its upload runs over the pty pair.</summary>
    public sealed class SerialUploadTests : MainViewModelTestBase
    {
        readonly ITestOutputHelper output;

        public SerialUploadTests(ITestOutputHelper output)
        {
            this.output = output;
        }

        [Fact]
        public void AHighSpeedUploadThatGivesUpPutsTheProbeBackAtItsSpeed()
        {
            SerialTests.OverPtyPair(Folder, output, new[] { "--fail", "CD" }, (terminalEnd, probe) =>
            {
                MainViewModel.configuration.PortType = CONSTANTS.CONFIGURATION_COMMPORT_SERIALTYPE;
                MainViewModel.configuration.SerialPort = new SerialPortSetupData(terminalEnd, "9600", "8", "1", "NONE", "NONE", "FALSE");
                Main.Connect();
                // Connect returns before the link is up, so DataSource is polled until it is set.
                StandIn.Until(() => Main.DataSource != null, "the connection");
                DeviceCastStatusData cast = ReadCasts()[0];
                bool? uploaded = null;
                // As the upload dialog does: high speed mode for the batch, the port's speed after it.
                Main.DataSource.EnableHSDownalodMode(true, 115200, 9600);
                Main.SendDownloads(MainViewModel.BuildUploadCommands(Folder, "CAST", new[] { cast }, new Dictionary<int, List<string>>(), false, false, true),
                    (c, ok) => { }, (total, done, failed) => { }, ok => { Main.DataSource.EnableHSDownalodMode(false, 115200, 9600); uploaded = ok; });
                // Sixty seconds instead of the default fifteen, because retries of the failing
                // batch take time.
                StandIn.Until(() => uploaded.HasValue, "the end of the upload", 60000);
                Assert.False(uploaded);
                probe.WaitLog(l => l == "<- DS", 1, "the default speed at the probe");
                probe.WaitLog(l => l == "<- VT", 1, "verbose at the probe");
                Main.Disconnect();
            });
        }
    }
}
