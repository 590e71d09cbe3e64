/*
 * Writes a diagnostic log file of timestamped lines and can also pass each line on as a log event.
 * Start picks an unused file name, opens the writer and writes a header describing the assembly,
 * user, network, machine and registry settings. It then starts a one-second timer that runs
 * CheckRollover, which flushes the file and switches to a new file when the time period changes.
 * Write filters by level, turns the message into text, and WriteMessage writes it under the same
 * lock that Start, CheckRollover and Close use. All state is static, so Start must run before
 * anything reaches the file, and Close stops further file output.
 */
using System;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Reflection;
using System.Security.Principal;
using System.ServiceModel.Channels;
using System.Text;
using System.Threading;
using System.Xml;
using XdsObjects.Enums;
using File = System.IO.File;

internal class Log
{
        /// <summary>
        /// A single instance holds the writer, reached only through the static Writer property.
        /// </summary>
        private static Log instance = new Log();
        private StreamWriter writer;
        private static System.Threading.Timer flushTimer;
        /// <summary>
        /// Value of TimeCounter.Current() when the current file was started, compared with the
        /// current value in CheckRollover to detect a new period.
        /// </summary>
        private static int startPeriod;
        private static int rolloverInterval;
        private static bool isOpen;
        private static string logDirectory = "";
        private static XdsObjects.Enums.LogLevel logLevel = default(XdsObjects.Enums.LogLevel);

        private static StreamWriter Writer
        {
                get { return instance.writer; }
                set { instance.writer = value; }
        }

        internal static void Close(bool disposing)
        {
                // Cleared before taking the lock so that Write and CheckRollover, which test it,
                // stop using the file as early as possible.
                isOpen = false;
                lock (typeof(Log))
                {
                        if (Writer != null && Writer.BaseStream.CanWrite)
                        {
                                Writer.Close();
                                Writer = null;
                        }
                }
        }

        private static void WriteEntry(
          string label,
          string value)
        {
                var streamWriter = Writer;
                if (streamWriter == null)
                        return;
                // The label is padded and then cut to exactly 18 characters so values line up;
                // "Processors" gives "Processors        : 8", and longer labels are truncated.
                streamWriter.WriteLine((label + "                    ").Substring(0, 18) + ": " + value);
        }

        /// <summary>
        /// Timer callback that flushes the file once a second and starts a new file when the period
        /// changes.
        /// </summary>
        internal static void CheckRollover(object state)
        {
                lock (typeof(Log))
                {
                        if (Writer == null || !isOpen)
                                return;
                        // Rollover happens when the start and current values fall in different
                        // whole multiples of the interval; with an interval of 10, a start of 23
                        // (period 2) and a current value of 31 (period 3) it rolls over. An
                        // interval of 0 turns rollover off.
                        if (rolloverInterval != 0 &&
                            startPeriod / rolloverInterval != TimeCounter.Current() / rolloverInterval)
                        {
                                Writer.WriteLine("Log continues .......");
                                // Start is called while this lock is held; C# locks can be
                                // re-entered by the same thread, so its own lock on the same type
                                // does not block.
                                Start(logDirectory, logLevel, rolloverInterval);
                                Writer.WriteLine("Continuation Log .......");
                        }

                        Writer.Flush();
                }
        }

        internal static void Start(
          string directory,
          XdsObjects.Enums.LogLevel level,
          int interval)
        {
                // These are stored before the lock so that CheckRollover can call Start again with
                // the same settings.
                rolloverInterval = interval;
                startPeriod = TimeCounter.Current();
                logDirectory = directory;
                logLevel = level;
                lock (typeof(Log))
                {
                        try
                        {
                                // An empty directory means the current directory on Linux and the
                                // Personal folder on other platforms.
                                if (directory == "")
                                {
                                        if (XdsObjects.XdsGlobal.Platform == OperatingPlatform.Linux)
                                                directory = Environment.CurrentDirectory;
                                        else
                                                directory = Environment.GetFolderPath(Environment.SpecialFolder.Personal);
                                }

                                if (!directory.EndsWith(Path.DirectorySeparatorChar.ToString()))
                                        directory = directory + Path.DirectorySeparatorChar;
                                Directory.CreateDirectory(directory);
                                var num = 0;
                                isOpen = true;
                                string path;
                                // The timestamp is rebuilt on each pass and the counter goes up
                                // until a name is free, so a clash on "...0.log" moves on to
                                // "...1.log".
                                do
                                {
                                        path = directory + "XdsObjects." +
                                               DateTime.Now.ToString("yyyyMMdd.HHmmss.fffff") +
                                               "." +
                                               num.ToString() +
                                               ".log";
                                        ++num;
                                } while (File.Exists(path));

                                // Passed by reference because OpenWriter may switch to a different
                                // directory and update the path.
                                OpenWriter(ref path);
                                Writer.AutoFlush = true;
                                GC.SuppressFinalize(Writer);
                                Writer.WriteLine("XdsObjects Log");
                                WriteEntry("Full Version ", Assembly.GetExecutingAssembly().ToString());
                                WriteEntry("Assembly Version",
                                  Assembly.GetExecutingAssembly().GetName().Version.ToString());
                                // Falls back to "Unknown" when the file-version attribute is
                                // missing or cannot be read.
                                string fileVersion = "Unknown";
                                try
                                {
                                        var customAttribute =
                                          Attribute.GetCustomAttribute(Assembly.GetExecutingAssembly(),
                                                                       typeof(
                                                                         AssemblyFileVersionAttribute),
                                                                       false) as
                                            AssemblyFileVersionAttribute;
                                        if (customAttribute != null)
                                                fileVersion = customAttribute.Version;
                                }
                                catch
                                {
                                        fileVersion = "Unknown";
                                }

                                WriteEntry("File Version", fileVersion);
                                WriteEntry("DLL directory",
                                  Path.GetDirectoryName(Assembly.GetExecutingAssembly().Location));
                                WriteEntry("Effective User", WindowsIdentity.GetCurrent().Name);
                                WriteEntry("Has admin rights", XdsObjects.XdsGlobal.IsAdmin.ToString());
                                if (IsVirtualMachine())
                                        WriteEntry("Running on VM", "True");
                                try
                                {
                                        var addresses = Dns.GetHostEntry(Dns.GetHostName()).AddressList;
                                        for (var index = 0; index < addresses.Length; ++index)
                                        {
                                                var address = addresses[index];
                                                // Only IPv4 and IPv6 addresses are listed; any
                                                // failure to resolve the host name records a single
                                                // "Unobtainable" entry.
                                                if (address.AddressFamily == AddressFamily.InterNetwork ||
                                                    address.AddressFamily == AddressFamily.InterNetworkV6)
                                                        WriteEntry("Local IP: ", address.ToString());
                                        }
                                }
                                catch (Exception)
                                {
                                        WriteEntry("Local IP: ", "Unobtainable");
                                }

                                WriteEntry("Architecture", Environment.OSVersion.VersionString);
                                // The pointer size gives the process mode, so 8 bytes gives "64
                                // Bit".
                                WriteEntry("Mode", (IntPtr.Size * 8).ToString() + " Bit");
                                WriteEntry("Processors", Environment.ProcessorCount.ToString());
                                foreach (var keyValuePair in XdsObjects.XdsGlobal.RegStrings)
                                        WriteEntry("REG String", keyValuePair.Key + " = " + keyValuePair.Value);
                                foreach (var keyValuePair in XdsObjects.XdsGlobal.RegWords)
                                        WriteEntry("REG Word",
                                          keyValuePair.Key + " = " + keyValuePair.Value.ToString());
                                // Starts the timer after one second and repeats it every second,
                                // running CheckRollover on a thread-pool thread.
                                flushTimer = new System.Threading.Timer(CheckRollover, null, 1000, 1000);
                                Writer.Flush();
                        }
                        catch
                        {
                                // If setup fails before a writer exists, WriteEntry does nothing,
                                // so this line appears only when the file was already opened.
                                WriteEntry("Local system information: ", "Unobtainable");
                        }
                }
        }

        /// <summary>
        /// Returns true when the machine's manufacturer or model, or the Linux hardware-info text,
        /// contains any of the listed names. Other platforms, and any exception during the check,
        /// give false.
        /// </summary>
        internal static bool IsVirtualMachine()
        {
                var names = new[]
                              {"VirtualBox", "Oracle", "VMware", "QEMU", "VBOX",
                              "Parallels"};
                try
                {
                        var platform = XdsObjects.XdsGlobal.Platform;
                        if (platform == OperatingPlatform.Windows)
                        {
                                using (var results =
                                  new System.Management.ManagementObjectSearcher(
                                    "Select * from Win32_ComputerSystem").Get())
                                {
                                        foreach (var managementBaseObject in results)
                                        {
                                                var manufacturer = managementBaseObject["Manufacturer"].ToString();
                                                var model = managementBaseObject["Model"].ToString();
                                                // A plain substring match, so it is case-sensitive
                                                // and "VBOX" does not match "VBox".
                                                foreach (var name in names)
                                                        if (manufacturer.Contains(name) || model.Contains(name))
                                                                return true;
                                        }
                                }
                        }
                        else if (platform == OperatingPlatform.Linux)
                        {
                                foreach (var file in SystemFiles.HardwareInfoFiles)
                                {
                                        var content = SystemFiles.ReadText(file, "");
                                        if (names.Any(name => content.Contains(name)))
                                                return true;
                                }
                        }
                }
                catch (Exception)
                {
                }

                return false;
        }

        /// <summary>
        /// If the chosen directory is not writable, the same file name is tried in the current
        /// directory; a second failure goes to Start's catch.
        /// </summary>
        private static void OpenWriter(
          ref string path)
        {
                try
                {
                        Writer = new StreamWriter(path);
                }
                catch (UnauthorizedAccessException)
                {
                        path = Path.Combine(Environment.CurrentDirectory, Path.GetFileName(path));
                        Writer = new StreamWriter(path);
                }
        }

        internal static void Write(
          XdsObjects.Enums.LogLevel level,
          object message)
        {
                // The file only gets the message if the configured level and the requested level
                // share at least one flag bit.
                var toFile = Writer != null && isOpen && (logLevel & level) > 0;
                var toEvent = XdsObjects.XdsGlobal.IsLogEventWanted(level);
                if (!(toFile || toEvent))
                        return;
                // Array messages are treated as byte arrays and decoded as ASCII text.
                if (message.GetType().IsArray)
                {
                        WriteMessage(level, Writer, "    " + Encoding.ASCII.GetString((byte[]) message),
                          toFile, toEvent);
                        return;
                }

                // A WCF message is written out as indented XML; the leading line break starts the
                // XML on its own line below the timestamp.
                if (message is Message)
                {
                        var soapMessage = (Message) message;
                        var stringWriter = new StringWriter();
                        var xmlTextWriter = new XmlTextWriter(stringWriter);
                        xmlTextWriter.Formatting = Formatting.Indented;
                        soapMessage.WriteMessage(xmlTextWriter);
                        xmlTextWriter.Flush();
                        xmlTextWriter.Close();
                        WriteMessage(level,
                          Writer,
                          "\r\n" + stringWriter,
                          toFile,
                          toEvent);
                }
                else
                        WriteMessage(level, Writer, "    " + message, toFile, toEvent);
        }

        private static void WriteMessage(
          XdsObjects.Enums.LogLevel level,
          StreamWriter target,
          string text,
          bool toFile,
          bool toEvent)
        {
                // The time is added with no separator, so the four-space or line-break prefix that
                // Write adds is what keeps it apart from the text.
                var time = DateTime.Now.ToString("HH:mm:ss");
                if (toFile)
                {
                        // Uses the same lock as Start and Close so a line cannot be written while
                        // the writer is being swapped or closed.
                        lock (typeof(Log))
                        {
                                target.WriteLine(time + text);
                        }
                }

                // The event is raised outside the lock and receives the same timestamped text as
                // the file.
                if (toEvent)
                        XdsObjects.XdsGlobal.RaiseLogEvent(level, time + text);
        }

        internal static void LogMachineId(
          string name,
          string value)
        {
                // Machine-ID details are logged only when the LogMachineIDInfo registry word is
                // nonzero.
                if (XdsObjects.XdsGlobal.GetRegWord("LogMachineIDInfo", 0) == 0)
                        return;
                // An empty value logs the name alone; otherwise it logs "name=value".
                Write(XdsObjects.Enums.LogLevel.Information,
                  name + (value == string.Empty ? string.Empty : "=" + value));
        }
}
