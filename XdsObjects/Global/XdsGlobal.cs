using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Numerics;
using System.Reflection;
using System.Security.Principal;
using Microsoft.Win32;
using XdsObjects.Enums;
using HttpProvider = ValreTix.Security.Enums.HttpProvider;

namespace XdsObjects
{
    /// <summary>
    /// Settings and services shared by the whole toolkit
    /// </summary>
    public static class XdsGlobal
    {
        // Registry key (under HKEY_CURRENT_USER and HKEY_LOCAL_MACHINE) holding the toolkit's optional settings
        private const string SettingsKey = @"Software\ValreTix\XdsObjects";

        private static HttpProvider httpProvider = HttpProvider.Windows;
        private static TimeSpan? timeout;
        private static bool treatErrorsAsExceptions;
        private static string defaultLanguage = "en-US";
        private static string productName = "XdsObjects";
        private static string signingLicensePrefix;
        private static string includedStyleSheet = "";
        private static bool useQuotesForDateTimeInQueries;
        private static LogLevel logEventLevel = LogLevel.Errors | LogLevel.Warnings | LogLevel.Information | LogLevel.ContentSummary;
        private static readonly OperatingPlatform platform = DetectPlatform();
        private static string fileVersion;

        #region Settings

        /// <summary>
        /// The HTTP implementation used for web services when the endpoint's security does not name one.
        /// Defaults to the framework's own provider (HttpProvider.Windows).
        /// </summary>
        public static HttpProvider HttpProvider
        {
            get { return httpProvider; }
            set { httpProvider = value; }
        }

        /// <summary>
        /// Send timeout for web service calls; null leaves the binding's default
        /// </summary>
        public static TimeSpan? Timeout
        {
            get { return timeout; }
            set { timeout = value; }
        }

        /// <summary>
        /// Initial value of XdsDomain.TreatErrorsAsExceptions for new domains
        /// </summary>
        public static bool TreatErrorsAsExceptions
        {
            get { return treatErrorsAsExceptions; }
            set { treatErrorsAsExceptions = value; }
        }

        /// <summary>
        /// Language code used for localized strings that do not give one. Defaults to "en-US".
        /// </summary>
        public static string DefaultLanguage
        {
            get { return defaultLanguage; }
            set { defaultLanguage = value; }
        }

        /// <summary>
        /// Product name shown in the licensing messages
        /// </summary>
        public static string ProductName
        {
            get { return productName; }
            set { productName = value; }
        }

        /// <summary>
        /// When set, signature licence files are looked for as &lt;assembly&gt;.&lt;prefix&gt;.lic instead of &lt;assembly&gt;.lic
        /// </summary>
        public static string SigningLicensePrefix
        {
            get { return signingLicensePrefix; }
            set { signingLicensePrefix = value; }
        }

        /// <summary>
        /// Path of a style sheet file the document viewer copies beside the documents it shows
        /// </summary>
        public static string IncludedStyleSheet
        {
            get { return includedStyleSheet; }
            set { includedStyleSheet = value; }
        }

        /// <summary>
        /// When true, date/time parameters of stored queries are sent in quotes like string parameters
        /// </summary>
        public static bool UseQuotesForDateTimeInQueries
        {
            get { return useQuotesForDateTimeInQueries; }
            set { useQuotesForDateTimeInQueries = value; }
        }

        /// <summary>
        /// The file version of the toolkit
        /// </summary>
        public static string FileVersion
        {
            get
            {
                if (fileVersion == null)
                {
                    Assembly assembly = typeof(XdsGlobal).Assembly;
                    AssemblyFileVersionAttribute attribute = Attribute.GetCustomAttribute(assembly, typeof(AssemblyFileVersionAttribute), false) as AssemblyFileVersionAttribute;
                    fileVersion = attribute != null ? attribute.Version : assembly.GetName().Version.ToString();
                }
                return fileVersion;
            }
        }

        /// <summary>
        /// The operating system family the toolkit runs on
        /// </summary>
        internal static OperatingPlatform Platform
        {
            get { return platform; }
        }

        /// <summary>
        /// True when the process runs with administrator (Windows) or root (Unix) rights
        /// </summary>
        internal static bool IsAdmin
        {
            get
            {
                try
                {
                    if (platform == OperatingPlatform.Linux)
                        return Environment.UserName == "root";
                    using (WindowsIdentity identity = WindowsIdentity.GetCurrent())
                        return new WindowsPrincipal(identity).IsInRole(WindowsBuiltInRole.Administrator);
                }
                catch (Exception)
                {
                    return false;
                }
            }
        }

        private static OperatingPlatform DetectPlatform()
        {
            switch (Environment.OSVersion.Platform)
            {
                case PlatformID.Unix:
                case PlatformID.MacOSX:
                case (PlatformID)128:
                    return OperatingPlatform.Linux;
                default:
                    return OperatingPlatform.Windows;
            }
        }

        #endregion

        #region Logging

        /// <summary>
        /// Receives log lines as they are written
        /// </summary>
        /// <param name="level">the level of the line</param>
        /// <param name="text">the time-stamped text</param>
        public delegate void LogEventHandler(LogLevel level, string text);

        /// <summary>
        /// Raised for each log line whose level is in LogEventLevel
        /// </summary>
        public static event LogEventHandler LogEvent;

        /// <summary>
        /// The levels passed to LogEvent
        /// </summary>
        public static LogLevel LogEventLevel
        {
            get { return logEventLevel; }
            set { logEventLevel = value; }
        }

        /// <summary>
        /// Logs a line (or a byte array, as ASCII) at Information level
        /// </summary>
        internal static void Log(object item)
        {
            Logger.Write(LogLevel.Information, item);
        }

        /// <summary>
        /// Logs a line, a byte array or a SOAP message
        /// </summary>
        internal static void Log(LogLevel level, object item)
        {
            Logger.Write(level, item);
        }

        /// <summary>
        /// True when a line of this level goes to LogEvent
        /// </summary>
        internal static bool IsLogEventEnabled(LogLevel level)
        {
            return LogEvent != null && (logEventLevel & level) != 0;
        }

        /// <summary>
        /// Passes a log line to LogEvent
        /// </summary>
        internal static void RaiseLogEvent(LogLevel level, string text)
        {
            LogEventHandler handler = LogEvent;
            if (handler == null)
                return;
            try
            {
                handler(level, text);
            }
            catch (Exception)
            {
                // a failing handler must not break the operation being logged
            }
        }

        #endregion

        #region Registry settings

        /// <summary>
        /// A DWORD setting from HKCU (first) or HKLM \Software\ValreTix\XdsObjects
        /// </summary>
        internal static int GetRegWord(string name, int defaultValue)
        {
            foreach (RegistryKey root in SettingsRoots())
            {
                try
                {
                    using (RegistryKey key = root.OpenSubKey(SettingsKey))
                    {
                        object value = key == null ? null : key.GetValue(name);
                        if (value is int)
                            return (int)value;
                        if (value is long)
                            return (int)(long)value;
                        int parsed;
                        if (value is string && int.TryParse((string)value, NumberStyles.Integer, CultureInfo.InvariantCulture, out parsed))
                            return parsed;
                    }
                }
                catch (Exception)
                {
                    // unreadable key: try the next one
                }
            }
            return defaultValue;
        }

        /// <summary>
        /// All string settings (HKCU and HKLM)
        /// </summary>
        internal static List<KeyValuePair<string, string>> RegStrings
        {
            get
            {
                List<KeyValuePair<string, string>> list = new List<KeyValuePair<string, string>>();
                foreach (KeyValuePair<string, object> entry in RegValues())
                {
                    if (entry.Value is string)
                        list.Add(new KeyValuePair<string, string>(entry.Key, (string)entry.Value));
                }
                return list;
            }
        }

        /// <summary>
        /// All DWORD settings (HKCU and HKLM)
        /// </summary>
        internal static List<KeyValuePair<string, int>> RegWords
        {
            get
            {
                List<KeyValuePair<string, int>> list = new List<KeyValuePair<string, int>>();
                foreach (KeyValuePair<string, object> entry in RegValues())
                {
                    if (entry.Value is int)
                        list.Add(new KeyValuePair<string, int>(entry.Key, (int)entry.Value));
                }
                return list;
            }
        }

        private static RegistryKey[] SettingsRoots()
        {
            return new RegistryKey[] { Registry.CurrentUser, Registry.LocalMachine };
        }

        private static List<KeyValuePair<string, object>> RegValues()
        {
            List<KeyValuePair<string, object>> values = new List<KeyValuePair<string, object>>();
            foreach (RegistryKey root in SettingsRoots())
            {
                try
                {
                    using (RegistryKey key = root.OpenSubKey(SettingsKey))
                    {
                        if (key == null)
                            continue;
                        foreach (string name in key.GetValueNames())
                            values.Add(new KeyValuePair<string, object>(root.Name + "\\" + name, key.GetValue(name)));
                    }
                }
                catch (Exception)
                {
                    // unreadable key: skip it
                }
            }
            return values;
        }

        #endregion

        #region Conversions

        /// <summary>
        /// The urn:uuid: string of an XDS scheme or node
        /// </summary>
        internal static string Stringify(Uuid id)
        {
            return UuidHelper.ToUrn(id);
        }

        /// <summary>
        /// A new globally unique OID: the 2.25 arc with the decimal value of a new UUID (ISO/IEC 9834-8)
        /// </summary>
        internal static string NewOID()
        {
            BigInteger value = BigInteger.Parse("0" + Guid.NewGuid().ToString("N"), NumberStyles.HexNumber, CultureInfo.InvariantCulture);
            return "2.25." + value.ToString(CultureInfo.InvariantCulture);
        }

        /// <summary>
        /// Gives an object without an id a symbolic one (prefix + unique suffix); an id already set is kept
        /// </summary>
        internal static string AddPrefixToUUID(string uuid, string prefix)
        {
            if (!string.IsNullOrEmpty(uuid))
                return uuid;
            return prefix + Guid.NewGuid().ToString("N");
        }

        /// <summary>
        /// Quotes a stored query parameter value: 'value', with embedded quotes doubled
        /// </summary>
        internal static string XmlEncode(string value)
        {
            return "'" + (value ?? "").Replace("'", "''") + "'";
        }

        /// <summary>
        /// Reads an HL7 DTM value (YYYY[MM[DD[HH[MM[SS[.S[S[S[S]]]]]]]]][+/-ZZZZ]) as used in XDS slots.
        /// With a time zone offset the result is in UTC.
        /// </summary>
        internal static DateTime StringToDateTime(string value)
        {
            string text = value.Trim();
            TimeSpan? offset = null;
            int sign = text.Length - 5;
            if (sign >= 4 && (text[sign] == '+' || text[sign] == '-'))
            {
                int hours, minutes;
                if (int.TryParse(text.Substring(sign + 1, 2), NumberStyles.None, CultureInfo.InvariantCulture, out hours)
                    && int.TryParse(text.Substring(sign + 3, 2), NumberStyles.None, CultureInfo.InvariantCulture, out minutes))
                {
                    TimeSpan span = new TimeSpan(hours, minutes, 0);
                    offset = text[sign] == '-' ? span.Negate() : span;
                    text = text.Substring(0, sign);
                }
            }
            double fraction = 0;
            int dot = text.IndexOf('.');
            if (dot >= 0)
            {
                fraction = double.Parse("0" + text.Substring(dot), CultureInfo.InvariantCulture);
                text = text.Substring(0, dot);
            }
            DateTime result = DateTimeParser.Parse(text).AddSeconds(fraction);
            if (offset.HasValue)
                result = DateTime.SpecifyKind(result - offset.Value, DateTimeKind.Utc);
            return result;
        }

        /// <summary>
        /// Reads a date/time slot value of a query response
        /// </summary>
        internal static DateTime ConvertQueryDate(string value)
        {
            return StringToDateTime(value);
        }

        /// <summary>
        /// Reads an HL7 date (e.g. PID-7); null when empty
        /// </summary>
        internal static DateTime? ConvertHL7Date(string value)
        {
            if (string.IsNullOrEmpty(value) || value.Trim().Length == 0)
                return null;
            return StringToDateTime(value);
        }

        /// <summary>
        /// The AvailabilityStatusCode of an ebRIM status string
        /// </summary>
        internal static AvailabilityStatusCode GetStatusCodeFromString(string status)
        {
            return Utilities.BuildAvailabilityStatusCodeEnum(status);
        }

        /// <summary>
        /// The MIME type of a file, from its extension ("" when unknown)
        /// </summary>
        internal static string GuessMimeTypeFromExtension(string path)
        {
            return Utilities.ExtensionToUti(path);
        }

        /// <summary>
        /// Joins the parts of a multi-part slot value (e.g. URI: "1|part1", "2|part2")
        /// </summary>
        internal static string JoinMultiString(XdsMultiString value)
        {
            return Utilities.BuildMultiStringDelimited(value);
        }

        /// <summary>
        /// Reads a stream to its end
        /// </summary>
        internal static byte[] ReadFullStream(Stream stream)
        {
            return Utilities.ReadStream(stream);
        }

        #endregion
    }
}

/// <summary>
/// The operating system family
/// </summary>
internal enum OperatingPlatform
{
    Windows,
    Linux
}
