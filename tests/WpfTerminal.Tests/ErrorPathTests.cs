/*
 * Checks how the DataService engine reports failures: a connect to a port with no listener, a
 * reply cut short by the peer closing, an error reply repeated until the retries run out, and a
 * dataset that is asked for again after a bad checksum. Each test makes its own connection. One
 * test needs no connection at all. Another talks to its own bare TcpListener instead of the
 * FaultyStandIn fixture.
 */
using System;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Text;
using WpfTerminal.Helpers;
using WpfTerminal.Model.DataSourceModel;
using Xunit;

namespace WpfTerminal.Tests
{
    /// <summary>Error paths: no listener, a line cut by a close, a probe error reply, a dataset with a bad checksum.</summary>
    public sealed class ErrorPathTests : EngineTestBase, IClassFixture<FaultyStandIn>
    {
        /// <summary>
        /// One FaultyStandIn per class, shared by the tests that connect to it.
        /// </summary>
        readonly FaultyStandIn probe;

        public ErrorPathTests(FaultyStandIn probe)
        {
            this.probe = probe;
        }

        [Fact]
        public void ConnectingWhereNobodyListensFails()
        {
            // FreePort gives a port number nothing listens on, so the connect is refused.
            Assert.Equal(ERROR.OPEN_CONNEXION_FAILED, ConnectTcp(StandIn.FreePort()));
        }

        [Fact]
        public void APeerThatClosesMidLineFailsTheCommand()
        {
            // Port 0 lets the system pick a free port; LocalEndpoint reports it once Start has
            // run.
            TcpListener listener = new TcpListener(IPAddress.Loopback, 0);
            listener.Start();
            Assert.Equal(ERROR.NO_ERROR, ConnectTcp(((IPEndPoint)listener.LocalEndpoint).Port));
            // AcceptTcpClient blocks until the engine's connection arrives, which ConnectTcp has
            // already made.
            using (TcpClient peer = listener.AcceptTcpClient())
            {
                Service.SendCommand(Cmd(eAPPLICATIONCOMMAND.FIRMWARERELEASE));
                NetworkStream stream = peer.GetStream();
                // Blocks until the first byte of the command arrives, so the partial reply comes
                // after the send.
                stream.ReadByte();
                // Five bytes with no line end; leaving the using block closes the peer in the
                // middle of the line.
                stream.Write(Encoding.ASCII.GetBytes("FR 1."), 0, 5);
            }
            listener.Stop();
            // The read of the cut line throws instead of spinning on a closed stream.
            Assert.Equal(ERROR.COMMAND_ERROR, Notes.Completion(eAPPLICATIONCOMMAND.FIRMWARERELEASE).Error);
        }

        [Fact]
        public void AnErrorReplyFailsAfterTheConfiguredRetries()
        {
            Assert.Equal(ERROR.NO_ERROR, ConnectTcp(probe.Port));
            // FR sits between NOVERBOSE and VERBOSE, so the test can see what becomes of a command
            // queued behind the failing one.
            Service.SendCommand(Cmd(eAPPLICATIONCOMMAND.NOVERBOSE));
            Service.SendCommand(Cmd(eAPPLICATIONCOMMAND.FIRMWARERELEASE));
            Service.SendCommand(Cmd(eAPPLICATIONCOMMAND.VERBOSE));
            Recorder.Note firmware = Notes.Completion(eAPPLICATIONCOMMAND.FIRMWARERELEASE);
            Assert.Equal(ERROR.COMMAND_ERROR, firmware.Error);
            // A failed command keeps no result.
            Assert.Null(firmware.Source.DataSourceCommand.CommandResults);
            // RepeatCommandRetry = 3 attempts, each answered "ER 002".
            // The failure clears the queue; the VERBOSE queued behind is sent once, unanswered.
            probe.WaitLog(l => l == "<- VT", 1, "VT");
            // Counted only after VT is logged, so every FR attempt is already in the log.
            Assert.Equal(3, probe.Log.Count(l => l == "<- FR"));
        }

        [Fact]
        public void ABadChecksumIsAskedAgain()
        {
            Assert.Equal(ERROR.NO_ERROR, ConnectTcp(probe.Port));
            Service.SendCommand(Cmd(eAPPLICATIONCOMMAND.NOVERBOSE));
            // Downloads cast 2, all 12 datasets; the fixture corrupts dataset 5 the first time it
            // is sent.
            Service.SendCommand(Cmd(eAPPLICATIONCOMMAND.CASTDATASET, new DeviceCastDatasetCommandParameter(Target, "CAST", "2", 12, 0, 1, 1, false)));
            Service.SendCommand(Cmd(eAPPLICATIONCOMMAND.VERBOSE));
            Assert.Equal(ERROR.NO_ERROR, Notes.Completion(eAPPLICATIONCOMMAND.CASTDATASET).Error);
            // The re-request keeps what is queued behind the download.
            Assert.Equal(ERROR.NO_ERROR, Notes.Completion(eAPPLICATIONCOMMAND.VERBOSE).Error);
            // The download starts at dataset 1; at the bad dataset the engine sends SO, then asks
            // again from dataset 5, so the log shows that order.
            Assert.Equal(new[] { "<- CD 2 1", "<- SO", "<- CD 2 5" }, probe.WaitLog(l => l.StartsWith("<- CD", StringComparison.Ordinal) || l == "<- SO", 3, "the re-request"));
            string[] lines = File.ReadAllLines(CastFile("2"));
            Assert.Equal(12, lines.Length);
            // Twelve lines mean no dataset was lost or doubled; index 4 holds dataset 5, the one
            // asked for again.
            Assert.StartsWith("04-02-2020 11:00:02.00 ", lines[4]);
        }
    }
}
