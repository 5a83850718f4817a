using System;
using System.Diagnostics;
using System.IO;
using System.Linq;
using WpfTerminal.Helpers;
using WpfTerminal.Model.DataModel;
using WpfTerminal.Model.DataSourceModel;
using WpfTerminal.Model.DataSourceModel.SerialPortObject;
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

        [Fact]
        public void IdentifiesOverASerialLink()
        {
            string socat = Environment.GetEnvironmentVariable("PATH").Split(Path.PathSeparator)
                .Select(d => Path.Combine(d, "socat")).FirstOrDefault(File.Exists);
            if (socat == null)
            {
                output.WriteLine("skipped: socat is not installed");
                return;
            }
            string terminalEnd = Path.Combine(Folder, "tty0"), probeEnd = Path.Combine(Folder, "tty1");
            using (Process pair = Process.Start(socat, "pty,raw,echo=0,link=" + terminalEnd + " pty,raw,echo=0,link=" + probeEnd))
            {
                try
                {
                    StandIn.Until(() => File.Exists(terminalEnd) && File.Exists(probeEnd), "the pty pair");
                    using (StandIn probe = new StandIn(probeEnd))
                    {
                        StandIn.Until(() => probe.Log.Contains("serving " + probeEnd), "the stand-in on the pty");
                        SerialPortSetupData setup = new SerialPortSetupData(terminalEnd, "9600", "8", "1", "NONE", "NONE", "FALSE");
                        Assert.Equal(ERROR.NO_ERROR, Connect(new SerialPortObject(setup)));
                        ProbeIdentificationData id = (ProbeIdentificationData)Exchange(Cmd(eAPPLICATIONCOMMAND.PROBEIDENTIFY))[0].CommandResults;
                        Assert.Equal("STANDIN", id.DeviceType);
                        Service.DisconnectDataSource();
                    }
                }
                finally
                {
                    pair.Kill();
                    pair.WaitForExit(5000);
                }
            }
        }
    }
}
