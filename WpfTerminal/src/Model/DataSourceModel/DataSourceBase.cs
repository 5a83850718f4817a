/*
 * Connects the app to a probe over a port and runs its commands one at a time. Callers queue
 * commands through ManageCommand. A background worker started by EnableDataSource takes each one
 * off the queue, sends it through BuildCommand and the overridable Write, and reads the reply with
 * the overridable ReadLine and ReadExisting. CheckDeviceResult decodes the reply into a result
 * object, and the text and outcome go to the notifier stored by Connect. The same worker passes on
 * unsolicited output and reopens a SerialPort after silence or loss. Cast downloads stream
 * checksummed lines and buffer them in memory before appending them to files or chart series.
 * Connect must come first, because the notifier gates ManageCommand and receives every worker
 * report.
 */
using LiveCharts.Defaults;
using NLog;
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Text;
using System.Text.RegularExpressions;
using System.Threading;
using WpfTerminal.Helpers;
using WpfTerminal.Properties;
using WpfTerminal.ViewModel;
using WpfTerminal.Constants;
using SP = System.IO.Ports;

namespace WpfTerminal.Model.DataSourceModel
{
    /// <summary>
    /// The transport hooks here do nothing: Open returns false, ReadLine and ReadExisting return
    /// empty strings, and Write and Close are empty. A subclass must override them before any bytes
    /// can move.
    /// </summary>
    public class DataSourceBase : IDataSourceService
    {
        /// <summary>
        /// Holds the single worker started by StartWorkingThread. CloseAllWorkerThreads joins it
        /// and then sets it back to null.
        /// </summary>
        private Thread _workingThread;
        private string _uploadTargetFolder;
        private string _uploadCastName;
        /// <summary>
        /// Holds the cast index from the most recent sensor-status parameter. It becomes the
        /// argument text of the SS command sent for PROBESENSORSTATUS.
        /// </summary>
        private string _uploadCastIndex;

        /// <summary>
        /// Connect sets this and Disconnect clears it. While it is non-null, ManageCommand accepts
        /// commands. The worker reports unsolicited output, every command result and every accepted
        /// download line through it.
        /// </summary>
        protected IDataSourceServiceNotify _dataSourceNotify;

        /// <summary>
        /// EnableDataSource, SendDeviceCommand and GetDeviceResult read this flag before touching
        /// the port. This class never assigns it, so it stays false unless a derived class sets it
        /// through the protected setter.
        /// </summary>
        protected bool IsOpen { get; set; }

        /// <summary>
        /// The logger is named after the runtime type, so a derived class logs under its own full
        /// name rather than this base name.
        /// </summary>
        protected NLog.Logger Log { get; private set; }
        /// <summary>
        /// Callers and the worker both use this queue. ManageCommand, ClearCommandsQueue, the
        /// worker's dequeue and the clear after a failure all take _thisLock. The download loops in
        /// GetDeviceResult peek at the queue and clear it directly.
        /// </summary>
        protected Queue<CommandObject> CommandQueue
        {
            get
            {
                return _commandQueue;
            }
            set
            {
                _commandQueue = value;
            }
        }

        private object _dataSourcePort;
        /// <summary>
        /// The port is typed as object so that any transport can sit here. Reconnection in the
        /// worker runs only when it is a System.IO.Ports.SerialPort. The baud-rate changes cast it
        /// to SerialPort without checking.
        /// </summary>
        public object DataSourcePort
        {
            get { return _dataSourcePort; }
            set { _dataSourcePort = value; }
        }
        /// <summary>
        /// An empty culture name gives the invariant culture.
        /// </summary>
        protected CultureInfo InvC = new CultureInfo("");
        /// <summary>
        /// This lock guards CommandQueue, CmdInQueque and StatusCmd between the public callers and
        /// the worker thread.
        /// </summary>
        protected object _thisLock = new object();
        /// <summary>
        /// Holds the command the worker dequeued last. GetDeviceResult and the sensor decoders read
        /// its Parameters, so the worker assigns it before executing the command. After the result
        /// is reported, the same object is Reset.
        /// </summary>
        private CommandObject _dataSourceCommand;
        public CommandObject DataSourceCommand
        {
            get { return _dataSourceCommand; }
            set { _dataSourceCommand = value; }
        }

        private Queue<CommandObject> _commandQueue = new Queue<CommandObject>();
        /// <summary>
        /// Holds the text code of the command now running, set when ExecuteCommand starts. For
        /// example, it is "SN" for PROBESERIALNUMBER and "CD" for any cast download.
        /// </summary>
        public string CmdSending = "";
        /// <summary>
        /// ClearCommandsQueue sets this flag. ExecuteCommand reads it to stop retrying, then clears
        /// it after its loop.
        /// </summary>
        public bool StopFromUser;
        /// <summary>
        /// The zero-based attempt number of the current command, copied before each try. A value of
        /// 2 means the third attempt is running.
        /// </summary>
        public int NumberRetry;
        /// <summary>
        /// The pending-command count. ManageCommand raises it, each success lowers it, and a
        /// failure resets it to zero. The worker also zeroes it on every pass that finds the queue
        /// empty.
        /// </summary>
        public int CmdInQueque;
        /// <summary>
        /// A status text for the interface. It shows the sending message after any enqueue and the
        /// success message once the pending count falls to zero or below.
        /// </summary>
        public string StatusCmd;
        private bool _killThread;
        /// <summary>
        /// The worker polls this at the top of each pass. CloseAllWorkerThreads sets it and
        /// StartWorkingThread clears it.
        /// </summary>
        public bool KillThread
        {
            get { return _killThread; }
            set { _killThread = value; }
        }
        /// <summary>
        /// While true, a failed command does not empty the rest of the queue. EnableDataSource
        /// switches it off each time it starts the worker.
        /// </summary>
        private bool WorkingInTelemetryTest = false;
        /// <summary>
        /// Like the telemetry flag, this keeps the queue intact after a failed command.
        /// EnableHSDownalodMode sets it.
        /// </summary>
        private bool HSDownalodMode = false;
        /// <summary>
        /// Applied to the SerialPort when the reply to a HIGHSPEED command decodes as an
        /// acknowledge.
        /// </summary>
        private int HSBaudRate;
        /// <summary>
        /// Restored on the SerialPort when VERIFYBAUDRATE gets three empty reads in a row.
        /// </summary>
        private int DFBaudRate;

        public DataSourceBase()
        {
            Log = LogManager.GetLogger(GetType().FullName);
        }

        /// <summary>
        /// Allow to work with Telemetry Test
        /// </summary>
        public void EnableTelemetryTest(bool value)
        {
            // Has the same effect as assigning value directly. The flag only changes how the
            // worker reacts to a failed command, and EnableDataSource resets it to false.
            if (value == true)
            {
                WorkingInTelemetryTest = true;
            }
            else
            {
                WorkingInTelemetryTest = false;
            }
        }

        /// <summary>
        /// Set Browser on High Speed
        /// </summary>
        public void EnableHSDownalodMode(bool enable, int hSBaudRate, int dFBaudRate)
        {
            // Only stores the values. The port speed changes later, when a HIGHSPEED acknowledge
            // arrives or when VERIFYBAUDRATE times out.
            HSDownalodMode = enable;
            HSBaudRate = hSBaudRate;
            DFBaudRate = dFBaudRate;
        }

        public void Connect(IDataSourceServiceNotify notifyObject)
        {
            // A null notifier is ignored: nothing opens and no OnConnect is raised.
            if (notifyObject != null)
            {
                _dataSourceNotify = notifyObject;

                // The notifier must be stored first, because a successful EnableDataSource starts
                // the worker at once and the worker reports to it.
                bool ret = EnableDataSource();

                // The notifier is told the outcome either way. It also stays stored when opening
                // fails.
                notifyObject.OnConnect(this, ret ? ERROR.NO_ERROR : ERROR.OPEN_CONNEXION_FAILED);
            }
        }

        public void Disconnect()
        {
            // Without an earlier Connect this does nothing, and the worker and port are left as
            // they are.
            if (_dataSourceNotify != null)
            {
                // DisableDataSource returns true on every path, so the notifier receives NO_ERROR
                // here.
                bool ret = DisableDataSource();

                _dataSourceNotify.OnDisconnect(this, ret ? ERROR.NO_ERROR : ERROR.CLOSE_CONNEXION_FAILED);
                // The notifier is cleared after the callback, so ManageCommand ignores commands
                // from this point on.
                _dataSourceNotify = null;
            }
        }

        /// <summary>
        /// Enqueues under the lock shared with the worker's dequeue. Commands are ignored unless
        /// Connect has set a notifier.
        /// </summary>
        public void ManageCommand(CommandObject command)
        {
            if (_dataSourceNotify != null)
            {
                lock (_thisLock)
                {
                    CommandQueue.Enqueue(command);
                    // The count and status change in the same locked block as the enqueue. The
                    // worker lowers the count under this lock when each command succeeds.
                    CmdInQueque++;
                    StatusCmd = Resources.INFO_SENDINGCOMMAND;
                }
                // Raised outside the lock, right after queuing. It confirms only that the command
                // was queued. The worker reports the device result later through
                // OnChangeOfSourceData.
                _dataSourceNotify.OnManageCommand(command, ERROR.NO_ERROR);
            }
        }

        protected virtual void Close()
        {
        }

        /// <summary>
        /// Returning false here means that EnableDataSource on this base type alone never starts
        /// the worker.
        /// </summary>
        protected virtual bool Open()
        {
            return false;
        }

        /// <summary>
        /// Opens the port only if it is not already open. When it is already open, nothing starts
        /// and false is returned. Starting the worker also switches off telemetry-test mode.
        /// </summary>
        public virtual bool EnableDataSource()
        {
            bool retValue = false;

            try
            {
                if (IsOpen == false)
                {
                    // When IsOpen is already true, retValue stays false and no second worker
                    // thread is started.
                    retValue = Open();
                }

                if (retValue == true)
                {
                    WorkingInTelemetryTest = false;
                    StartWorkingThread();
                }
            }
            catch (Exception ex)
            {
                // Handles an exception from Open or StartWorkingThread. The port is closed only if
                // IsOpen reports it open, the exception is not rethrown, and the return value is
                // whatever Open had produced.
                if (IsOpen)
                {
                    Close();
                }
            }

            return retValue;
        }

        /// <summary>
        /// Background loop. It passes unsolicited probe output on to the notifier, reopens the port
        /// after a silence or a disconnect, and runs one queued command per pass, with a 20 ms
        /// pause between passes. Every exception is swallowed, so the loop runs until KillThread is
        /// set.
        /// </summary>
        protected void DataSourceWorkingThread()
        {
            // The silence timer first counts from the moment the worker begins, not from the last
            // reply before a restart.
            DateTime lastAnswerProbe = DateTime.Now;
            while (KillThread == false)
            {
                try
                {
                    // Check if still USB connected
                    if (!(DataSourcePort is SP.SerialPort) || ((SP.SerialPort)DataSourcePort).IsOpen)
                    {
                        // Read existing data
                        string answerProbe = ReadExisting();
                        // An empty string from ReadExisting counts as silence. Any text restarts
                        // the timer.
                        if (!string.IsNullOrEmpty(answerProbe))
                        {
                            // Unsolicited text is forwarded with this instance as the source and
                            // NO_ERROR, separately from command results.
                            lastAnswerProbe = DateTime.Now;
                            _dataSourceNotify.OnChangeOfSourceData(this, answerProbe, ERROR.NO_ERROR);
                        }
                        else
                        {
                            // A silence longer than TimeoutComPortReConnect seconds forces a close
                            // and reopen, but only while the port name is still listed by the
                            // system. Otherwise the loop waits DelayRetryComPortReconnect and
                            // tries again.
                            if (DataSourcePort is SP.SerialPort && (DateTime.Now - lastAnswerProbe).TotalSeconds > MainViewModel.configuration.AdvancedSettings.TimeoutComPortReConnect)
                            {
                                // Try to reconnect Probe
                                if (SP.SerialPort.GetPortNames().Contains(((SP.SerialPort)DataSourcePort).PortName))
                                {
                                    // Cycles the port with Close then Open. On success the silence
                                    // timer restarts, so the next forced reopen again waits a full
                                    // TimeoutComPortReConnect.
                                    try
                                    {
                                        ((SP.SerialPort)DataSourcePort).Close();
                                        ((SP.SerialPort)DataSourcePort).Open();
                                        lastAnswerProbe = DateTime.Now;
                                    }
                                    catch (Exception ex)
                                    {
                                        // The continue skips command processing and the 20 ms
                                        // sleep for this pass, so queued commands wait while the
                                        // port cannot be reopened.
                                        Thread.Sleep(MainViewModel.configuration.AdvancedSettings.DelayRetryComPortReconnect);
                                        continue;
                                    }
                                }
                                else
                                {
                                    Thread.Sleep(MainViewModel.configuration.AdvancedSettings.DelayRetryComPortReconnect);
                                    continue;
                                }
                            }
                        }
                    }
                    else if (KillThread == false)
                    {
                        // Reached when the SerialPort reports itself closed. Unlike the silence
                        // case, no timeout applies: the port is reopened at once if its name is
                        // still listed.
                        if (SP.SerialPort.GetPortNames().Contains(((SP.SerialPort)DataSourcePort).PortName))
                        {
                            try
                            {
                                ((SP.SerialPort)DataSourcePort).Close();
                                ((SP.SerialPort)DataSourcePort).Open();
                                lastAnswerProbe = DateTime.Now;
                            }
                            catch (Exception ex)
                            {
                                Thread.Sleep(MainViewModel.configuration.AdvancedSettings.DelayRetryComPortReconnect);
                                continue;
                            }
                        }
                        else
                        {
                            // The port name has gone from the system list, so the loop keeps
                            // waiting and checking until it reappears or KillThread is set.
                            Thread.Sleep(MainViewModel.configuration.AdvancedSettings.DelayRetryComPortReconnect);
                            continue;
                        }
                    }

                    // Send commands waiting in queue
                    if (CommandQueue.Count > 0)
                    {
                        // The Count check above reads the queue outside the lock. The dequeue and
                        // the assignment of DataSourceCommand happen together inside it.
                        CommandObject cmdFromQueue;
                        lock (_thisLock)
                        {
                            // DataSourceCommand must be set before executing, because
                            // GetDeviceResult and the sensor decoders read its Parameters rather
                            // than the para argument.
                            cmdFromQueue = CommandQueue.Dequeue();
                            DataSourceCommand = cmdFromQueue;
                        }

                        string deviceAnswer = String.Empty;
                        object commandResults = null;

                        // The time is taken when the command is sent, not when it is queued. A
                        // true bool parameter selects UTC; anything else selects local time.
                        if (cmdFromQueue.Command == eAPPLICATIONCOMMAND.PROBESETTIME)
                        {
                            // A new CommandObject is built, so DataSourceCommand keeps the queued
                            // object with its bool parameter. Only the copy that is sent carries
                            // the time text in dd-MM-yyyy HH:mm:ss form.
                            if (cmdFromQueue.Parameters is bool && (bool)cmdFromQueue.Parameters)
                            {
                                cmdFromQueue = new CommandObject(eAPPLICATIONCOMMAND.PROBESETTIME, DateTime.UtcNow.ToString("dd-MM-yyyy HH:mm:ss", System.Globalization.CultureInfo.InvariantCulture));
                            }
                            else
                            {
                                cmdFromQueue = new CommandObject(eAPPLICATIONCOMMAND.PROBESETTIME, DateTime.Now.ToString("dd-MM-yyyy HH:mm:ss", System.Globalization.CultureInfo.InvariantCulture));
                            }

                        }
                        // Check command
                        ERROR cmdResult = ERROR.COMMAND_ERROR;
                        // ExecuteCommand has already made its retries, so false here means no
                        // attempt was accepted, or the user stopped the command.
                        if (ExecuteCommand(cmdFromQueue.Command, cmdFromQueue.Parameters, out deviceAnswer, out commandResults) == false)
                        {
                            // Clear All command
                            //this problem was occuring during telemetry test, causing the first device parameter not be set in advance. This prevents the clearing of the queue and looks ok for other devices
                            if (WorkingInTelemetryTest == false && HSDownalodMode == false)
                            {
                                // Under the lock, so a command enqueued meanwhile neither breaks
                                // the enumeration nor survives the clear.
                                lock (_thisLock)
                                {
                                    // If a VERBOSE command is among those being discarded, one VT
                                    // command is written straight away, so that command's text
                                    // still reaches the probe. Its reply is not read here and is
                                    // left for a later ReadExisting.
                                    foreach (CommandObject command in CommandQueue)
                                    {
                                        if (command.Command == eAPPLICATIONCOMMAND.VERBOSE)
                                        {
                                            SendDeviceCommand(eAPPLICATIONCOMMAND.VERBOSE, null);
                                            break;
                                        }
                                    }
                                    // Every queued command is dropped, including ones queued after
                                    // the failing one.
                                    CommandQueue.Clear();
                                    CmdInQueque = 0;
                                }
                            }

                        }
                        else
                        {
                            cmdResult = ERROR.NO_ERROR;
                            // The decoded results go onto the executed copy. For PROBESETTIME that
                            // copy is the rebuilt object, not DataSourceCommand.
                            cmdFromQueue.CommandResults = commandResults;
                            // CmdInQueque counts only successes down; the failure path resets it
                            // to zero. Both take the lock ManageCommand counts up under.
                            lock (_thisLock)
                            {
                                CmdInQueque--;
                                if (CmdInQueque <= 0)
                                {
                                    StatusCmd = Resources.INFO_SUCCESSSENDCOMMAND;
                                }
                            }
                        }

                        // Notify command result
                        DataSourceBase ds = new DataSourceBase();
                        ds.DataSourceCommand = new CommandObject(cmdFromQueue.Command, cmdFromQueue.Parameters);
                        ds.DataSourceCommand.CommandResults = commandResults;

                        // deviceAnswer holds any unsolicited text found before each send, followed
                        // by the raw reply of every attempt. A command that needed three attempts
                        // reports the text of all three.
                        _dataSourceNotify.OnChangeOfSourceData(ds, deviceAnswer, cmdResult);
                        // Reset acts on the dequeued object, which stays in DataSourceCommand
                        // until the next dequeue replaces it.
                        DataSourceCommand.Reset();
                    }
                    else
                    {
                        // Zeroing the count on every empty pass also clears counts left over from
                        // commands removed by ClearCommandsQueue or by the download loops.
                        CmdInQueque = 0;
                    }

                    // With an empty queue and no input, this limits the loop to about 50 passes
                    // per second.
                    Thread.Sleep(20);
                }
                catch (Exception ex)
                {
                }
            }
        }

        /// <summary>
        /// Returns true only when the port object exists, IsOpen is true and BuildCommand produced
        /// at least one byte. Exceptions are swallowed and reported as false. For example,
        /// PROBESERIALNUMBER with no parameter writes the three bytes of "SN\n".
        /// </summary>
        protected bool SendDeviceCommand(eAPPLICATIONCOMMAND cmd, object para)
        {
            bool ret = false;
            try
            {
                if (DataSourcePort != null && IsOpen == true)
                {
                    // Build command
                    List<byte> commandBytes = BuildCommand(cmd, para);

                    // A command with no code in GetProbeCommandAsString produces no bytes, so
                    // nothing is written and the send counts as failed.
                    if (commandBytes.Count > 0)
                    {
                        // Send command
                        Write(commandBytes.ToArray(), 0, commandBytes.Count);

                        ret = true;
                    }
                }
            }
            catch (Exception ex)
            {
            }

            return ret;
        }

        /// <summary>
        /// Reads the reply to cmd in one of three ways. It waits for "ER 000" within read limits,
        /// reads a fixed number of lines, or streams a cast download until it completes or gives
        /// up. The return value means only that the read succeeded. CheckDeviceResult then decides
        /// whether the text decodes.
        /// </summary>
        protected bool GetDeviceResult(eAPPLICATIONCOMMAND cmd, out string commandResult)
        {
            commandResult = string.Empty;
            bool ret = false;
            // cnt counts every read across the loop, empty or not, and caps the waits for "ER 000"
            // at 20 lines.
            int cnt = 0;

            try
            {
                switch (cmd)
                {
                    // A key press expects no reply, so nothing is read here. Whatever the probe
                    // sends back later reaches the worker's ReadExisting as unsolicited output.
                    case eAPPLICATIONCOMMAND.PRESSEDKEY:
                        ret = true;
                        break;

                    case eAPPLICATIONCOMMAND.NOVERBOSE:
                    case eAPPLICATIONCOMMAND.VERBOSE:
                    case eAPPLICATIONCOMMAND.PROBESETTIME:
                    case eAPPLICATIONCOMMAND.STOPCAST:
                    case eAPPLICATIONCOMMAND.TIMEDACQUISITION:
                    case eAPPLICATIONCOMMAND.ROSETTECOMMAND:
                    case eAPPLICATIONCOMMAND.LINEARPROFILES:
                    case eAPPLICATIONCOMMAND.CONTINUOUSACQ:
                    case eAPPLICATIONCOMMAND.CONDITIONALACQ:
                    case eAPPLICATIONCOMMAND.BURSTSAMPLING:
                    case eAPPLICATIONCOMMAND.PROFILERSETSVP:
                        // With the port closed, ret stays false and ExecuteCommand counts a failed
                        // attempt.
                        if (IsOpen == true)
                        {
                            int count = 0;
                            // Reads lines until "ER 000" appears in the collected answer. The loop
                            // stops after three empty reads in a row or after 20 reads in total.
                            // Any non-empty line resets the empty-read count.
                            while (count < 3)
                            {
                                string ans = ReadLine();
                                if (string.IsNullOrEmpty(ans))
                                {
                                    count++;
                                }
                                else
                                {
                                    count = 0;
                                }
                                // Empty reads still add a "\n", so three timeouts leave "\n\n\n"
                                // in commandResult.
                                commandResult += ans + "\n";

                                ret = commandResult.IndexOf("ER 000") != -1;
                                if (ret == true)
                                {
                                    break;
                                }
                                if (++cnt >= 20)
                                {
                                    break;
                                }
                            }
                        }
                        break;
                    // Works like the wait above, except that the timeout path also changes the
                    // port speed. Hitting the 20-read cap leaves the speed as it was.
                    case eAPPLICATIONCOMMAND.VERIFYBAUDRATE:
                        if (IsOpen == true)
                        {
                            int count = 0;
                            while (true)
                            {
                                // Three empty reads in a row are taken to mean the probe did not
                                // answer at the current speed. The port falls back to DFBaudRate
                                // before giving up.
                                if (count >= 3)
                                {
                                    ((SP.SerialPort)DataSourcePort).BaudRate = DFBaudRate;//sets back to df baudrate
                                    // The speed is restored on the three-empty-reads path. ret
                                    // then stays false because no "ER 000" was collected.
                                    break;
                                }
                                string ans = ReadLine();
                                if (string.IsNullOrEmpty(ans))
                                {
                                    count++;
                                }
                                else
                                {
                                    count = 0;
                                }
                                commandResult += ans + "\n";

                                ret = commandResult.IndexOf("ER 000") != -1;
                                if (ret == true)
                                {
                                    break;
                                }
                                if (++cnt >= 20)
                                {
                                    break;
                                }
                            }
                        }
                        break;

                    case eAPPLICATIONCOMMAND.PROBESENSORSTATUS:
                        // This branch needs the running command's sensor-status parameter, taken
                        // from DataSourceCommand rather than from a method argument.
                        if (IsOpen == true && DataSourceCommand != null && DataSourceCommand.Parameters is DeviceSensorStatusCommandParameter)
                        {
                            int cntSensorsLines = 0;
                            int pos = 0;
                            string sensor = string.Empty;
                            // Each SS line is read and reported one at a time. Only a line
                            // starting with "SS" replaces the profiler's sensor list, so the last
                            // such line wins.
                            while (cntSensorsLines < GetCommandResultLinesCount(cmd))
                            {
                                DeviceSensorStatusCommandParameter para = DataSourceCommand.Parameters as DeviceSensorStatusCommandParameter;

                                // commandResult is overwritten on every line, so after the loop it
                                // holds only the last line read. That single line is what
                                // CheckDeviceResult later decodes.
                                commandResult = ReadLine() + "\n";
                                // Store Sensor
                                if (commandResult.IndexOf("SS") == 0)
                                {
                                    // Store the sensor list in the SVP profiler
                                    if (para.SVPProfilerViewModel != null)
                                    {
                                        // IndexOf(" ") + 1 is never negative. With no space, the
                                        // whole line is taken, and LastIndexOf(' ') then returns
                                        // -1, which throws.
                                        pos = commandResult.IndexOf(" ") + 1;
                                        if (pos >= 0)
                                        {
                                            sensor = commandResult.Substring(pos);
                                            sensor = sensor.Substring(0, sensor.LastIndexOf(' '));
                                        }
                                        List<string> probeSensors = new List<string>(sensor.Split(' '));
                                        para.SVPProfilerViewModel.ProbeSensors = probeSensors;
                                    }
                                }
                                // Each line read raises a progress callback with empty text,
                                // whether or not it was an SS line.
                                _dataSourceNotify.OnChangeOfSourceData(this, string.Empty, ERROR.NO_ERROR);
                                cntSensorsLines++;
                            }
                        }
                        else if (IsOpen == true)
                        {
                            // Without a sensor-status parameter, the expected number of lines is
                            // read and joined, each ending in "\n", for decoding later.
                            int nbSensorsLine = 0;
                            while (nbSensorsLine < GetCommandResultLinesCount(cmd))
                            {
                                commandResult += ReadLine() + "\n";
                                nbSensorsLine++;
                            }
                        }
                        // ret is true here even when the port is closed and nothing was read.
                        // Success then rests entirely on CheckDeviceResult.
                        ret = true;
                        break;

                    // Streams one cast. Each "CD" line is checked against its checksum, cut down
                    // to its data and buffered. Nothing reaches disk until CastDatasetCount lines
                    // have arrived or an "ER 012" line is seen.
                    case eAPPLICATIONCOMMAND.CASTDATASET:
                        if (IsOpen == true && DataSourceCommand != null && DataSourceCommand.Parameters is DeviceCastDatasetCommandParameter)
                        {
                            DeviceCastDatasetCommandParameter para = DataSourceCommand.Parameters as DeviceCastDatasetCommandParameter;
                            // Progress restarts at zero on each run. The same counter also sets
                            // where a resend resumes.
                            para.CastDatasetReceived = 0;

                            bool allCastDatasetReceived = false;
                            // Counts failed attempts since the last good dataset. Each accepted
                            // line resets it to zero.
                            int cntRetry = 0;
                            bool stopRetrieveCastDataset = false;

                            // The file content is buffered in memory, so a download that gives up
                            // or throws writes nothing to disk.
                            using (MemoryStream ms = new MemoryStream())
                            {
                                using (StreamWriter writer = new StreamWriter(ms))
                                {
                                    do
                                    {
                                        try
                                        {
                                            // A STOPCAST placed at the head of the queue is the
                                            // only way to interrupt a download in progress. The
                                            // queue is cleared, the probe is stopped and the
                                            // result is marked "ER 012".
                                            if (CommandQueue.Count > 0 && CommandQueue.Peek().Command == eAPPLICATIONCOMMAND.STOPCAST)
                                            {
                                                CommandQueue.Clear();
                                                SendDeviceCommand(eAPPLICATIONCOMMAND.STOPCAST, null);
                                                WaitProbeStop();
                                                stopRetrieveCastDataset = ret = true;
                                                commandResult = "ER 012"; // Command stopped by user
                                            }
                                            else
                                            {
                                                // A ReadLine timeout yields "\n". It is neither a
                                                // "CD" line nor an end marker, so it falls to the
                                                // final else branch and counts as a retry.
                                                commandResult = ReadLine() + "\n";

                                                string dataLine = string.Empty;
                                                // check if we received a cast data set
                                                if (commandResult.IndexOf("CD") == 0)
                                                {
                                                    // The checksum is the last space-separated token.
                                                    // The substring keeps its leading space and the
                                                    // trailing "\n", which Byte.TryParse accepts as
                                                    // surrounding whitespace. A line with no space makes
                                                    // LastIndexOf return -1, so Substring throws and the
                                                    // retrieval loop ends through the catch.
                                                    string checksum = commandResult.Substring(commandResult.LastIndexOf(" "));
                                                    byte checksumRead = 0;
                                                    byte checksumComputed = 0;
                                                    if (Byte.TryParse(checksum, out checksumRead))
                                                    {
                                                        // For example, a line ending in " 045\n" parses to
                                                        // checksumRead 45, which is compared with the XOR of
                                                        // every character before that final space.
                                                        checksumComputed = ComputeCastDatasetChecksum(commandResult);
                                                        if (checksumRead == checksumComputed)
                                                        {
                                                            // The data starts two characters before the first
                                                            // '-', which is taken to be the day in a
                                                            // "dd-MM-yyyy" date. If there is no '-', pos is -3
                                                            // and dataLine stays empty.
                                                            int pos = commandResult.IndexOf("-") - 2;
                                                            if (pos >= 0)
                                                            {
                                                                dataLine = commandResult.Substring(pos);
                                                                // The last token, the checksum, is cut off, so
                                                                // dataLine runs from the date to the final data
                                                                // value.
                                                                dataLine = dataLine.Substring(0, dataLine.LastIndexOf(" "));
                                                            }

                                                            if (para.CsvType == true)
                                                            {
                                                                // The CSV row merges the date and time fields into
                                                                // one "yyyy-MM-dd HH:mm:ss.ff" column, so it has one
                                                                // field fewer than the raw line. Example:
                                                                // "01-02-2020 10:00:00.50 3.2 7.1" becomes
                                                                // "2020-02-01 10:00:00.50,3.2,7.1".
                                                                string[] castDataSetFields = Regex.Split(dataLine.Trim(), @"\s+");
                                                                // transform date and time into one column wit date time format
                                                                string date = castDataSetFields[0];
                                                                string time = castDataSetFields[1];
                                                                DateTime dt = DateTime.ParseExact(date + " " + time, "dd-MM-yyyy HH:mm:ss.ff", CultureInfo.InvariantCulture);
                                                                // csvFormated is one slot shorter than the fields.
                                                                // Index 0 takes the merged timestamp, and fields 2
                                                                // onward shift down by one.
                                                                string[] csvFormated = new string[castDataSetFields.Length - 1];
                                                                csvFormated[0] = dt.ToString("yyyy-MM-dd HH:mm:ss.ff");
                                                                for (int i = 2; i < castDataSetFields.Length; i++)
                                                                {
                                                                    csvFormated[i - 1] = castDataSetFields[i];
                                                                }
                                                                writer.WriteLine(String.Join(",", csvFormated));
                                                            }
                                                            else
                                                            {
                                                                writer.WriteLine(dataLine);
                                                            }

                                                            // Completion is tested with equality, so a
                                                            // CastDatasetCount of zero is never reached here.
                                                            // The loop then ends only on an "ER 012" line, a
                                                            // stop or a give-up.
                                                            para.CastDatasetReceived++;
                                                            if (para.CastDatasetCount == para.CastDatasetReceived)
                                                            {
                                                                allCastDatasetReceived = true;
                                                            }
                                                            // One progress callback with empty text is raised
                                                            // per accepted dataset.
                                                            _dataSourceNotify.OnChangeOfSourceData(this, string.Empty, ERROR.NO_ERROR);
                                                            cntRetry = 0;
                                                            // The continue jumps to the while test, which is
                                                            // still false, so the next line is read.
                                                            continue;
                                                        }
                                                    }
                                                    // Reached when a "CD" line fails its checksum or
                                                    // cannot be parsed. The download gives up with "ER
                                                    // 011" when the retries since the last good dataset
                                                    // reach the configured limit. Otherwise the probe is
                                                    // stopped and the download is requested again from
                                                    // the next dataset.
                                                    if (cntRetry >= MainViewModel.configuration.AdvancedSettings.RepeatCommandRetry)
                                                    {
                                                        stopRetrieveCastDataset = true;
                                                        // "ER 011" replaces the last line read. ret stays
                                                        // false on this path, so ExecuteCommand treats the
                                                        // attempt as failed and may send the download
                                                        // command again.
                                                        commandResult = "ER 011";
                                                        // Queued commands are dropped, so nothing queued
                                                        // runs after the stopped download.
                                                        CommandQueue.Clear();
                                                        SendDeviceCommand(eAPPLICATIONCOMMAND.STOPCAST, null);
                                                        WaitProbeStop();
                                                    }
                                                    else
                                                    {
                                                        cntRetry++;
                                                        SendDeviceCommand(eAPPLICATIONCOMMAND.STOPCAST, null);
                                                        WaitProbeStop();
                                                        // The restart resumes at CastDatasetReceived + 1, so
                                                        // lines already buffered in the MemoryStream are not
                                                        // fetched twice. Nothing is queued; the command is
                                                        // sent directly.
                                                        DeviceCastDatasetCommandParameter newCommandParameter = new DeviceCastDatasetCommandParameter(
                                                            para.TargetFolder,
                                                            para.CastName,
                                                            para.CastIndex,
                                                            para.CastDatasetCount,
                                                            para.CastDatasetReceived,
                                                            para.SelectedCastIndex,
                                                            para.CastDatasetReceived + 1,
                                                            para.CsvType);
                                                        // The resend goes straight to the port, so
                                                        // ExecuteCommand's own attempt count does not change
                                                        // and the same loop keeps reading.
                                                        SendDeviceCommand(eAPPLICATIONCOMMAND.CASTDATASET, newCommandParameter);
                                                    }
                                                }
                                                else if (commandResult.Contains("ER 012") | allCastDatasetReceived == true)
                                                {
                                                    // The StreamWriter must be flushed before rewinding,
                                                    // or its last buffered lines would be missing from
                                                    // the copy.
                                                    writer.Flush();
                                                    ms.Seek(0, SeekOrigin.Begin);

                                                    string file = null;
                                                    if (para.CsvType == true)
                                                    {
                                                        // For example, TargetFolder "out", CastName "cast"
                                                        // and CastIndex "3" give out\cast3.csv.
                                                        file = para.TargetFolder + "\\" + para.CastName + para.CastIndex + ".csv";
                                                    }
                                                    else
                                                    {
                                                        file = para.TargetFolder + "\\" + para.CastName + para.CastIndex + ".txt";
                                                    }

                                                    // FileMode.Append creates the file or writes at its
                                                    // end, so running the same download twice leaves
                                                    // both copies in the file.
                                                    using (FileStream fs = new FileStream(file, FileMode.Append))
                                                    {
                                                        ms.CopyTo(fs);
                                                        fs.Flush();
                                                    }
                                                    // ret becomes true while commandResult still holds
                                                    // the last line read. CheckDeviceResult passes that
                                                    // line through as the result.
                                                    stopRetrieveCastDataset = ret = true;
                                                }
                                                else
                                                {
                                                    // A line that is neither a cast dataset nor an end
                                                    // marker, including the empty line ReadLine returns
                                                    // on timeout, counts toward a fixed limit of 100
                                                    // here. Before that limit, the request is resent
                                                    // from the next dataset without sending STOPCAST
                                                    // first.
                                                    cntRetry++;

                                                    if (cntRetry >= 100)
                                                    {
                                                        stopRetrieveCastDataset = true;
                                                        commandResult = "ER 011";
                                                        CommandQueue.Clear();
                                                        SendDeviceCommand(eAPPLICATIONCOMMAND.STOPCAST, null);
                                                        WaitProbeStop();
                                                    }
                                                    else
                                                    {
                                                        DeviceCastDatasetCommandParameter newCommandParameter = new DeviceCastDatasetCommandParameter(
                                                            para.TargetFolder,
                                                            para.CastName,
                                                            para.CastIndex,
                                                            para.CastDatasetCount,
                                                            para.CastDatasetReceived,
                                                            para.SelectedCastIndex,
                                                            para.CastDatasetReceived + 1,
                                                            para.CsvType);
                                                        SendDeviceCommand(eAPPLICATIONCOMMAND.CASTDATASET, newCommandParameter);
                                                    }
                                                }
                                            }
                                        }
                                        catch (Exception ex)
                                        {
                                            // Any exception, such as a date parse failure or a
                                            // file error, ends the loop with ret unchanged.
                                            // Buffered lines not yet written are lost when the
                                            // stream is disposed.
                                            stopRetrieveCastDataset = true;
                                        }
                                    } while (stopRetrieveCastDataset == false);
                                }
                            }
                        }
                        break;

                    //When obtaining data for Chart, this part follow the same logic as Cast Dataset but write into the SeriesCast attribute in the chartview model
                    case eAPPLICATIONCOMMAND.CASTDATASETCHART:
                        if (IsOpen == true && DataSourceCommand != null && DataSourceCommand.Parameters is DeviceCastDatasetCommandParameter)
                        {
                            DeviceCastDatasetCommandParameter para = DataSourceCommand.Parameters as DeviceCastDatasetCommandParameter;
                            // Progress restarts at zero here as well, and the same counter sets
                            // the resume index for resends.
                            para.CastDatasetReceived = 0;

                            bool allCastDatasetReceived = false;
                            int cntRetry = 0;
                            bool stopRetrieveCastDataset = false;

                            using (MemoryStream ms = new MemoryStream())
                            {
                                using (StreamWriter writer = new StreamWriter(ms))
                                {
                                    do
                                    {
                                        try
                                        {
                                            // The same user-stop check as the plain download. A
                                            // STOPCAST must be at the head of the queue to
                                            // interrupt the download.
                                            if (CommandQueue.Count > 0 && CommandQueue.Peek().Command == eAPPLICATIONCOMMAND.STOPCAST)
                                            {
                                                CommandQueue.Clear();
                                                SendDeviceCommand(eAPPLICATIONCOMMAND.STOPCAST, null);
                                                WaitProbeStop();
                                                stopRetrieveCastDataset = ret = true;
                                                commandResult = "ER 012"; // Command stopped by user
                                            }
                                            else
                                            {
                                                commandResult = ReadLine() + "\n";

                                                string dataLine = String.Empty;
                                                // check if we received a cast data set
                                                if (commandResult.IndexOf("CD") == 0)
                                                {
                                                    // The checksum check and trimming match the plain
                                                    // download.
                                                    string checksum = commandResult.Substring(commandResult.LastIndexOf(" "));
                                                    byte checksumRead = 0;
                                                    byte checksumComputed = 0;

                                                    if (Byte.TryParse(checksum, out checksumRead))
                                                    {
                                                        checksumComputed = ComputeCastDatasetChecksum(commandResult);
                                                        if (checksumRead == checksumComputed)
                                                        {
                                                            int pos = commandResult.IndexOf("-") - 2;
                                                            if (pos >= 0)
                                                            {
                                                                dataLine = commandResult.Substring(pos);
                                                                dataLine = dataLine.Substring(0, dataLine.LastIndexOf(" "));
                                                            }

                                                            // Both arrays are split from the same line.
                                                            // numberSet keeps the full line for the text file,
                                                            // while dataSetFields is shifted left by two below,
                                                            // so index i holds the i-th value after the date and
                                                            // time.
                                                            string[] dataSetFields = dataLine.Split(new string[] { " " }, StringSplitOptions.RemoveEmptyEntries);
                                                            string[] numberSet = dataLine.Split(new string[] { " " }, StringSplitOptions.RemoveEmptyEntries);
                                                            // The date and time are parsed strictly. A line
                                                            // whose first two fields do not match dd-MM-yyyy and
                                                            // HH:mm:ss.ff throws, which ends the download
                                                            // through the catch.
                                                            DateTime dt = DateTime.ParseExact(dataSetFields[0] + " " + dataSetFields[1], "dd-MM-yyyy HH:mm:ss.ff", CultureInfo.InvariantCulture);

                                                            // For example, fields ["d", "t", "1.5", "2.7"]
                                                            // become ["1.5", "2.7", "1.5", "2.7"]. The last two
                                                            // entries keep their old values and are read only
                                                            // when there are more series than data values.
                                                            for (int i = 0; i < dataSetFields.Length - 2; i++)
                                                            {
                                                                dataSetFields[i] = dataSetFields[i + 2];
                                                            }

                                                            // One value is added to each chart series, in the
                                                            // order the series are listed. The line must carry
                                                            // at least as many values as there are series.
                                                            // double.Parse reads the invariant culture, and
                                                            // Math.Round keeps three decimals.
                                                            for (int i = 0; i < para.ChartViewModel.SeriesCast.Count; i++)
                                                            {
                                                                // Each accepted line adds one point to every series,
                                                                // all sharing the same timestamp dt.
                                                                para.ChartViewModel.SeriesCast[i].Values.Add(new DateTimePoint
                                                                {
                                                                    DateTime = dt,
                                                                    Value = Math.Round(double.Parse(dataSetFields[i], CultureInfo.InvariantCulture), 3)
                                                                });
                                                            }

                                                            para.CastDatasetReceived++;
                                                            if (para.CastDatasetCount == para.CastDatasetReceived)
                                                            {
                                                                allCastDatasetReceived = true;
                                                            }
                                                            // The text file keeps date, time and values
                                                            // separated by tabs, unlike the space-separated
                                                            // lines of the plain download.
                                                            writer.WriteLine(String.Join("\t", numberSet));
                                                            _dataSourceNotify.OnChangeOfSourceData(this, String.Empty, ERROR.NO_ERROR);
                                                            cntRetry = 0;
                                                            continue;
                                                        }
                                                    }
                                                    if (cntRetry >= MainViewModel.configuration.AdvancedSettings.RepeatCommandRetry)
                                                    {
                                                        stopRetrieveCastDataset = true;
                                                        commandResult = "ER 011";
                                                        CommandQueue.Clear();
                                                        SendDeviceCommand(eAPPLICATIONCOMMAND.STOPCAST, null);
                                                        WaitProbeStop();
                                                    }
                                                    else
                                                    {
                                                        cntRetry++;
                                                        SendDeviceCommand(eAPPLICATIONCOMMAND.STOPCAST, null);
                                                        WaitProbeStop();
                                                        DeviceCastDatasetCommandParameter newCommandParameter = new DeviceCastDatasetCommandParameter(
                                                            para.TargetFolder,
                                                            para.CastName,
                                                            para.CastIndex,
                                                            para.CastDatasetCount,
                                                            para.CastDatasetReceived,
                                                            para.SelectedCastIndex,
                                                            para.CastDatasetReceived + 1,
                                                            para.CsvType);
                                                        // The resend reuses the chart command code. Lines
                                                        // read afterwards still go to para, taken from
                                                        // DataSourceCommand, and not to the parameter object
                                                        // built here.
                                                        SendDeviceCommand(eAPPLICATIONCOMMAND.CASTDATASETCHART, newCommandParameter);
                                                    }
                                                }
                                                else if (commandResult.Contains("ER 012") | allCastDatasetReceived == true)
                                                {
                                                    writer.Flush();
                                                    ms.Seek(0, SeekOrigin.Begin);

                                                    // The chart download writes its text file under the
                                                    // chart view model's folder and name, not under the
                                                    // parameter's TargetFolder.
                                                    using (FileStream fs = new FileStream(para.ChartViewModel.TargetFolder + "\\" + para.ChartViewModel.TxtFileName + ".txt", FileMode.Append))
                                                    {
                                                        ms.CopyTo(fs);
                                                        fs.Flush();
                                                    }
                                                    stopRetrieveCastDataset = ret = true;
                                                }
                                                else
                                                {
                                                    cntRetry++;

                                                    if (cntRetry >= 100)
                                                    {
                                                        stopRetrieveCastDataset = true;
                                                        commandResult = "ER 011";
                                                        CommandQueue.Clear();
                                                        SendDeviceCommand(eAPPLICATIONCOMMAND.STOPCAST, null);
                                                        WaitProbeStop();
                                                    }
                                                    else
                                                    {
                                                        DeviceCastDatasetCommandParameter newCommandParameter = new DeviceCastDatasetCommandParameter(
                                                            para.TargetFolder,
                                                            para.CastName,
                                                            para.CastIndex,
                                                            para.CastDatasetCount,
                                                            para.CastDatasetReceived,
                                                            para.SelectedCastIndex,
                                                            para.CastDatasetReceived + 1,
                                                            para.CsvType);
                                                        SendDeviceCommand(eAPPLICATIONCOMMAND.CASTDATASETCHART, newCommandParameter);
                                                    }
                                                }
                                            }
                                        }
                                        catch (Exception ex)
                                        {
                                            stopRetrieveCastDataset = true;
                                        }
                                    } while (stopRetrieveCastDataset == false);
                                }
                            }
                        }
                        break;

                    // Works like the plain download, but also builds depth and velocity lines for
                    // the .svp and .asvp files when a profiler model is attached.
                    case eAPPLICATIONCOMMAND.CASTDATASETSVP:
                        if (IsOpen == true && DataSourceCommand != null && DataSourceCommand.Parameters is DeviceCastDatasetCommandParameter)
                        {
                            DeviceCastDatasetCommandParameter para = DataSourceCommand.Parameters as DeviceCastDatasetCommandParameter;
                            para.CastDatasetReceived = 0;

                            bool allCastDatasetReceived = false;
                            int cntRetry = 0;
                            bool stopRetrieveCastDataset = false;

                            // Three separate buffers, one per output file. Each is filled line by
                            // line and copied to disk only when the download completes.
                            using (MemoryStream msData = new MemoryStream())
                            {
                                using (StreamWriter writerData = new StreamWriter(msData))
                                {
                                    using (MemoryStream msSvp = new MemoryStream())
                                    using (MemoryStream msAsvp = new MemoryStream())
                                    using (StreamWriter writerSvp = new StreamWriter(msSvp))
                                    using (StreamWriter writerAsvp = new StreamWriter(msAsvp))
                                    {
                                        do
                                        {
                                            try
                                            {
                                                if (CommandQueue.Count > 0 && CommandQueue.Peek().Command == eAPPLICATIONCOMMAND.STOPCAST)
                                                {
                                                    CommandQueue.Clear();
                                                    SendDeviceCommand(eAPPLICATIONCOMMAND.STOPCAST, null);
                                                    WaitProbeStop();
                                                    stopRetrieveCastDataset = ret = true;
                                                    commandResult = "ER 012"; // Command stopped by user
                                                }
                                                else
                                                {
                                                    commandResult = ReadLine() + "\n";

                                                    string CastDatasetData = String.Empty;
                                                    // check if we received a cast data set
                                                    if (commandResult.IndexOf("CD") == 0)
                                                    {
                                                        string checksum = commandResult.Substring(commandResult.LastIndexOf(" "));
                                                        byte checksumRead = 0;
                                                        byte checksumComputed = 0;
                                                        if (Byte.TryParse(checksum, out checksumRead))
                                                        {
                                                            checksumComputed = ComputeCastDatasetChecksum(commandResult);
                                                            if (checksumRead == checksumComputed)
                                                            {
                                                                int pos = commandResult.IndexOf("-") - 2;
                                                                if (pos >= 0)
                                                                {
                                                                    CastDatasetData = commandResult.Substring(pos);
                                                                    CastDatasetData = CastDatasetData.Substring(0, CastDatasetData.LastIndexOf(" "));
                                                                }

                                                                // The raw data line is buffered even when pos was
                                                                // negative. In that case an empty line is written.
                                                                writerData.WriteLine(CastDatasetData);

                                                                if (para.SVPProfilerViewModel != null)
                                                                {
                                                                    // Depth and velocity are taken only when the sensor
                                                                    // list was filled earlier by a PROBESENSORSTATUS run
                                                                    // with an SVP profiler attached. The .txt file is
                                                                    // always written. The .svp and .asvp files are
                                                                    // written only when a profiler is attached and its
                                                                    // flag is set.
                                                                    string svpLine = CreateSVPLine(commandResult, para.SVPProfilerViewModel.ProbeSensors);
                                                                    // CreateSVPLine returns an empty string when depth
                                                                    // or velocity is missing from the sensor list, and
                                                                    // that still adds a blank line to each enabled file.
                                                                    if (para.SVPProfilerViewModel.SVPFormat)
                                                                    {
                                                                        writerSvp.WriteLine(svpLine);
                                                                    }
                                                                    if (para.SVPProfilerViewModel.AsvpFormat)
                                                                    {
                                                                        writerAsvp.WriteLine(svpLine);
                                                                    }
                                                                }

                                                                para.CastDatasetReceived++;
                                                                if (para.CastDatasetCount == para.CastDatasetReceived)
                                                                {
                                                                    allCastDatasetReceived = true;
                                                                }
                                                                _dataSourceNotify.OnChangeOfSourceData(this, string.Empty, ERROR.NO_ERROR);
                                                                cntRetry = 0;
                                                                continue;
                                                            }
                                                        }
                                                        if (cntRetry >= MainViewModel.configuration.AdvancedSettings.RepeatCommandRetry)
                                                        {
                                                            stopRetrieveCastDataset = true;
                                                            commandResult = "ER 011";
                                                            CommandQueue.Clear();
                                                            SendDeviceCommand(eAPPLICATIONCOMMAND.STOPCAST, null);
                                                            WaitProbeStop();
                                                        }
                                                        else
                                                        {
                                                            cntRetry++;
                                                            SendDeviceCommand(eAPPLICATIONCOMMAND.STOPCAST, null);
                                                            WaitProbeStop();
                                                            // This resend parameter is built with the profiler
                                                            // model in place of the CSV flag that the other
                                                            // downloads pass.
                                                            DeviceCastDatasetCommandParameter newCommandParameter = new DeviceCastDatasetCommandParameter(
                                                                para.TargetFolder,
                                                                para.CastName,
                                                                para.CastIndex,
                                                                para.CastDatasetCount,
                                                                para.CastDatasetReceived,
                                                                para.SelectedCastIndex,
                                                                para.CastDatasetReceived + 1,
                                                                para.SVPProfilerViewModel);
                                                            SendDeviceCommand(eAPPLICATIONCOMMAND.CASTDATASETSVP, newCommandParameter);
                                                        }
                                                    }
                                                    else if (commandResult.Contains("ER 012") | allCastDatasetReceived == true)
                                                    {
                                                        // Write rawData file
                                                        writerData.Flush();
                                                        msData.Seek(0, SeekOrigin.Begin);

                                                        // The .svp and .asvp files are written inside this
                                                        // using block, so they are created only after the
                                                        // raw .txt data has been copied.
                                                        using (FileStream fs = new FileStream(para.TargetFolder + "\\" + para.CastName + para.CastIndex + ".txt", FileMode.Append))
                                                        {
                                                            msData.CopyTo(fs);
                                                            fs.Flush();

                                                            // Without a profiler model, only the .txt file is
                                                            // written, and the .svp and .asvp buffers are
                                                            // discarded.
                                                            if (para.SVPProfilerViewModel != null)
                                                            {
                                                                // Write .svp file
                                                                if (para.SVPProfilerViewModel.SVPFormat)
                                                                {
                                                                    writerSvp.Flush();
                                                                    msSvp.Seek(0, SeekOrigin.Begin);

                                                                    using (FileStream fsSvp = new FileStream(para.TargetFolder + "\\" + para.CastName + para.CastIndex + ".svp", FileMode.Append))
                                                                    {
                                                                        msSvp.CopyTo(fsSvp);
                                                                        fsSvp.Flush();
                                                                    }
                                                                }

                                                                // Write .asvp file
                                                                if (para.SVPProfilerViewModel.AsvpFormat)
                                                                {
                                                                    writerAsvp.Flush();
                                                                    msAsvp.Seek(0, SeekOrigin.Begin);

                                                                    using (FileStream fsAsvp = new FileStream(para.TargetFolder + "\\" + para.CastName + para.CastIndex + ".asvp", FileMode.Append))
                                                                    {
                                                                        msAsvp.CopyTo(fsAsvp);
                                                                        fsAsvp.Flush();
                                                                    }
                                                                }
                                                            }
                                                        }

                                                        stopRetrieveCastDataset = ret = true;
                                                    }
                                                    else
                                                    {
                                                        cntRetry++;

                                                        if (cntRetry >= 100)
                                                        {
                                                            stopRetrieveCastDataset = true;
                                                            commandResult = "ER 011";
                                                            CommandQueue.Clear();
                                                            SendDeviceCommand(eAPPLICATIONCOMMAND.STOPCAST, null);
                                                            WaitProbeStop();
                                                        }
                                                        else
                                                        {
                                                            DeviceCastDatasetCommandParameter newCommandParameter = new DeviceCastDatasetCommandParameter(
                                                                para.TargetFolder,
                                                                para.CastName,
                                                                para.CastIndex,
                                                                para.CastDatasetCount,
                                                                para.CastDatasetReceived,
                                                                para.SelectedCastIndex,
                                                                para.CastDatasetReceived + 1,
                                                                para.SVPProfilerViewModel);
                                                            SendDeviceCommand(eAPPLICATIONCOMMAND.CASTDATASETSVP, newCommandParameter);
                                                        }
                                                    }
                                                }
                                            }
                                            catch (Exception ex)
                                            {
                                                stopRetrieveCastDataset = true;
                                            }
                                        } while (stopRetrieveCastDataset == false);
                                    }
                                }
                            }
                        }
                        break;

                    default:
                        // Reads exactly GetCommandResultLinesCount lines, empty or not. A read
                        // timeout only adds an empty line.
                        if (IsOpen == true)
                        {
                            int cntLine = 0;
                            while (cntLine < GetCommandResultLinesCount(cmd))
                            {
                                commandResult += ReadLine() + "\n";
                                cntLine++;
                            }
                            // ret is true only when the port was open, so a closed port counts as
                            // a failed attempt in ExecuteCommand.
                            ret = true;
                        }
                        break;
                }
            }
            catch (Exception ex)
            {
                // Whatever is waiting on the port is appended to the partial reply, and ret keeps
                // the value it had reached before the exception.
                commandResult += ReadExisting();
            }

            return ret;
        }

        /// <summary>
        /// Sends one command and reads its answer, retrying until it is accepted. Retries stop at
        /// RepeatCommandRetry attempts or when ClearCommandsQueue sets StopFromUser; StopFromUser
        /// is then reset for the next command. Unsolicited bytes found before each send are kept at
        /// the front of fieldDeviceAnswer.
        /// </summary>
        protected bool ExecuteCommand(eAPPLICATIONCOMMAND cmd, object para, out string fieldDeviceAnswer, out object commandResults)
        {
            // Both out values are set before any work, so callers receive empty text and a null
            // result even when everything fails.
            commandResults = null;
            fieldDeviceAnswer = String.Empty;

            bool ret = false;

            String commandRead = String.Empty;
            // cntRetry counts attempts, and NumberRetry mirrors it at the start of each one.
            int cntRetry = 0;

            try
            {
                // CmdSending and NumberRetry are public, so observers can read which command is
                // running and on which attempt.
                CmdSending = GetProbeCommandAsString(cmd);
                NumberRetry = 0;

                do
                {
                    NumberRetry = cntRetry;
                    // The delay applies only before retries, not before the first attempt.
                    if (NumberRetry > 0)
                    {
                        Thread.Sleep(MainViewModel.configuration.AdvancedSettings.DelayBetweenRetry);
                    }

                    // Draining pending bytes before each send keeps stale output out of the text
                    // that GetDeviceResult parses, while still reporting it to the caller.
                    fieldDeviceAnswer += ReadExisting();

                    commandRead = String.Empty;

                    // A failed send, because the port is closed or there were no bytes, adds
                    // nothing to the answer and still uses up one attempt.
                    if (SendDeviceCommand(cmd, para) == true)
                    {
                        // CheckDeviceResult runs only when the read succeeded. Either way the raw
                        // text is kept in fieldDeviceAnswer.
                        if (GetDeviceResult(cmd, out commandRead) == true)
                        {
                            ret = CheckDeviceResult(cmd, commandRead, out commandResults);
                        }

                        fieldDeviceAnswer += commandRead;
                    }

                    // For example, with RepeatCommandRetry 3 and no valid answer, attempts 0, 1
                    // and 2 run, with DelayBetweenRetry before the last two. The do-while always
                    // makes at least one attempt, even when the setting is zero.
                    ++cntRetry;
                } while (ret == false && cntRetry < MainViewModel.configuration.AdvancedSettings.RepeatCommandRetry && StopFromUser == false);
                // Cleared only on the normal exit. If an exception escapes the loop, the flag
                // stays set and the next command gets a single attempt before it is cleared.
                StopFromUser = false;
            }
            catch (Exception ex)
            {
                // After an exception, pending port text is still appended, and ret keeps its value
                // at the time of the exception.
                fieldDeviceAnswer += ReadExisting();
            }

            return ret;
        }

        /// <summary>
        /// Returns empty in this class. Every read loop treats an empty string as a timeout or an
        /// empty line.
        /// </summary>
        protected virtual string ReadLine()
        {
            return string.Empty;
        }

        protected virtual string ReadExisting()
        {
            return string.Empty;
        }

        protected virtual void Write(byte[] buffer, int offset, int count)
        {
        }

        /// <summary>
        /// The worker is stopped before the port is closed, so Close runs after the loop has been
        /// joined or aborted. The method returns true on every path.
        /// </summary>
        private bool DisableDataSource()
        {
            CloseAllWorkerThreads();
            if (IsOpen == true)
            {
                Close();
            }

            return true;
        }

        /// <summary>
        /// Clears KillThread before starting, so the thread can be restarted after
        /// CloseAllWorkerThreads.
        /// </summary>
        public void StartWorkingThread()
        {
            KillThread = false;
            ThreadStart workingThreadStart = new ThreadStart(this.DataSourceWorkingThread);
            this._workingThread = new Thread(workingThreadStart);
            // The thread name is only a label for debugging and has no effect on how the thread
            // runs.
            _workingThread.Name = "Working Thread";
            _workingThread.Start();
        }

        /// <summary>
        /// Method to Close all Threads
        /// </summary>
        /// <returns></returns>
        public bool CloseAllWorkerThreads()
        {
            bool ret = false;

            try
            {
                // The loop sees this flag at the top of its next pass. Any sleep or blocking read
                // in progress finishes first.
                KillThread = true;

                // Waits up to 10 seconds for the loop to see KillThread, then aborts the thread.
                if (_workingThread != null)
                {
                    // Join working thread
                    if (!this._workingThread.Join(10000))
                    {
                        this._workingThread.Abort();
                    }
                    // Cleared so that a later StartWorkingThread starts from a clean slot and a
                    // second close skips the join.
                    _workingThread = null;
                }

                ret = true;
            }
            catch (Exception ex)
            {
            }

            return ret;
        }

        /// <summary>
        /// Turns cmd and its parameter into the bytes to send. Any exception yields an empty list,
        /// which SendDeviceCommand treats as nothing to send.
        /// </summary>
        protected List<byte> BuildCommand(eAPPLICATIONCOMMAND cmd, object para)
        {
            List<byte> commandBytes = new List<byte>();
            try
            {
                switch (cmd)
                {
                    case eAPPLICATIONCOMMAND.PRESSEDKEY:
                        // Key presses are sent raw, with no line ending. Nothing is sent for an
                        // empty or non-string parameter, and SendDeviceCommand then returns false.
                        if ((para is string) && ((para as string).Length > 0))
                        {
                            // Latin-1 maps each character to exactly one byte, so "ab" gives two
                            // bytes.
                            byte[] keysToSend = Encoding.Latin1.GetBytes((string)para);
                            commandBytes.AddRange(keysToSend);
                        }
                        break;

                    case eAPPLICATIONCOMMAND.PROBESENSORSTATUS:
                        // A parameter of any other type leaves the list empty, so the
                        // sensor-status command is not sent.
                        if (para is DeviceSensorStatusCommandParameter)
                        {
                            // These fields are only set here.
                            _uploadCastIndex = (para as DeviceSensorStatusCommandParameter).CastIndex;
                            _uploadCastName = (para as DeviceSensorStatusCommandParameter).CastName;
                            _uploadTargetFolder = (para as DeviceSensorStatusCommandParameter).TargetFolder;

                            // The cast index is the argument, so cast "3" sends "SS 3\n".
                            commandBytes = ConvertCommandToList(GetProbeCommandAsString(cmd), _uploadCastIndex);
                        }
                        break;

                    case eAPPLICATIONCOMMAND.CASTDATASET:
                        if (para is DeviceCastDatasetCommandParameter)
                        {
                            string castIndex = (para as DeviceCastDatasetCommandParameter).CastIndex;
                            string fromDatasetIndex = (para as DeviceCastDatasetCommandParameter).CastDatasetStartingIndex.ToString();
                            // Requests cast data from a starting dataset. Example: cast "3"
                            // starting at 5 sends "CD 3 5\n".
                            commandBytes = ConvertCommandToList(GetProbeCommandAsString(cmd), castIndex + " " + fromDatasetIndex);
                        }
                        break;

                    case eAPPLICATIONCOMMAND.CASTDATASETCHART:
                        if (para is DeviceCastDatasetCommandParameter)
                        {
                            string castIndex = (para as DeviceCastDatasetCommandParameter).CastIndex;
                            string fromDatasetIndex = (para as DeviceCastDatasetCommandParameter).CastDatasetStartingIndex.ToString();
                            commandBytes = ConvertCommandToList(GetProbeCommandAsString(cmd), castIndex + " " + fromDatasetIndex);
                        }
                        break;

                    case eAPPLICATIONCOMMAND.CASTDATASETSVP:
                        if (para is DeviceCastDatasetCommandParameter)
                        {
                            string castIndex = (para as DeviceCastDatasetCommandParameter).CastIndex;
                            string fromDatasetIndex = (para as DeviceCastDatasetCommandParameter).CastDatasetStartingIndex.ToString();
                            commandBytes = ConvertCommandToList(GetProbeCommandAsString(cmd), castIndex + " " + fromDatasetIndex);
                        }
                        break;

                    default:
                        // Every other command passes its parameter through, but only a non-empty
                        // string is appended. PROBESETTIME's time text is sent, while the
                        // parameter objects of other commands add nothing.
                        commandBytes = ConvertCommandToList(GetProbeCommandAsString(cmd), para);
                        break;
                }
            }
            catch (Exception ex)
            {
            }
            return commandBytes;
        }

        /// <summary>
        /// Maps each command to its short text code. Several commands share one code, for example
        /// CASTSTATUS, CASTSTATUSCHART and CASTSTATUSSVP all send "CS", and differ only in how
        /// their replies are handled. Any command not listed, PRESSEDKEY among them, maps to the
        /// empty string.
        /// </summary>
        protected string GetProbeCommandAsString(eAPPLICATIONCOMMAND command)
        {
            string commandAsString = string.Empty;
            switch (command)
            {
                case eAPPLICATIONCOMMAND.PROBEIDENTIFY:
                    commandAsString = "PI";
                    break;
                case eAPPLICATIONCOMMAND.TELEMETRYTESTPI:
                    commandAsString = "PI";
                    break;
                case eAPPLICATIONCOMMAND.TELEMETRYTESTDF:
                    commandAsString = "DF";
                    break;
                case eAPPLICATIONCOMMAND.TELEMETRYTESTFR:
                    commandAsString = "FR";
                    break;
                case eAPPLICATIONCOMMAND.TELEMETRYTESTCA:
                    commandAsString = "CA";
                    break;
                case eAPPLICATIONCOMMAND.TELEMETRYTESTRB:
                    commandAsString = "RB";
                    break;
                case eAPPLICATIONCOMMAND.TELEMETRYTESTRT:
                    commandAsString = "RT";
                    break;
                case eAPPLICATIONCOMMAND.TELEMETRYTESTRS:
                    commandAsString = "RS";
                    break;
                case eAPPLICATIONCOMMAND.TELEMETRYTESTSN:
                    commandAsString = "SN";
                    break;
                case eAPPLICATIONCOMMAND.TELEMETRYTESTVN:
                    commandAsString = "VN";
                    break;
                case eAPPLICATIONCOMMAND.TELEMETRYTESTSS:
                    commandAsString = "SS";
                    break;
                case eAPPLICATIONCOMMAND.FIRMWARERELEASE:
                    commandAsString = "FR";
                    break;
                case eAPPLICATIONCOMMAND.NOVERBOSE:
                    // NOVERBOSE and VERIFYBAUDRATE share this one-character code, which
                    // ConvertCommandToList sends without a trailing newline.
                    commandAsString = "\x14";
                    break;
                case eAPPLICATIONCOMMAND.VERBOSE:
                    commandAsString = "VT";
                    break;
                case eAPPLICATIONCOMMAND.PROBESERIALNUMBER:
                    commandAsString = "SN";
                    break;
                case eAPPLICATIONCOMMAND.PROBESETTIME:
                    commandAsString = "TS";
                    break;
                case eAPPLICATIONCOMMAND.STOPCAST:
                    commandAsString = "SO";
                    break;
                case eAPPLICATIONCOMMAND.PROBEDATAFORMAT:
                    commandAsString = "DF";
                    break;
                case eAPPLICATIONCOMMAND.PROBEMEMORYSTATUS:
                    commandAsString = "MS";
                    break;
                case eAPPLICATIONCOMMAND.PROBEMEMORYSTATUSCHART:
                    commandAsString = "MS";
                    break;
                case eAPPLICATIONCOMMAND.PROBEMEMORYSTATUSSVP:
                    commandAsString = "MS";
                    break;
                case eAPPLICATIONCOMMAND.CASTSTATUS:
                    commandAsString = "CS";
                    break;
                case eAPPLICATIONCOMMAND.CASTSTATUSCHART:
                    commandAsString = "CS";
                    break;
                case eAPPLICATIONCOMMAND.CASTSTATUSSVP:
                    commandAsString = "CS";
                    break;
                case eAPPLICATIONCOMMAND.PROBESENSORSTATUS:
                    commandAsString = "SS";
                    break;
                case eAPPLICATIONCOMMAND.CASTDATASET:
                    commandAsString = "CD";
                    break;
                case eAPPLICATIONCOMMAND.CASTDATASETCHART:
                    commandAsString = "CD";
                    break;
                case eAPPLICATIONCOMMAND.CASTDATASETSVP:
                    commandAsString = "CD";
                    break;
                case eAPPLICATIONCOMMAND.PROFILERSETSVP:
                    commandAsString = "SV";
                    break;
                case eAPPLICATIONCOMMAND.TIMEDACQUISITION:
                    commandAsString = "TA";
                    break;
                case eAPPLICATIONCOMMAND.ROSETTECOMMAND:
                    commandAsString = "RP";
                    break;
                case eAPPLICATIONCOMMAND.LINEARPROFILES:
                    commandAsString = "LP";
                    break;
                case eAPPLICATIONCOMMAND.CONTINUOUSACQ:
                    commandAsString = "CO";
                    break;
                case eAPPLICATIONCOMMAND.CONDITIONALACQ:
                    commandAsString = "CN";
                    break;
                case eAPPLICATIONCOMMAND.BURSTSAMPLING:
                    commandAsString = "BU";
                    break;
                case eAPPLICATIONCOMMAND.SENSORSIDENTIFY:
                    commandAsString = "SS";
                    break;
                case eAPPLICATIONCOMMAND.MEMORYIDENTIFY:
                    commandAsString = "MS";
                    break;
                case eAPPLICATIONCOMMAND.HIGHSPEED:
                    commandAsString = "HS";
                    break;
                case eAPPLICATIONCOMMAND.BATTERYSMART:
                    commandAsString = "BS";
                    break;
                case eAPPLICATIONCOMMAND.DEFAULTSPEED:
                    commandAsString = "DS";
                    break;
                case eAPPLICATIONCOMMAND.VERIFYBAUDRATE:
                    commandAsString = "\x14";
                    break;
            }

            return commandAsString;
        }

        /// <summary>
        /// Builds the code, an optional argument and a newline as bytes. An empty or null code
        /// gives an empty list, and so no send.
        /// </summary>
        protected List<byte> ConvertCommandToList(string command, object para)
        {
            List<byte> commandBytes = new List<byte>();
            try
            {
                if (!string.IsNullOrEmpty(command))
                {
                    byte[] deviceCommand = Encoding.Default.GetBytes(command);
                    // The command text is followed by a space and the parameter, but only when the
                    // parameter is a non-empty string. Example: "TS" with "01-02-2020 10:00:00"
                    // gives "TS 01-02-2020 10:00:00\n".
                    commandBytes.AddRange(deviceCommand);

                    // A non-empty string parameter is added after a separating space. Null, an
                    // empty string or any other type adds nothing, so "SN" with null gives "SN\n".
                    if ((para is string) && ((para as string).Length > 0))
                    {
                        byte[] deviceParaCommand = Encoding.Default.GetBytes(" " + (string)para);
                        commandBytes.AddRange(deviceParaCommand);
                    }
                    //no newline for the verbose toggle
                    if (command != "\x14")
                    {
                        commandBytes.AddRange(Encoding.Default.GetBytes("\n"));
                    }
                }
            }
            catch (Exception ex)
            {
            }

            return commandBytes;
        }

        /// <summary>
        /// The number of lines ReadLine must return for commands that do not wait for "ER 000". Any
        /// command not listed here expects one line.
        /// </summary>
        protected int GetCommandResultLinesCount(eAPPLICATIONCOMMAND cmd)
        {
            // Only PROBEIDENTIFY, TELEMETRYTESTPI, TIMEDACQUISITION and BURSTSAMPLING have their
            // own line counts.
            int cnt = 0;
            switch (cmd)
            {
                case eAPPLICATIONCOMMAND.PROBEIDENTIFY:
                    // TELEMETRYTESTPI reads as many lines as PROBEIDENTIFY, since both send "PI".
                    cnt = CONSTANTS.PROBEIDENTIFYCOMMANDREPLYLINES;
                    break;
                case eAPPLICATIONCOMMAND.TELEMETRYTESTPI:
                    cnt = CONSTANTS.PROBEIDENTIFYCOMMANDREPLYLINES;
                    break;
                case eAPPLICATIONCOMMAND.TIMEDACQUISITION:
                    cnt = CONSTANTS.TIMEDACQUISITIONCOMMANDREPLYLINES;
                    break;
                case eAPPLICATIONCOMMAND.BURSTSAMPLING:
                    cnt = CONSTANTS.BURSTACQUISITIONCOMMANDREPLYLINES;
                    break;
                default:
                    cnt = CONSTANTS.DEFAULTPROBECOMMANDREPLYLINES;
                    break;
            }

            return cnt;
        }

        /// <summary>
        /// Decodes the reply text into a typed result. ret is true when the matching decoder
        /// accepted it. A command not named in this switch returns false with a null result.
        /// </summary>
        protected bool CheckDeviceResult(eAPPLICATIONCOMMAND cmd, string commandResult, out object decodedCommandResult)
        {
            decodedCommandResult = null;

            bool ret = false;

            try
            {
                switch (cmd)
                {
                    case eAPPLICATIONCOMMAND.PRESSEDKEY:
                        ret = true;
                        break;

                    case eAPPLICATIONCOMMAND.NOVERBOSE:
                        ret = true;
                        break;

                    case eAPPLICATIONCOMMAND.PROBEIDENTIFY:
                        {
                            // The assignment inside the comparison stores the decoder's object as
                            // the result, and the command succeeds when that object is non-null.
                            ret = (decodedCommandResult = ManageProbeIdentificationResult(commandResult)) != null;
                        }
                        break;
                    case eAPPLICATIONCOMMAND.FIRMWARERELEASE:
                        {
                            ret = (decodedCommandResult = ManageFirmwareReleaseResult(commandResult)) != null;
                        }
                        break;

                    case eAPPLICATIONCOMMAND.PROBESERIALNUMBER:
                        ret = (decodedCommandResult = ManageDeviceSerialNumberResult(commandResult)) != null;
                        break;

                    case eAPPLICATIONCOMMAND.PROBEDATAFORMAT:
                        ret = (decodedCommandResult = ManageDeviceDataFormatResult(commandResult)) != null;
                        break;

                    case eAPPLICATIONCOMMAND.PROBEMEMORYSTATUS:
                        ret = (decodedCommandResult = ManageDeviceMemoryStatusResult(commandResult)) != null;
                        break;
                    case eAPPLICATIONCOMMAND.PROBEMEMORYSTATUSSVP:
                        ret = (decodedCommandResult = ManageDeviceMemoryStatusResult(commandResult)) != null;
                        break;
                    case eAPPLICATIONCOMMAND.PROBEMEMORYSTATUSCHART:
                        ret = (decodedCommandResult = ManageDeviceMemoryStatusResult(commandResult)) != null;
                        break;
                    case eAPPLICATIONCOMMAND.CASTSTATUS:
                        ret = (decodedCommandResult = ManageDeviceCastStatusResult(commandResult)) != null;
                        break;
                    case eAPPLICATIONCOMMAND.CASTSTATUSCHART:
                        ret = (decodedCommandResult = ManageDeviceCastStatusResult(commandResult)) != null;
                        break;
                    case eAPPLICATIONCOMMAND.CASTSTATUSSVP:
                        ret = (decodedCommandResult = ManageDeviceCastStatusResult(commandResult)) != null;
                        break;
                    case eAPPLICATIONCOMMAND.PROBESENSORSTATUS:
                        ret = (decodedCommandResult = ManageDeviceSensorStatusResult(commandResult)) != null;
                        break;

                    case eAPPLICATIONCOMMAND.CASTDATASET:
                        // Downloads pass their last read line through as the result. It is never
                        // null, so they succeed whenever GetDeviceResult reported success.
                        ret = (decodedCommandResult = commandResult) != null;
                        break;
                    case eAPPLICATIONCOMMAND.CASTDATASETCHART:
                        ret = (decodedCommandResult = commandResult) != null;
                        break;
                    case eAPPLICATIONCOMMAND.CASTDATASETSVP:
                        ret = (decodedCommandResult = commandResult) != null;
                        break;

                    case eAPPLICATIONCOMMAND.HIGHSPEED:
                        // The HIGHSPEED decoder also switches the port to HSBaudRate when an
                        // acknowledge decodes.
                        ret = (decodedCommandResult = ManageDeviceHighSpeedResult(commandResult)) != null;
                        break;
                    case eAPPLICATIONCOMMAND.BATTERYSMART:
                        ret = (decodedCommandResult = ManageBatterySmartResult(commandResult)) != null;
                        break;

                    case eAPPLICATIONCOMMAND.VERBOSE:
                    case eAPPLICATIONCOMMAND.PROBESETTIME:
                    case eAPPLICATIONCOMMAND.DEFAULTSPEED:
                        // VERBOSE, PROBESETTIME and DEFAULTSPEED all succeed only on a decoded
                        // acknowledge.
                        ret = (decodedCommandResult = ManageProbeAcknowledgeResult(commandResult)) != null; ;
                        break;
                    case eAPPLICATIONCOMMAND.VERIFYBAUDRATE:
                        ret = (decodedCommandResult = ManageVerifyBaudrateResult(commandResult)) != null;
                        break;
                    case eAPPLICATIONCOMMAND.TIMEDACQUISITION:
                        ret = (decodedCommandResult = ManageProbeAcknowledgeResult(commandResult)) != null;
                        // These acquisition-setup commands also publish their outcome globally,
                        // through ProgramUnattendedOK.
                        MainViewModel.ProgramUnattendedOK = ret;
                        break;
                    case eAPPLICATIONCOMMAND.ROSETTECOMMAND:
                        ret = (decodedCommandResult = ManageProbeAcknowledgeResult(commandResult)) != null;
                        MainViewModel.ProgramUnattendedOK = ret;
                        break;
                    case eAPPLICATIONCOMMAND.LINEARPROFILES:
                        ret = (decodedCommandResult = ManageProbeAcknowledgeResult(commandResult)) != null;
                        MainViewModel.ProgramUnattendedOK = ret;
                        break;
                    case eAPPLICATIONCOMMAND.PROFILERSETSVP:
                        ret = (decodedCommandResult = ManageProbeAcknowledgeResult(commandResult)) != null;
                        MainViewModel.ProgramUnattendedOK = ret;
                        break;
                    case eAPPLICATIONCOMMAND.CONTINUOUSACQ:
                        ret = (decodedCommandResult = ManageProbeAcknowledgeResult(commandResult)) != null;
                        MainViewModel.ProgramUnattendedOK = ret;
                        break;
                    case eAPPLICATIONCOMMAND.CONDITIONALACQ:
                        ret = (decodedCommandResult = ManageProbeAcknowledgeResult(commandResult)) != null;
                        MainViewModel.ProgramUnattendedOK = ret;
                        break;
                    case eAPPLICATIONCOMMAND.BURSTSAMPLING:
                        ret = (decodedCommandResult = ManageProbeAcknowledgeResult(commandResult)) != null;
                        MainViewModel.ProgramUnattendedOK = ret;
                        break;

                    case eAPPLICATIONCOMMAND.STOPCAST:
                        // STOPCAST succeeds without any check of the reply text.
                        ret = true;
                        break;

                    case eAPPLICATIONCOMMAND.SENSORSIDENTIFY:
                        ret = (decodedCommandResult = ManageDeviceSensorIdentifyResult(commandResult)) != null;
                        break;

                    case eAPPLICATIONCOMMAND.TELEMETRYTESTSS:
                        ret = (decodedCommandResult = ManageTelemetryTestSSResult(commandResult)) != null;
                        break;

                    case eAPPLICATIONCOMMAND.MEMORYIDENTIFY:
                        ret = (decodedCommandResult = ManageDeviceMemoryStatusResult(commandResult)) != null;
                        break;

                    case eAPPLICATIONCOMMAND.TELEMETRYTESTPI:
                        // The telemetry-test commands only check the text for an error marker.
                        // Their result stays null.
                        ret = ManageResultCheckError(commandResult);
                        break;
                    case eAPPLICATIONCOMMAND.TELEMETRYTESTSN:
                        ret = ManageResultCheckError(commandResult);
                        break;
                    case eAPPLICATIONCOMMAND.TELEMETRYTESTFR:
                        ret = ManageResultCheckError(commandResult);
                        break;
                    case eAPPLICATIONCOMMAND.TELEMETRYTESTCA:
                        ret = ManageResultCheckError(commandResult);
                        break;
                    case eAPPLICATIONCOMMAND.TELEMETRYTESTRB:
                        ret = ManageResultCheckError(commandResult);
                        break;
                    case eAPPLICATIONCOMMAND.TELEMETRYTESTRS:
                        ret = ManageResultCheckError(commandResult);
                        break;
                    case eAPPLICATIONCOMMAND.TELEMETRYTESTRT:
                        ret = ManageResultCheckError(commandResult);
                        break;
                    case eAPPLICATIONCOMMAND.TELEMETRYTESTDF:
                        ret = ManageResultCheckError(commandResult);
                        break;
                    case eAPPLICATIONCOMMAND.TELEMETRYTESTVN:
                        ret = ManageResultCheckError(commandResult);
                        break;
                }
            }
            catch (Exception ex)
            {
            }

            return ret;
        }

        /// <summary>
        /// Polls every 20 ms, for up to 200 tries (about 4 seconds), until "ER 000" arrives.
        /// </summary>
        private void WaitProbeStop()
        {
            try
            {
                string commandRead = String.Empty;
                int countReadData = 200;
                do
                {
                    countReadData--;
                    Thread.Sleep(20);    //fortimeout
                    // Text accumulates across reads, so a marker split between two reads is still
                    // found. The method does not report whether the marker ever arrived.
                    commandRead += ReadExisting();
                } while (commandRead.Contains("ER 000") == false && countReadData > 0);
            }
            catch (Exception ex)
            {
            }
        }

        /// <summary>
        /// Counts the queue without taking _thisLock, so the answer is a snapshot at the moment of
        /// the call.
        /// </summary>
        public bool IsEmptyCommandQueue()
        {
            try
            {
                if (CommandQueue.Count == 0)
                {
                    return true;
                }
                else
                    return false;
            }
            catch (Exception ex)
            {
                return false;
            }
        }

        /// <summary>
        /// XOR of every character except the last five, cast to a byte. The last five characters
        /// are assumed to be the space, up to three checksum digits and the trailing "\n" that the
        /// caller appends. Example: for "CD 1 2 045\n", the XOR covers only "CD 1 2". Throws if the
        /// string is shorter than five characters.
        /// </summary>
        internal static byte ComputeCastDatasetChecksum(string data)
        {
            char checksum = '\0';
            char[] datachar = data.ToCharArray(0, data.Length - 5);

            foreach (char value in datachar)
            {
                // Characters are XORed as 16-bit values and only the low byte is kept. For
                // example, 'C' (0x43) XOR 'D' (0x44) gives 0x07.
                checksum ^= value;
            }
            return (byte)checksum;
        }

        /// <summary>
        /// Every Manage...Result decoder below has the same shape. A fresh data object decodes the
        /// answer and is returned when DecodingData succeeds. Otherwise, or on any exception, the
        /// result is null.
        /// </summary>
        private object ManageProbeIdentificationResult(string answer)
        {
            try
            {
                ProbeIdentificationData probeIdentification = new ProbeIdentificationData();
                if (probeIdentification.DecodingData(answer))
                {
                    return probeIdentification;
                }
                else
                    return null;
            }
            catch (Exception ex)
            {
                return null;
            }
        }

        /// <summary>
        /// A blank answer fails. An answer containing "ER" fails unless it also contains "000"
        /// anywhere in the text.
        /// </summary>
        private bool ManageResultCheckError(string answer)
        {
            try
            {
                // Newlines are removed first, so a reply made only of empty reads, such as "\n\n",
                // counts as blank.
                string commandReceived = answer.Replace("\n", "");

                if (string.IsNullOrWhiteSpace(commandReceived))
                {
                    return false;
                }
                // For example, "ER 003" fails and "ER 000" passes. So does any text that contains
                // "ER" and has "000" anywhere, and any non-blank text without "ER".
                if ((commandReceived.Contains("ER") && !commandReceived.Contains("000")) == true)
                {
                    return false;
                }
                return true;
            }
            catch (Exception ex)
            {
                return false;
            }
        }

        private object ManageFirmwareReleaseResult(string answer)
        {
            try
            {
                FirmwareReleaseData firmwareRelease = new FirmwareReleaseData();
                if (firmwareRelease.DecodingData(answer))
                {
                    return firmwareRelease;
                }
                else
                    return null;
            }
            catch (Exception ex)
            {
                return null;
            }
        }

        private object ManageDeviceSerialNumberResult(string answer)
        {
            try
            {
                DeviceSerialNumberData deviceSerialNumber = new DeviceSerialNumberData();
                if (deviceSerialNumber.DecodingData(answer))
                {
                    return deviceSerialNumber;
                }
                else
                    return null;
            }
            catch (Exception ex)
            {
                return null;
            }
        }

        private object ManageDeviceHighSpeedResult(string answer)
        {
            try
            {
                ProbeAcknowledgeData acknowledge = new ProbeAcknowledgeData();
                // The speed changes only after the acknowledge decodes at the old speed. If the
                // port is not a SerialPort, the cast throws and the catch returns null.
                if (acknowledge.DecodingData(answer))
                {
                    ((SP.SerialPort)DataSourcePort).BaudRate = HSBaudRate;
                    return acknowledge;
                }
                else
                    return null;
            }
            catch (Exception ex)
            {
                return null;
            }
        }

        /// <summary>
        /// Decodes the reply as a plain acknowledge. The speed fallback happens in GetDeviceResult,
        /// not here.
        /// </summary>
        private object ManageVerifyBaudrateResult(string answer)
        {
            try
            {
                ProbeAcknowledgeData acknowledge = new ProbeAcknowledgeData();
                if (acknowledge.DecodingData(answer))
                {
                    return acknowledge;
                }
                else
                    return null;
            }
            catch (Exception ex)
            {
                return null;
            }
        }

        /// <summary>
        /// Also sets StopFromUser, which ends the retry loop of the command currently running.
        /// </summary>
        public void ClearCommandsQueue()
        {
            lock (_thisLock)
            {
                CommandQueue.Clear();
            }
            // Set outside the lock. ExecuteCommand clears it after its loop, so it ends only the
            // command in progress. CmdInQueque is left alone until the worker next finds the queue
            // empty and zeroes it.
            StopFromUser = true;
        }

        private object ManageBatterySmartResult(string answer)
        {
            try
            {
                BatterySmartData batterySmart = new BatterySmartData();
                if (batterySmart.DecodingData(answer))
                {
                    return batterySmart;
                }
                else
                    return null;
            }
            catch (Exception ex)
            {
                return null;
            }
        }

        private object ManageDeviceDataFormatResult(string answer)
        {
            try
            {
                DeviceDataFormatData deviceDataFormat = new DeviceDataFormatData();
                if (deviceDataFormat.DecodingData(answer))
                {
                    return deviceDataFormat;
                }
                else
                    return null;
            }
            catch (Exception ex)
            {
                return null;
            }
        }

        private object ManageDeviceMemoryStatusResult(string answer)
        {
            try
            {
                DeviceMemoryStatusData memoryStatus = new DeviceMemoryStatusData();
                if (memoryStatus.DecodingData(answer))
                {
                    return memoryStatus;
                }
                else
                    return null;
            }
            catch (Exception ex)
            {
                return null;
            }
        }

        private object ManageDeviceCastStatusResult(string answer)
        {
            try
            {
                DeviceCastStatusData castStatus = new DeviceCastStatusData();
                if (castStatus.DecodingData(answer))
                {
                    return castStatus;
                }
                else
                    return null;
            }
            catch (Exception ex)
            {
                return null;
            }
        }

        private object ManageDeviceSensorStatusResult(string answer)
        {
            try
            {
                // Decoding needs the running command's sensor-status parameter. Without it the
                // reply is rejected and the command fails.
                if (DataSourceCommand != null && DataSourceCommand.Parameters is DeviceSensorStatusCommandParameter)
                {
                    DeviceSensorStatusData dssd = new DeviceSensorStatusData(DataSourceCommand.Parameters as DeviceSensorStatusCommandParameter);
                    if (dssd.DecodingData(answer))
                    {
                        return dssd;
                    }
                }
                return null;
            }
            catch (Exception ex)
            {
                return null;
            }
        }

        private object ManageProbeAcknowledgeResult(string answer)
        {
            try
            {
                ProbeAcknowledgeData acknowledge = new ProbeAcknowledgeData();
                if (acknowledge.DecodingData(answer))
                {
                    return acknowledge;
                }
                else
                    return null;
            }
            catch (Exception ex)
            {
                return null;
            }
        }

        private object ManageDeviceSensorIdentifyResult(string answer)
        {
            try
            {
                if (DataSourceCommand != null && DataSourceCommand.Parameters is DeviceSensorIdentifyCommandParameter)
                {
                    DeviceSensorsIdentifyData deviceSensorsIdentifyData = new DeviceSensorsIdentifyData(DataSourceCommand.Parameters as DeviceSensorIdentifyCommandParameter);
                    if (deviceSensorsIdentifyData.DecodingData(answer))
                    {
                        return deviceSensorsIdentifyData;
                    }
                }
                return null;
            }
            catch (Exception ex)
            {
                return null;
            }
        }

        private object ManageTelemetryTestSSResult(string answer)
        {
            try
            {
                // TELEMETRYTESTSS uses the same data type as SENSORSIDENTIFY but its
                // telemetry-test decoding.
                if (DataSourceCommand != null && DataSourceCommand.Parameters is DeviceSensorIdentifyCommandParameter)
                {
                    DeviceSensorsIdentifyData dssId = new DeviceSensorsIdentifyData(DataSourceCommand.Parameters as DeviceSensorIdentifyCommandParameter);
                    if (dssId.DecodingDataTelemetryTest(answer))
                    {
                        return dssId;
                    }
                }
                return null;
            }
            catch (Exception ex)
            {
                return null;
            }
        }

        /// <summary>
        /// Builds "depth velocity" from a cast dataset line, using the positions of sensor codes in
        /// probeSensors. The value list starts six characters after the last ':' (the time's
        /// seconds field), and the trailing checksum is removed. Velocity falls back from "016" to
        /// "136" to "137". The result is empty when depth or any velocity code is missing.
        /// </summary>
        private string CreateSVPLine(string commandResult, List<string> probeSensors)
        {
            string svpLine = string.Empty;
            // LastIndexOf returns at least -1, so pos is always 5 or more and this check always
            // passes.
            int pos = commandResult.LastIndexOf(":") + 6;
            if (pos >= 0)
            {
                svpLine = commandResult.Substring(pos);
                // The last token, the checksum, is cut off before the values are split.
                svpLine = svpLine.Substring(0, svpLine.LastIndexOf(" "));
                List<string> values = new List<string>(svpLine.Split(' '));
                // Runs of spaces leave empty entries, and removing them keeps index n equal to the
                // n-th value.
                values.RemoveAll(x => string.IsNullOrEmpty(x));

                // For example, sensors ["000", "016"] with values ["12.5", "1500.3"] give "12.5
                // 1500.3".
                int depthIndex = probeSensors.IndexOf("000");
                int velocityIndex = probeSensors.IndexOf("016");
                if (velocityIndex == -1)
                {
                    velocityIndex = probeSensors.IndexOf("136");
                }
                if (velocityIndex == -1)
                {
                    velocityIndex = probeSensors.IndexOf("137");
                }

                svpLine = string.Empty;
                if (depthIndex >= 0 && velocityIndex >= 0)
                {
                    // Assumes the value order after the time matches the order in probeSensors. If
                    // the line holds fewer values than the sensor index, this throws.
                    svpLine = values[depthIndex] + " " + values[velocityIndex];
                }
            }
            return svpLine;
        }
    }
}
