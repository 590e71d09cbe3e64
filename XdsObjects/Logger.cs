/*
 * Writes a diagnostic log file that starts with a header of assembly, user, machine and network
 * details, then receives leveled entries from Write. Start picks the folder and a file name that
 * does not yet exist, opens the writer, writes the header and starts a one-second timer. TimerTick
 * flushes the file and, when the continuation period rolls over, calls Start again to continue in
 * a new file. Each entry can also be raised as an event through XdsGlobal, independently of
 * whether the file accepts it. Start, TimerTick, Close and file writes all lock on typeof(Logger).
 */
using System;
using System.IO;
using System.Linq;
using System.Management;
using System.Net;
using System.Net.Sockets;
using System.Reflection;
using System.Security.Principal;
using System.ServiceModel.Channels;
using System.Text;
using System.Threading;
using System.Xml;
using XdsObjects.Enums;

namespace XdsObjects
{
    internal class Logger
    {
        /// <summary>
        /// The only instance; it holds the writer, while every other piece of state is static.
        /// </summary>
        static Logger instance = new Logger();

        private StreamWriter writer;
        private static Timer timer;
        private static int startTicks;
        /// <summary>
        /// Rollover period as passed to Start; zero turns rollover off.
        /// </summary>
        private static int continuation;
        /// <summary>
        /// Cleared by Close before it takes the lock, so Write stops choosing the file even while
        /// Close waits.
        /// </summary>
        private static bool enabled;
        private static string fileName = "";
        private static LogLevel logLevel = default(LogLevel);

        private static StreamWriter Writer
        {
            get
            {
                return instance.writer;
            }
            set
            {
                instance.writer = value;
            }
        }

        internal static void Close(bool dispose)
        {
            enabled = false;

            lock (typeof(Logger))
            {
                if (Writer == null)
                    return;

                // A writer whose stream can no longer write is left as it is rather than closed
                // again.
                if (!Writer.BaseStream.CanWrite)
                    return;

                Writer.Close();
                Writer = null;
            }
        }

        private static void WriteInfo(string name, string value)
        {
            // Pads or cuts the name to 18 characters so values line up: "Mode" becomes "Mode" plus
            // 14 spaces, then ": 64 Bit". Longer names are cut at 18. Nothing is written while
            // Writer is null.
            Writer?.WriteLine((name + "                    ").Substring(0, 18) + ": " + value);
        }

        internal static void TimerTick(object state)
        {
            lock (typeof(Logger))
            {
                if (Writer == null)
                    return;

                if (!enabled)
                    return;

                // Rollover happens when integer division by the period gives a new bucket. With
                // period 60 and startTicks 125, the bucket is 2; once the time value reaches 180
                // it is 3, so a new file is started. Start resets startTicks, so the next rollover
                // waits for the bucket after that. The lock is reentrant, so calling Start here
                // does not deadlock.
                if (continuation != 0 && (startTicks / continuation) != (Utilities.GetTimeInMinutes() / continuation))
                {
                    Writer.WriteLine("Log continues .......");
                    Start(fileName, logLevel, continuation);
                    Writer.WriteLine("Continuation Log .......");
                }

                Writer.Flush();
            }
        }

        internal static void Start(string folder, LogLevel level, int period)
        {
            // These fields are set before the lock so a later rollover can reuse the same folder,
            // level and period.
            continuation = period;
            startTicks = Utilities.GetTimeInMinutes();
            fileName = folder;
            logLevel = level;

            lock (typeof(Logger))
            {
                try
                {
                    // An empty folder means the current directory on Linux and the user's personal
                    // folder on other platforms.
                    if (folder == "")
                    {
                        if (XdsGlobal.Platform == OperatingPlatform.Linux)
                            folder = Environment.CurrentDirectory;
                        else
                            folder = Environment.GetFolderPath(Environment.SpecialFolder.Personal);
                    }

                    if (!folder.EndsWith(Path.DirectorySeparatorChar.ToString()))
                        folder = folder + Path.DirectorySeparatorChar.ToString();

                    Directory.CreateDirectory(folder);
                    var index = 0;
                    // Set before the writer is opened. If opening fails, Write still tests Writer
                    // for null, so nothing reaches the file.
                    enabled = true;
                    string path;
                    // The timestamp is read again on each pass and index rises, so the loop ends
                    // at the first name that does not exist yet.
                    while (true)
                    {
                        path = folder + "XdsObjects." + DateTime.Now.ToString("yyyyMMdd.HHmmss.fffff") + "." + index + ".log";
                        index++;
                        if (!File.Exists(path)) break;
                    }

                    // Passed by ref because OpenWriter may move the file to the current directory.
                    OpenWriter(ref path);

                    Writer.AutoFlush = true;
                    GC.SuppressFinalize(Writer);

                    Writer.WriteLine("XdsObjects Log");

                    WriteInfo("Full Version ", Assembly.GetExecutingAssembly().ToString());
                    WriteInfo("Assembly Version", Assembly.GetExecutingAssembly().GetName().Version.ToString());

                    string x = "Unknown";
                    try
                    {
                        var fileVersionAttribute = Attribute.GetCustomAttribute(Assembly.GetExecutingAssembly(),
                            typeof(AssemblyFileVersionAttribute), false) as AssemblyFileVersionAttribute;
                        if (fileVersionAttribute != null)
                            x = fileVersionAttribute.Version;
                    }
                    catch
                    {
                        x = "Unknown";
                    }
                    WriteInfo("File Version", x);

                    WriteInfo("DLL directory", Path.GetDirectoryName(Assembly.GetExecutingAssembly().Location));
                    WriteInfo("Effective User", WindowsIdentity.GetCurrent().Name);

                    WriteInfo("Has admin rights", XdsGlobal.IsAdmin.ToString());

                    if (IsVirtualMachine())
                    {
                        WriteInfo("Running on VM", "True");
                    }

                    try
                    {
                        // Every IPv4 and IPv6 address of the host gets its own line. Any failure
                        // in the lookup writes one "Unobtainable" line instead.
                        IPAddress[] addresses = Dns.GetHostEntry(Dns.GetHostName()).AddressList;
                        for (int i = 0; i < addresses.Length; i++)
                        {
                            var ip = addresses[i];

                            if (ip.AddressFamily == AddressFamily.InterNetwork || ip.AddressFamily == AddressFamily.InterNetworkV6)
                            {
                                WriteInfo("Local IP: ", ip.ToString());
                            }
                        }
                    }
                    catch (Exception)
                    {
                        WriteInfo("Local IP: ", "Unobtainable");
                    }

                    WriteInfo("Architecture", Environment.OSVersion.VersionString);
                    WriteInfo("Mode", (IntPtr.Size * 8).ToString() + " Bit");
                    WriteInfo("Processors", Environment.ProcessorCount.ToString());

                    foreach (var entry in XdsGlobal.RegStrings)
                    {
                        WriteInfo("REG String", entry.Key + " = " + entry.Value);
                    }

                    foreach (var entry in XdsGlobal.RegWords)
                    {
                        WriteInfo("REG Word", entry.Key + " = " + entry.Value.ToString());
                    }

                    // Fires after one second and then every second. TimerTick flushes the file and
                    // checks for rollover.
                    timer = new Timer(TimerTick, null, 1000, 1000);
                    Writer.Flush();
                }
                catch
                {
                    // Any failure in the setup lands here. If the writer never opened, WriteInfo
                    // writes nothing.
                    WriteInfo("Local system information: ", "Unobtainable");
                }
            }
        }

        internal static bool IsVirtualMachine()
        {
            // A match is any of these strings as a substring of the values checked.
            string[] vmsig = { "VirtualBox", "Oracle", "VMware", "QEMU", "VBOX", "Parallels" };

            try
            {
                OperatingPlatform mode = XdsGlobal.Platform;

                // For the default platform value, WMI is asked for the computer's manufacturer and
                // model. On Linux, the output of each HardwareTools command is checked instead.
                if (mode == default(OperatingPlatform))
                {
                    using (ManagementObjectCollection collection = new ManagementObjectSearcher("Select * from Win32_ComputerSystem").Get())
                    {
                        foreach (ManagementBaseObject item in collection)
                        {
                            string manufacturer = item["Manufacturer"].ToString();
                            string model = item["Model"].ToString();

                            foreach (string name in vmsig)
                            {
                                if (manufacturer.Contains(name) || model.Contains(name))
                                    return true;
                            }
                        }
                    }
                }
                else if (mode == OperatingPlatform.Linux)
                {
                    string[] keys = MachineInfo.HardwareTools;

                    for (int count = 0; count < keys.Length; count++)
                    {
                        string value = MachineInfo.RunCommand(keys[count], "");

                        if (vmsig.Any(f => value.Contains(f)))
                            return true;
                    }
                }
            }
            catch (Exception)
            {
                // WMI failed. inconclusive
            }

            // Other platforms, no match and any exception all give false.
            return false;
        }

        private static void OpenWriter(ref string path)
        {
            try
            {
                Writer = new StreamWriter(path);
            }
            catch (UnauthorizedAccessException)
            {
                // Only an access error falls back to the current directory, keeping the same file
                // name. A second failure is thrown back to Start's catch.
                path = Path.Combine(Environment.CurrentDirectory, Path.GetFileName(path));
                Writer = new StreamWriter(path);
            }
        }

        internal static void Write(LogLevel level, object data)
        {
            // The file test uses the configured level as a bitmask. With logLevel 5 (bits 1 and
            // 4), level 4 gives 5 & 4 = 4 and is written, while level 2 gives 0 and is skipped.
            // The event path has its own test, so an entry can go to either target, both or
            // neither.
            bool toFile = Writer != null && enabled && ((int)logLevel & (int)level) > 0;
            bool toGlobal = XdsGlobal.IsLogEventEnabled(level);

            if (!(toFile | toGlobal))
                return;

            // Array data is cast to byte[] and decoded as ASCII text.
            if (data.GetType().IsArray)
            {
                WriteLine(level, Writer, "    " + Encoding.ASCII.GetString((byte[])data), toFile, toGlobal);
                return;
            }

            // SOAP debug
            if (data is Message)
            {
                // Writes the SOAP message as indented XML into a string. The leading line break
                // puts the XML below the timestamp.
                StringWriter y = new StringWriter();
                XmlTextWriter x = new XmlTextWriter(y);
                x.Formatting = System.Xml.Formatting.Indented;
                ((Message)data).WriteMessage(x);
                x.Flush();
                x.Close();

                WriteLine(level, Writer, "\r\n" + y, toFile, toGlobal);
                return;
            }

            WriteLine(level, Writer, "    " + data, toFile, toGlobal);
        }

        private static void WriteLine(LogLevel level, StreamWriter target, string text, bool toFile, bool toGlobal)
        {
            // The time has no separator, so the text's own leading spaces or line break set it
            // apart, for example "08:15:02    text".
            string time = DateTime.Now.ToString("HH:mm:ss");

            if (toFile)
            {
                lock (typeof(Logger))
                {
                    target.WriteLine(time + text);
                }
            }

            if (toGlobal)
            {
                XdsGlobal.RaiseLogEvent(level, time + text);
            }
        }

        internal static void LogMachineInfo(string name, string value)
        {
            // Does nothing unless the registry word LogMachineIDInfo is non-zero. An empty value
            // logs the name alone, and any other value logs "name=value".
            if (XdsGlobal.GetRegWord("LogMachineIDInfo", 0) == 0)
                return;

            Write(LogLevel.Information, name + (value == string.Empty ? string.Empty : "=" + value));
        }
    }
}
