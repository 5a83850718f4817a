// Stand-in for the probe (a device): answers the terminal's probe commands (the codes of
// CONSTANTS) with replies that DataSourceBase's parsers accept, and holds a small memory of
// casts it can download.
// Usage: ProbeStandIn <tcpPort> [serialDevicePath] [--fail <CODE>]... [--badsum <cast>:<dataset>]...
//   tcpPort           served on 127.0.0.1 only, one client at a time, one after another.
//   serialDevicePath  also served as a byte stream (e.g. one end of a socat pty pair, raw,echo=0).
//   --fail CODE       the command CODE (e.g. PI, MS, TA, CD) always answers ER 002.
//   --badsum C:D      dataset D of cast C is sent with a wrong checksum once, correct on re-request.
// Replies end CRLF. Commands end with "\n" or "\r"; the byte 0x14 alone means no-verbose.
// Each link starts verbose (every received byte echoed); 0x14 stops the echo, VT restarts it.
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading;
using WpfTerminal.Constants;

namespace ProbeStandIn
{
    static class Probe
    {
        const string OK = CONSTANTS.PROBECOMMANDREPLYSUCCESS;
        public const string UNKNOWN = "ER 001", FAILED = "ER 002", BADPARAM = "ER 003";
        const string SERIAL = "1234";
        const string ALLSENSORS = "000 001 002 003 016";
        // The memory: cast i (1-based) holds Counts[i-1] datasets of the sensors Sensors[i-1].
        static readonly string[] Sensors = { "000 001 002 016", "000 001 016", "000 001 002 003 016" };
        static readonly int[] Counts = { 8, 12, 16 };
        static readonly CultureInfo Inv = CultureInfo.InvariantCulture;

        static readonly object Gate = new object(); // guards the state below (shared by all links)
        static readonly HashSet<string> Fail = new HashSet<string>();
        static readonly HashSet<string> BadSum = new HashSet<string>();
        static TimeSpan clockOffset;
        static string program = string.Empty;

        static void Main(string[] args)
        {
            int port;
            if (args.Length < 1 || !int.TryParse(args[0], out port))
            {
                Console.Error.WriteLine("usage: ProbeStandIn <tcpPort> [serialDevicePath] [--fail <CODE>]... [--badsum <cast>:<dataset>]...");
                Environment.Exit(2);
                return;
            }
            string serial = null;
            for (int i = 1; i < args.Length; i++)
            {
                if (args[i] == "--fail" && i + 1 < args.Length) Fail.Add(args[++i].ToUpperInvariant());
                else if (args[i] == "--badsum" && i + 1 < args.Length) BadSum.Add(args[++i]);
                else serial = args[i];
            }
            if (serial != null) new Thread(() => ServeSerial(serial)) { IsBackground = true }.Start();

            TcpListener listener = new TcpListener(IPAddress.Loopback, port);
            listener.Start();
            Console.WriteLine("listening on 127.0.0.1:" + port);
            while (true)
            {
                using (TcpClient client = listener.AcceptTcpClient())
                {
                    client.NoDelay = true;
                    Console.WriteLine("tcp client connected");
                    NetworkStream stream = client.GetStream();
                    new Link(stream, stream).Run();
                    Console.WriteLine("tcp client gone");
                }
            }
        }

        static void ServeSerial(string path)
        {
            while (true)
            {
                try
                {
                    using (FileStream input = new FileStream(path, FileMode.Open, FileAccess.Read, FileShare.ReadWrite, 0))
                    using (FileStream output = new FileStream(path, FileMode.Open, FileAccess.Write, FileShare.ReadWrite, 0))
                    {
                        Console.WriteLine("serving " + path);
                        new Link(input, output).Run();
                    }
                }
                catch (Exception ex)
                {
                    Console.WriteLine(path + ": " + ex.Message);
                }
                Thread.Sleep(1000);
            }
        }

        public static bool IsForcedFailure(string code)
        {
            lock (Gate) return Fail.Contains(code);
        }

        static bool TryCast(string text, out int cast)
        {
            return int.TryParse(text, out cast) && cast >= 1 && cast <= Counts.Length;
        }

        static DateTime CastTime(int cast)
        {
            return new DateTime(2020, 2, 2 + cast, 9 + cast, 0, 0);
        }

        /// <summary>The one-line (PI: three-line) answer to every command except CD.</summary>
        public static string Answer(string code, string arg)
        {
            int cast;
            switch (code)
            {
                case CONSTANTS.NOVERBOSECOMMAND:
                case CONSTANTS.VERBOSECOMMAND:
                case CONSTANTS.STOPCASTCOMMAND:
                case CONSTANTS.DEFAULTSPEEDCOMMAND:
                case CONSTANTS.HIGHSPEEDCOMMAND:
                    return OK;
                case CONSTANTS.PROBEIDENTIFYCOMMAND:
                    return CONSTANTS.PROBEIDENTIFYREPLY_TYPEDELIMITER + "STANDIN\r\n"
                        + CONSTANTS.PROBEIDENTIFYREPLY_HWREVISIONDELIMITER + "2.0\r\n" + OK;
                case CONSTANTS.FIRMWAREVERSIONCOMMAND:
                    return "FR 1.08";
                case CONSTANTS.PROBESERIALNUMBERCOMMAND:
                    return "SN " + SERIAL;
                case CONSTANTS.PROBEDATAFORMATCOMMAND:
                    return "DF RAW";
                case CONSTANTS.PROBEMEMORYSTATUSCOMMAND:
                    int used = Counts.Sum();
                    return "MS 100000 " + used + " " + (100000 - used) + " 200 " + Counts.Length + " "
                        + (200 - Counts.Length) + " 10 1 9";
                case CONSTANTS.CASTSTATUSCOMMAND:
                    if (!TryCast(arg, out cast)) return CONSTANTS.CASTSTATUSDELETEDCOMMANDREPLY;
                    return "CS " + cast + " " + Counts[cast - 1] + " F " + SERIAL + " "
                        + CastTime(cast).ToString("dd-MM-yyyy HH:mm:ss", Inv);
                case CONSTANTS.PROBESENSORSTATUSCOMMAND:
                    // The trailing space keeps the last code for the terminal's SS <cast> parsing.
                    if (arg.Length == 0) return "SS " + ALLSENSORS + " ";
                    if (!TryCast(arg, out cast)) return CONSTANTS.CASTSTATUSDELETEDCOMMANDREPLY;
                    return "SS " + Sensors[cast - 1] + " ";
                case CONSTANTS.BATTERYSMARTCOMMAND:
                    return "BS 12450 23 3000 2800 2850 95 -120 45 500 8 2 10";
                case CONSTANTS.PROBESETTIMECOMMAND:
                    DateTime time;
                    if (!DateTime.TryParseExact(arg, "dd-MM-yyyy HH:mm:ss", Inv, DateTimeStyles.None, out time)) return BADPARAM;
                    lock (Gate)
                    {
                        clockOffset = time - DateTime.Now;
                        Console.WriteLine("   clock set to " + (DateTime.Now + clockOffset).ToString("dd-MM-yyyy HH:mm:ss", Inv));
                    }
                    return OK;
                case CONSTANTS.TIMEDACQUISITIONCOMMAND:
                case CONSTANTS.ROSETTECOMMAND:
                case CONSTANTS.LINEARPROFILESCOMMAND:
                case CONSTANTS.CONTINUOUSACQCOMMAND:
                case CONSTANTS.CONDITIONALACQCOMMAND:
                case CONSTANTS.BURSTSAMPLINGCOMMAND:
                case CONSTANTS.SVPPROFILERSETCOMMAND:
                    lock (Gate)
                    {
                        program = (code + " " + arg).Trim();
                        Console.WriteLine("   program stored: " + program);
                    }
                    return OK;
                case CONSTANTS.VNCOMMAND:
                    return "VN 1.0";
                case CONSTANTS.CACOMMAND:
                case CONSTANTS.RBCOMMAND:
                case CONSTANTS.RTCOMMAND:
                case CONSTANTS.RSCOMMAND:
                    return code + " 0";
            }
            return UNKNOWN;
        }

        /// <summary>Checks "CD cast start"; null when valid, else the error reply.</summary>
        public static string CheckDownload(string arg, out int cast, out int start)
        {
            string[] p = arg.Split(' ', StringSplitOptions.RemoveEmptyEntries);
            cast = start = 0;
            if (p.Length != 2 || !int.TryParse(p[1], out start)) return BADPARAM;
            if (!TryCast(p[0], out cast)) return CONSTANTS.CASTSTATUSDELETEDCOMMANDREPLY;
            return null;
        }

        public static int DatasetCount(int cast)
        {
            return Counts[cast - 1];
        }

        /// <summary>
        /// "CD c dd-MM-yyyy HH:mm:ss.ff v1 … vN ccc": ccc = XOR of every character before it
        /// (trailing space included), 3 digits, as the terminal's ComputeCastDatasetChecksum
        /// computes it over the received "line\r\n".
        /// </summary>
        public static string Dataset(int cast, int k)
        {
            StringBuilder sb = new StringBuilder(CONSTANTS.CASTDATASETCOMMAND + " " + cast + " ");
            sb.Append(CastTime(cast).AddMilliseconds(500 * (k - 1)).ToString("dd-MM-yyyy HH:mm:ss.ff", Inv));
            foreach (string code in Sensors[cast - 1].Split(' '))
            {
                double v = code switch
                {
                    CONSTANTS.DEPTH_SENSOR_CODE => 0.5 * k + cast,        // depth/pressure
                    "001" => 15 - 0.1 * k + cast,                          // temperature
                    "002" => 35 + 0.01 * k,                                // conductivity/salinity
                    CONSTANTS.SOUND_VELOCITY_SENSOR_CODE => 1490 + 0.3 * k + cast,
                    _ => 8 - 0.01 * k,
                };
                sb.Append(' ').Append(v.ToString("0.00", Inv));
            }
            sb.Append(' ');
            string line = sb.ToString();
            int sum = 0;
            foreach (char ch in line) sum ^= ch;
            lock (Gate)
            {
                if (BadSum.Remove(cast + ":" + k)) sum = (sum + 1) & 0xFF;
            }
            return line + sum.ToString("D3");
        }
    }

    /// <summary>One connection: a reader thread queues commands, Run answers them in order.</summary>
    sealed class Link
    {
        readonly Stream input, output;
        readonly BlockingCollection<string> commands = new BlockingCollection<string>();
        volatile bool verbose = true;
        int pendingStop; // SO commands queued but not yet answered: they stop a download

        public Link(Stream input, Stream output)
        {
            this.input = input;
            this.output = output;
        }

        public void Run()
        {
            new Thread(Read) { IsBackground = true }.Start();
            try
            {
                foreach (string command in commands.GetConsumingEnumerable()) Handle(command);
            }
            catch (Exception ex)
            {
                Console.WriteLine("link: " + ex.Message);
            }
        }

        static string CodeOf(string command)
        {
            return command.Split(' ')[0].ToUpperInvariant();
        }

        void Read()
        {
            StringBuilder line = new StringBuilder();
            byte[] buffer = new byte[256];
            int n;
            try
            {
                while ((n = input.Read(buffer, 0, buffer.Length)) > 0)
                {
                    for (int i = 0; i < n; i++)
                    {
                        char ch = (char)buffer[i];
                        if (ch == CONSTANTS.NOVERBOSECOMMAND[0])
                        {
                            verbose = false;
                            line.Clear();
                            commands.Add(CONSTANTS.NOVERBOSECOMMAND);
                            continue;
                        }
                        if (verbose) Send(buffer, i, 1);
                        if (ch == '\r' || ch == '\n')
                        {
                            string command = line.ToString().Trim();
                            line.Clear();
                            if (command.Length == 0) continue;
                            string code = CodeOf(command);
                            if (code == CONSTANTS.VERBOSECOMMAND) verbose = true;
                            if (code == CONSTANTS.STOPCASTCOMMAND) Interlocked.Increment(ref pendingStop);
                            commands.Add(command);
                        }
                        else if (ch == '\b')
                        {
                            if (line.Length > 0) line.Length--;
                        }
                        else line.Append(ch);
                    }
                }
            }
            catch (Exception)
            {
            }
            commands.CompleteAdding();
        }

        void Handle(string command)
        {
            bool noVerbose = command == CONSTANTS.NOVERBOSECOMMAND;
            Console.WriteLine("<- " + (noVerbose ? "0x14" : command));
            string code = noVerbose ? command : CodeOf(command);
            string arg = command.Length > code.Length ? command.Substring(code.Length).Trim() : string.Empty;
            if (code == CONSTANTS.STOPCASTCOMMAND) Interlocked.Decrement(ref pendingStop);
            if (Probe.IsForcedFailure(code))
            {
                Reply(Probe.FAILED);
                return;
            }
            if (code != CONSTANTS.CASTDATASETCOMMAND)
            {
                Reply(Probe.Answer(code, arg));
                return;
            }
            int cast, start;
            string error = Probe.CheckDownload(arg, out cast, out start);
            if (error != null)
            {
                Reply(error);
                return;
            }
            for (int k = Math.Max(start, 1); k <= Probe.DatasetCount(cast); k++)
            {
                if (Volatile.Read(ref pendingStop) > 0) return; // the queued SO answers ER 000
                Reply(Probe.Dataset(cast, k));
                Thread.Sleep(20);
            }
            Reply(CONSTANTS.PROBECOMMANDREPLYSUCCESS);
        }

        void Reply(string text)
        {
            byte[] bytes = Encoding.ASCII.GetBytes(text + "\r\n");
            Send(bytes, 0, bytes.Length);
        }

        void Send(byte[] bytes, int offset, int count)
        {
            lock (output)
            {
                output.Write(bytes, offset, count);
                output.Flush();
            }
        }
    }
}
