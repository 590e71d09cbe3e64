/*
 * Writes timestamped diagnostic lines to a log file and raises them as log events through
 * XdsGlobal. Start must run before anything reaches the file. It creates a uniquely named file,
 * writes a header and starts a one-second timer. The timer's OnTimer callback flushes the writer
 * and, once a rollover period boundary is crossed, calls Start again to continue in a new file.
 * Log filters by level and formats the item, and Write sends the line on. The writer and settings
 * are static state shared across threads, guarded by locking on the Logger type.
 */
using System;
using System.IO;
using System.Reflection;
using System.Security.Principal;
using XdsObjects;
using XdsObjects.Enums;
using System.Threading;
using System.ServiceModel.Channels;
using System.Xml;

internal class Logger {
    /// <summary>
    /// The writer lives on this single instance and is reached only through the static Writer
    /// property.
    /// </summary>
    private static Logger instance = new Logger();
    private StreamWriter writer;

    /// <summary>
    /// Bit flags: an item goes to the file only if its level shares at least one bit with these.
    /// </summary>
    private static LogLevel fileLevel;
    private static Timer timer = null;
    /// <summary>
    /// Tick count since day start when the current file was opened; divided by rolloverTicks it
    /// gives that file's rollover period.
    /// </summary>
    private static int startTicks = 0;
    /// <summary>
    /// Zero disables rollover in OnTimer.
    /// </summary>
    private static int rolloverTicks = 0;
    private static bool active = false;
    /// <summary>
    /// Saved by Start so that OnTimer can reopen a file with the same settings.
    /// </summary>
    private static string logFolder = "";
    private static LogLevel startLevel;

    private static StreamWriter Writer {
        get {
            return instance.writer;
        }
        set {
            instance.writer = value;
        }
    }

    /// <summary>
    /// Close the log
    /// </summary>
    internal static void
        Close(bool stayActive) {
        // Cleared first so that Log and OnTimer stop using the writer.
        active = false;
        lock ( typeof( Logger )) {
            if (Writer != null && Writer. BaseStream. CanWrite)
            {
                Writer.Close();
                Writer = null;
            }
        }
    }

    private static void WriteHeader(string name, string value) {
        if (Writer != null) {
            // Pads the name with spaces and cuts it to 18 characters so the colons line up; longer
            // names are truncated.
            Writer.WriteLine((name + "                    ").Substring(0, 18) + ": " + value);
        }
    }

    /// <summary>
    /// Timer callback: flushes the log file and continues in a new file once the rollover period has passed (lock to the whole class)
    /// </summary>
    internal static void OnTimer(object state) {
        lock ( typeof( Logger )) {
            if (Writer == null)
                return;

            if (!active)
                return;

            // Rolls over when start and current ticks fall in different periods, e.g.
            // rolloverTicks 100, start 250 (period 2), now 310 (period 3).
            if (rolloverTicks != 0 && startTicks / rolloverTicks != DateTimeHelp.SystemTicksSinceDayStart() / rolloverTicks) {
                // Written to the old file, because Start then replaces the writer, so the next
                // line lands in the new file.
                Writer.WriteLine("Log continues .......");
                Start(logFolder, startLevel, rolloverTicks);
                Writer.WriteLine("Continuation Log .......");
            }

            Writer.Flush();
        }
    }

    /// <summary>
    /// Creates a new log file, writes its header and flushes it
    /// </summary>
    internal static void Start(string folder, LogLevel level, int rolloverInterval)
    {
        // Saved before the empty-folder default below is applied, so a rollover resolves the
        // default folder again.
        logFolder = folder;
        startLevel = level;

        lock (typeof(Logger))
        {
            fileLevel = level;
            rolloverTicks = rolloverInterval;
            startTicks = (int)DateTimeHelp.SystemTicksSinceDayStart();

            if (folder == "")
                folder = Environment.GetFolderPath(Environment.SpecialFolder.Personal);

            if (!folder.EndsWith(Path.DirectorySeparatorChar.ToString()))
                folder += Path.DirectorySeparatorChar;

            Directory.CreateDirectory(folder);

            int managedThreadId = 0;
            active = true;
            string LogFileName;
            // Increments the counter until the timestamped name is unused, so two starts in the
            // same instant get separate files.
            do
            {
                LogFileName = folder + "XdsObjects." + DateTime.Now.ToString("yyyyMMdd.HHmmss.fffff") + "." + managedThreadId.ToString() + ".log";
                managedThreadId++;
            } while (System.IO.File.Exists(LogFileName));

            Writer = new StreamWriter(LogFileName);
            Writer.AutoFlush = true;

            GC.SuppressFinalize(Writer);

            Writer.WriteLine("XdsObjects Log");
            WriteHeader("Full Version ", Assembly.GetExecutingAssembly().ToString());
            WriteHeader("Assembly Version", Assembly.GetExecutingAssembly().GetName().Version.ToString());

            string fileVersion;
            // A missing attribute makes versionAttribute null; reading Version then throws, and
            // the catch records Unknown.
            try
            {
                AssemblyFileVersionAttribute versionAttribute = Attribute.GetCustomAttribute(Assembly.GetExecutingAssembly(), typeof(AssemblyFileVersionAttribute), false) as AssemblyFileVersionAttribute;
                fileVersion = versionAttribute.Version;
            }
            catch
            {
                fileVersion = "Unknown";
            }

            WriteHeader("File Version", fileVersion);
            WriteHeader("DLL directory", Path.GetDirectoryName(Assembly.GetExecutingAssembly().Location));
            if (WindowsIdentity.GetCurrent() != null)
                WriteHeader("Effective User", WindowsIdentity.GetCurrent().Name);
            WriteHeader("Architecture", Environment.OSVersion.VersionString);
            // Pointer size in bits: 64 in a 64-bit process, 32 in a 32-bit one.
            WriteHeader("Mode", (IntPtr.Size * 8).ToString() + " Bit");

            // Calls OnTimer after one second and then every second.
            timer = new System.Threading.Timer(new TimerCallback(OnTimer), null, 1000, 1000);

            Writer.Flush();
        }
    }

    /// <summary>
    /// Logs an item to the log file and/or passes it on as a log event
    /// </summary>
    internal static void Log(LogLevel level, object item) {
        bool toFile = Writer != null && active && (fileLevel & level) > 0;
        bool toEvent = XdsGlobal.IsLogEventEnabled(level);

        // Skips formatting when neither the file nor the event wants this level.
        if (!toFile && !toEvent)
            return;

        // Messages are serialized as indented XML and start on a new line.
        if (item is System.ServiceModel.Channels.Message) {
            Message message = (System.ServiceModel.Channels.Message)item;
            StringWriter text = new StringWriter();
            XmlTextWriter xmlWriter = new XmlTextWriter(text);
            xmlWriter.Formatting = Formatting.Indented;
            message.WriteMessage(xmlWriter);
            xmlWriter.Flush();
            xmlWriter.Close();

            Write(level, Writer, "\r\n" + text.ToString(), toFile, toEvent);
            return;
        }

        // Array items are cast to bytes and decoded as ASCII.
        if (item.GetType().IsArray) {
            string text = System.Text.Encoding.ASCII.GetString((Byte[])item);
            Write(level, Writer, "    " + text, toFile, toEvent);
            return;
        }

        Write(level, Writer, "    " + item.ToString(), toFile, toEvent);
    }

    private static void Write(LogLevel level, StreamWriter target, string line, bool toFile, bool toEvent) {
        // Every line is prefixed with the local time as HH:mm:ss.
        DateTime now = DateTime.Now;
        string time = now.ToString("HH:mm:ss");

        if (toFile) {
            lock (typeof(Logger)) {
                // Rechecked under the lock because Close or a rollover may have run after Log
                // tested these.
                if (Writer != null && active)
                    Writer.WriteLine(time + line);
            }
        }

        // The event is raised outside the lock.
        if (toEvent)
            XdsGlobal.RaiseLogEvent(level, time + line);
    }
}
