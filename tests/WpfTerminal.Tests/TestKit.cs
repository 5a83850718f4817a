using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Runtime.CompilerServices;
using System.Threading;
using WpfTerminal.Helpers;
using WpfTerminal.Model.DataModel;
using WpfTerminal.Model.DataServiceProvider;
using WpfTerminal.Model.DataSourceModel;
using WpfTerminal.Model.DataSourceModel.SocketPortObject;
using WpfTerminal.ViewModel;
using Xunit;

// The engine's settings and ProgramUnattendedOK are static: test classes run one after another.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace WpfTerminal.Tests
{
    #region Stand-in process
    /// <summary>
    /// The probe stand-in as a process on 127.0.0.1 and a free port; its console log is kept.
    /// </summary>
    public class StandIn : IDisposable
    {
        readonly Process process;
        readonly List<string> log = new List<string>();

        public int Port { get; }

        public StandIn() : this(new string[0])
        {
        }

        internal StandIn(params string[] flags)
        {
            Port = FreePort();
            ProcessStartInfo start = new ProcessStartInfo(Environment.GetEnvironmentVariable("DOTNET_HOST_PATH") ?? "dotnet")
            {
                RedirectStandardOutput = true,
                UseShellExecute = false,
            };
            start.ArgumentList.Add(DllPath());
            start.ArgumentList.Add(Port.ToString(CultureInfo.InvariantCulture));
            foreach (string flag in flags) start.ArgumentList.Add(flag);
            process = Process.Start(start);
            process.OutputDataReceived += (s, e) => { if (e.Data != null) lock (log) log.Add(e.Data); };
            process.BeginOutputReadLine();
            Until(() => Accepts(Port), "the stand-in listening on port " + Port);
        }

        /// <summary>Lines of the stand-in's log (e.g. "&lt;- FR" for each command received).</summary>
        public string[] Log
        {
            get { lock (log) return log.ToArray(); }
        }

        /// <summary>Waits until at least count log lines match (the log lags the replies); returns them.</summary>
        public string[] WaitLog(Func<string, bool> match, int count, string what)
        {
            Until(() => Log.Count(match) >= count, what);
            return Log.Where(match).ToArray();
        }

        public static int FreePort()
        {
            TcpListener listener = new TcpListener(IPAddress.Loopback, 0);
            listener.Start();
            int port = ((IPEndPoint)listener.LocalEndpoint).Port;
            listener.Stop();
            return port;
        }

        public static void Until(Func<bool> condition, string what, int timeoutMs = 15000)
        {
            Stopwatch watch = Stopwatch.StartNew();
            while (!condition())
            {
                if (watch.ElapsedMilliseconds > timeoutMs) Assert.Fail("timed out waiting for " + what);
                Thread.Sleep(50);
            }
        }

        static bool Accepts(int port)
        {
            try
            {
                using (TcpClient probe = new TcpClient())
                {
                    probe.Connect(IPAddress.Loopback, port);
                    return true;
                }
            }
            catch (SocketException)
            {
                return false;
            }
        }

        /// <summary>stubs/ProbeStandIn/bin/&lt;configuration&gt;/net10.0/ProbeStandIn.dll, from the test assembly's folder up.</summary>
        static string DllPath()
        {
            DirectoryInfo output = new DirectoryInfo(AppContext.BaseDirectory.TrimEnd(Path.DirectorySeparatorChar));
            string configuration = output.Parent.Name;
            DirectoryInfo root = output;
            while (root != null && !File.Exists(Path.Combine(root.FullName, "CtdProbe.sln"))) root = root.Parent;
            Assert.NotNull(root);
            string dll = Path.Combine(root.FullName, "stubs", "ProbeStandIn", "bin", configuration, "net10.0", "ProbeStandIn.dll");
            Assert.True(File.Exists(dll), dll + " not built");
            return dll;
        }

        public void Dispose()
        {
            if (!process.HasExited) process.Kill();
            process.WaitForExit(5000);
            process.Dispose();
        }
    }

    /// <summary>Answers FR and TA with an error and sends dataset 5 of cast 2 with a bad checksum once.</summary>
    public sealed class FaultyStandIn : StandIn
    {
        public FaultyStandIn() : base("--fail", "FR", "--fail", "TA", "--badsum", "2:5")
        {
        }
    }
    #endregion // Stand-in process

    #region Recording notifier
    /// <summary>Records what DataService reports; tests wait on the records.</summary>
    sealed class Recorder : IDataServiceNotify
    {
        public sealed class Note
        {
            public string Kind;
            public DataSourceBase Source;
            public object Data;
            public ERROR Error;
            public bool Taken;
        }

        public const string Connected = "connect", Disconnected = "disconnect", Changed = "change";
        readonly List<Note> notes = new List<Note>();

        /// <summary>The real source, as given with the connect notification.</summary>
        public DataSourceBase Source { get; private set; }

        /// <summary>All unsolicited terminal text so far.</summary>
        public string Text
        {
            get { lock (notes) return string.Concat(notes.Where(n => n.Kind == Changed && n.Source == Source).Select(n => n.Data as string)); }
        }

        /// <summary>Progress ticks: the real source with "".</summary>
        public int Progress
        {
            get { lock (notes) return notes.Count(n => n.Kind == Changed && n.Source == Source && (n.Data as string) == string.Empty); }
        }

        /// <summary>The first record not yet taken that matches; fails after the timeout.</summary>
        public Note Take(Func<Note, bool> match, string what, int timeoutMs = 15000)
        {
            DateTime end = DateTime.UtcNow.AddMilliseconds(timeoutMs);
            lock (notes)
            {
                while (true)
                {
                    Note note = notes.FirstOrDefault(n => !n.Taken && match(n));
                    if (note != null)
                    {
                        note.Taken = true;
                        return note;
                    }
                    TimeSpan left = end - DateTime.UtcNow;
                    if (left <= TimeSpan.Zero) Assert.Fail("timed out waiting for " + what);
                    Monitor.Wait(notes, left);
                }
            }
        }

        /// <summary>A command's completion: a throw-away source holding the command and its result.</summary>
        public Note Completion(eAPPLICATIONCOMMAND command)
        {
            return Take(n => n.Kind == Changed && n.Source != Source && n.Source.DataSourceCommand != null
                && n.Source.DataSourceCommand.Command == command, "the completion of " + command);
        }

        void Add(string kind, DataSourceBase source, object data, ERROR error)
        {
            lock (notes)
            {
                notes.Add(new Note { Kind = kind, Source = source, Data = data, Error = error });
                Monitor.PulseAll(notes);
            }
        }

        public void OnSubscribe(ERROR error)
        {
        }

        public void OnUnsubscribe()
        {
        }

        public void OnConnectDataSource(DataSourceBase dataSource, ERROR error)
        {
            Source = dataSource;
            Add(Connected, dataSource, null, error);
        }

        public void OnDisconnectDataSource(DataSourceBase dataSource)
        {
            Add(Disconnected, dataSource, null, ERROR.NO_ERROR);
        }

        public void OnChangeOfSourceData(DataSourceBase dataSource, object sourceData, ERROR error)
        {
            Add(Changed, dataSource, sourceData, error);
        }

        public void OnSendCommand(CommandObject command, ERROR error)
        {
        }
    }
    #endregion // Recording notifier

    #region Test base
    /// <summary>
    /// One DataService per test, short retry settings, a temporary folder for cast files; the
    /// source is always disconnected at the end (its worker is a foreground thread).
    /// </summary>
    public abstract class EngineTestBase : IDisposable
    {
        internal readonly DataService Service = new DataService();
        internal readonly Recorder Notes = new Recorder();
        protected readonly string Folder = Directory.CreateTempSubdirectory("engine-tests-").FullName;

        protected EngineTestBase()
        {
            // ConfigurationData's constructor builds WPF brushes: only AdvancedSettings is given.
            ConfigurationData configuration = (ConfigurationData)RuntimeHelpers.GetUninitializedObject(typeof(ConfigurationData));
            configuration.AdvancedSettings = new AdvancedSetttingsData(1000, 3, 200, 50, 100, 60, 30, 2);
            MainViewModel.configuration = configuration;
            Directory.CreateDirectory(Target);
        }

        /// <summary>The TargetFolder of cast files (exists, for Windows).</summary>
        protected string Target
        {
            get { return Path.Combine(Folder, "casts"); }
        }

        /// <summary>A cast file's path, joined as the code joins it (on Linux "casts\CASTn.txt" in Folder).</summary>
        protected string CastFile(string castIndex, string extension = ".txt")
        {
            return Target + "\\" + "CAST" + castIndex + extension;
        }

        internal ERROR Connect(DataSourceBase source)
        {
            Service.Subscribe(Notes);
            Service.ConnectDataSource(source);
            return Notes.Take(n => n.Kind == Recorder.Connected, "the connect notification").Error;
        }

        internal ERROR ConnectTcp(int port)
        {
            return Connect(new SocketPortObject(new SocketPortSetupData("127.0.0.1", port.ToString(CultureInfo.InvariantCulture))));
        }

        internal static CommandObject Cmd(eAPPLICATIONCOMMAND command, object parameter = null)
        {
            return new CommandObject(command, parameter);
        }

        /// <summary>
        /// NOVERBOSE, the commands, VERBOSE; every completion NO_ERROR. Returns the completions'
        /// commands (Command and CommandResults) of the given commands.
        /// </summary>
        internal CommandObject[] Exchange(params CommandObject[] commands)
        {
            List<CommandObject> sequence = new List<CommandObject> { Cmd(eAPPLICATIONCOMMAND.NOVERBOSE) };
            sequence.AddRange(commands);
            sequence.Add(Cmd(eAPPLICATIONCOMMAND.VERBOSE));
            eAPPLICATIONCOMMAND[] codes = sequence.Select(c => c.Command).ToArray(); // the worker resets them
            foreach (CommandObject command in sequence) Service.SendCommand(command);
            CommandObject[] done = codes.Select(code =>
            {
                Recorder.Note note = Notes.Completion(code);
                Assert.True(note.Error == ERROR.NO_ERROR, code + ": " + note.Error + " after " + note.Data);
                return note.Source.DataSourceCommand;
            }).ToArray();
            return done.Skip(1).Take(commands.Length).ToArray();
        }

        /// <summary>VERBOSE alone, for a sequence whose queue the engine cleared.</summary>
        internal void Verbose()
        {
            Service.SendCommand(Cmd(eAPPLICATIONCOMMAND.VERBOSE));
            Assert.Equal(ERROR.NO_ERROR, Notes.Completion(eAPPLICATIONCOMMAND.VERBOSE).Error);
        }

        public void Dispose()
        {
            Service.DisconnectDataSource();
            try
            {
                Directory.Delete(Folder, true);
            }
            catch (IOException)
            {
            }
        }
    }
    #endregion // Test base
}
