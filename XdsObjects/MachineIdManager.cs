/*
 * Works out identifiers for this machine and supplies the registry keys and licence-file paths
 * that the licence checks use. On Linux the ids come from MachineInfo; on Windows they come from
 * hashes of boot-disk serials or MAC addresses, plus hashes built from registry values and the
 * creation time of each licence file. ComputeMachineIds caches the first list it builds. On
 * roughly one later call in a hundred it rebuilds the list and reports any difference from the
 * cache to LicenseGuard. Every id passes through Hash, so ids are short uppercase hex strings.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Management;
using System.Security.AccessControl;
using System.Security.Cryptography;
using System.Security.Principal;
using System.Text;
using Microsoft.Win32;
using XdsObjects;
using XdsObjects.Enums;

/// <summary>
/// Base for licences. It adds the machine-id services to LicenseBase and decodes the function and
/// licence-type bits that LicenseBase stores.
/// </summary>
internal abstract class MachineIdManager : LicenseBase
{
    internal static Encoding TextEncoding;
    internal static Encoding AnsiEncoding;
    /// <summary>
    /// Number of digest bytes that Hash keeps for every machine id. The static constructor sets it
    /// to 4, which gives 8 hex characters per id.
    /// </summary>
    private static int MachineIdLength;
    private const string SoftwareKey = "SOFTWARE";
    private const string CompanyKey = "TalbeVio";
    private const string MicrosoftKey = "MICROSOFT";
    private const string MachineGuidValue = "MachineGUID";
    private const string MachineGuidPath = "Cryptography&MachineGUID";
    private const string ProgramFilesDirValue = "ProgramFilesDir";
    private const string CurrentVersionKey = "CurrentVersion";
    private const string WindowsKey = "Windows";
    private const string LicenseFileName = "License.txt";
    private const string ShortDateFormat = "MMyyyydd";
    private const string LongDateFormat = "mmHHMMyyyyssdd";
    private const string ProductIdValue = "ProductID";
    private const string FaxKey = "Fax";
    private const string LicensesKey = "Licenses";
    private const string ApplicationKey = "Application";
    /// <summary>
    /// One of the two all-users folder templates, picked once in the static constructor. It still
    /// holds environment variables, which LicenseFolder expands.
    /// </summary>
    protected static readonly string LicenseFolderTemplate;
    private const string AllUsersFolder = "%ALLUSERSPROFILE%\\XdsObjects";
    private const string LegacyAllUsersFolder = "%ALLUSERSPROFILE%\\Application Data\\XdsObjects";
    /// <summary>
    /// Ids from the first successful ComputeMachineIds run. It is written only once, and later runs
    /// are compared against it.
    /// </summary>
    private static volatile List<string> cachedMachineIds;
    private static DateTime lastCheck;

    internal static IList<string> MachineIds
    {
        // The whole list is rebuilt or taken from the cache on each access, so reading this
        // property can trigger WMI queries, registry reads and file creation.
        get { return ComputeMachineIds(MachineIdLength); }
    }

    internal static string MachineId
    {
        // The first id is preferred. That is a disk or MAC id when one was found, otherwise a
        // registry/file id on Windows.
        get { return MachineIds[0]; }
    }

    internal abstract void GetLicenseDetails(out string A_0, out ushort A_1, out ushort A_2, out string A_3, out LicensedFunctions A_4, out LicenseTypes A_5, out DateTime A_6, out DateTime A_7, out n A_8, out byte[] A_9);

    /// <summary>
    /// Throws a plain Exception carrying only the message, so the caller's work stops at this
    /// point.
    /// </summary>
    public static void Fail(int code, string message) { throw new Exception(message); }

    protected static void LogInfo(string message) { XdsObjects.Logger.Write(LogLevel.Information, (object)message); }

    internal LicensedFunctions Functions
    {
        get { return (LicensedFunctions)(base.FunctionBits & LicenseBase.FunctionMask); }
    }

    internal LicenseTypes LicenseType
    {
        // The masked type bits start at bit 14. For example, masked bits of 0x8000 shift down to
        // type value 2.
        get { return (LicenseTypes)((base.FunctionBits & LicenseBase.LicenseTypeMask) >> 14); }
    }

    /// <summary>
    /// Hashes the MAC address of every physical adapter that WMI reports, in enumeration order. Any
    /// WMI failure is logged and ends the scan, and the ids gathered so far are returned.
    /// </summary>
    public static List<string> GetMacAddressIds(int length)
    {
        List<string> ids = new List<string>();
        try
        {
            ManagementObjectSearcher adapterSearcher = new ManagementObjectSearcher("root\\CIMV2", "SELECT * FROM Win32_NetworkAdapter WHERE PhysicalAdapter=True");
            foreach (ManagementObject adapter in adapterSearcher.Get())
            {
                string macAddress = adapter["MACAddress"] as string;
                if (!string.IsNullOrEmpty(macAddress))
                {
                    XdsObjects.Logger.LogMachineInfo("MACAddress", macAddress);
                    ids.Add(Hash(macAddress, length));
                }
            }
        }
        catch (Exception ex)
        {
            LogInfo("An error occurred while querying for WMI data: " + ex.Message);
        }
        return ids;
    }

    private static void ResetCheckTime(int length) { lastCheck = DateTime.Now; }

    /// <summary>
    /// Collects ids for the non-USB drives behind boot partitions. A weak serial can produce two
    /// ids.
    /// </summary>
    public static List<string> GetDiskIds(int length)
    {
        List<string> ids = new List<string>();
        try
        {
            ManagementObjectSearcher partitionSearcher = new ManagementObjectSearcher("root\\CIMV2", "SELECT * FROM Win32_DiskPartition where BootPartition=true");
            foreach (ManagementObject partition in partitionSearcher.Get())
            {
                foreach (ManagementObject drive in partition.GetRelated("Win32_DiskDrive"))
                {
                    object interfaceType = drive["InterfaceType"];
                    if (interfaceType != null && interfaceType.ToString().Contains("USB"))
                        continue;

                    string serial = drive["SerialNumber"] == null ? null : drive["SerialNumber"].ToString();
                    // A serial counts as weak if it is empty, shorter than 8 characters once
                    // trimmed, made only of "20" sequences, or starts with "Volume". Such a drive
                    // adds a hash of serial plus disk Signature, and its Signature alone then
                    // replaces the serial.
                    if (string.IsNullOrEmpty(serial)
                        || serial.Trim().Length < 8
                        || string.IsNullOrEmpty(serial.Trim().Replace("20", ""))
                        || serial.Trim().StartsWith("Volume", StringComparison.InvariantCultureIgnoreCase))
                    {
                        string combined = serial + drive["Signature"].ToString();
                        if (!string.IsNullOrEmpty(combined))
                        {
                            XdsObjects.Logger.LogMachineInfo("Using Serial+Signature as serial: ", combined ?? "{null}");
                            XdsObjects.Logger.LogMachineInfo("HD Serial used", combined);
                            ids.Add(Hash(combined, length));
                        }
                        serial = drive["Signature"].ToString();
                    }

                    // Strong serials and the Signature fallback are hashed here. A weak serial
                    // therefore yields its combined id first and its Signature id second.
                    if (!string.IsNullOrEmpty(serial))
                    {
                        XdsObjects.Logger.LogMachineInfo("HD Serial used", serial);
                        ids.Add(Hash(serial, length));
                    }
                }
            }
        }
        catch (Exception ex)
        {
            LogInfo("An error occurred while querying for WMI data: " + ex.Message);
        }
        return ids;
    }

    /// <summary>
    /// Holds a lock on the type so that concurrent callers neither build the cache twice nor
    /// interleave comparisons.
    /// </summary>
    private static IList<string> ComputeMachineIds(int length)
    {
        lock (typeof(MachineIdManager))
        {
            // A cached list is returned except when a random draw from 0 to 99 hits 37. About one
            // call in a hundred therefore recomputes the list and checks the machine for
            // consistency.
            if (cachedMachineIds != null && new Random().Next(100) != 37)
                return cachedMachineIds;

            List<string> ids = new List<string>();
            if (XdsGlobal.Platform == OperatingPlatform.Linux)
            {
                string diskId = MachineInfo.GetMachineHash();
                if (diskId != null)
                {
                    XdsObjects.Logger.LogMachineInfo("machineID based on HD info ", diskId);
                    ids.Add(diskId);
                }
                // On Linux the MAC hash is used only when no disk hash was produced.
                if (ids.Count == 0)
                {
                    string macId = MachineInfo.GetMacHash();
                    if (macId != null)
                    {
                        XdsObjects.Logger.LogMachineInfo("machineID based on MAC address ", macId);
                        ids.Add(macId);
                    }
                }
            }
            else
            {
                // Disk and MAC queries run only on Windows major version 6 or later. Older
                // versions rely on the registry-based ids alone.
                if (Environment.OSVersion.Version.Major >= 6)
                {
                    List<string> found = GetDiskIds(length);
                    if (found != null)
                    {
                        XdsObjects.Logger.LogMachineInfo("machineID based on HD info ", string.Join(" , ", found.ToArray()));
                        ids.AddRange(found);
                    }
                    if (ids.Count == 0)
                    {
                        found = GetMacAddressIds(length);
                        if (found != null)
                        {
                            XdsObjects.Logger.LogMachineInfo("machineID based on MAC address ", string.Join(" , ", found.ToArray()));
                            ids.AddRange(found);
                        }
                    }
                }

                // Each level of SOFTWARE\MICROSOFT\Windows\CurrentVersion is checked before use. A
                // missing key skips all registry/file ids instead of throwing.
                if (Registry.LocalMachine != null
                    && Registry.LocalMachine.OpenSubKey(SoftwareKey) != null
                    && Registry.LocalMachine.OpenSubKey(SoftwareKey).OpenSubKey(MicrosoftKey) != null
                    && Registry.LocalMachine.OpenSubKey(SoftwareKey).OpenSubKey(MicrosoftKey).OpenSubKey(WindowsKey) != null
                    && Registry.LocalMachine.OpenSubKey(SoftwareKey).OpenSubKey(MicrosoftKey).OpenSubKey(WindowsKey).OpenSubKey(CurrentVersionKey) != null)
                {
                    // Defaults are used when a value is missing. Without ProgramFilesDir, "456" is
                    // read as a relative path, and FileInfo then reports its creation time.
                    string productId = Registry.LocalMachine.OpenSubKey(SoftwareKey).OpenSubKey(MicrosoftKey).OpenSubKey(WindowsKey).OpenSubKey(CurrentVersionKey).GetValue(ProductIdValue, "123").ToString();
                    string programFilesDir = Registry.LocalMachine.OpenSubKey(SoftwareKey).OpenSubKey(MicrosoftKey).OpenSubKey(WindowsKey).OpenSubKey(CurrentVersionKey).GetValue(ProgramFilesDirValue, "456").ToString();
                    string machineGuid = ReadMicrosoftValues(new string[] { MachineGuidPath })[0];
                    DateTime programFilesCreated = new FileInfo(programFilesDir).CreationTimeUtc;
                    // The separator comes from the product-id length and a minute value. For
                    // example, length 23 and minute 10 give 92 + 50 = 142, then 142 % 128 = 14,
                    // and 32 + 14 gives character 46 ('.'). The result always falls between 32 and
                    // 159.
                    char separator = (char)(32 + (productId.Length * 4 + programFilesCreated.Minute * 5) % 128);
                    // The seed joins product id, machine GUID and the Program Files creation date
                    // formatted as month, year and day.
                    string seed = productId + separator.ToString() + machineGuid + separator.ToString() + programFilesCreated.ToString(ShortDateFormat);

                    string[] licenseFiles = LicenseFilePaths;
                    for (int fileIndex = 0; fileIndex < licenseFiles.Length; fileIndex++)
                    {
                        string licenseFile = licenseFiles[fileIndex];
                        // A missing licence file is created with full control for the local
                        // Everyone account so that other accounts can use the same file later. Any
                        // failure is ignored, and the exists check below decides.
                        if (!File.Exists(licenseFile))
                        {
                            try
                            {
                                Directory.CreateDirectory(LicenseFolder);
                                string everyone = (new SecurityIdentifier(WellKnownSidType.WorldSid, null).Translate(typeof(NTAccount)) as NTAccount).ToString();
                                FileSecurity security = new FileSecurity();
                                security.AddAccessRule(new FileSystemAccessRule(everyone, FileSystemRights.FullControl, AccessControlType.Allow));
                                File.Create(licenseFile, 1000, FileOptions.None, security).Close();
                            }
                            catch (Exception)
                            {
                            }
                        }

                        if (File.Exists(licenseFile))
                        {
                            // Adds the file's creation time (minutes, hours, month, year, seconds,
                            // day) to the seed. Recreating the licence file therefore changes this
                            // id.
                            string stampedSeed = seed + new FileInfo(licenseFile).CreationTimeUtc.ToString(LongDateFormat);
                            string fileId = Hash(stampedSeed, length);
                            // Ids are deduplicated. Two licence files created in the same second,
                            // or repeated seed ids across loop passes, add only one entry each.
                            if (!ids.Contains(fileId))
                            {
                                ids.Add(fileId);
                                XdsObjects.Logger.LogMachineInfo("File creation time", new FileInfo(licenseFile).CreationTimeUtc.ToString());
                                XdsObjects.Logger.LogMachineInfo("File creation time - warped", stampedSeed);
                                XdsObjects.Logger.LogMachineInfo("machineID based on file creation time ", fileId);
                            }
                        }

                        // The seed-only id does not depend on the file, so it is added on the
                        // first pass and skipped by the Contains check after that.
                        string productKeyId = Hash(seed, length);
                        if (!ids.Contains(productKeyId))
                        {
                            ids.Add(productKeyId);
                            XdsObjects.Logger.LogMachineInfo("ProductID - warped", seed);
                            XdsObjects.Logger.LogMachineInfo("machineID based on X ", productKeyId);
                        }
                    }
                }
            }

            // When no source produced any id, Fail throws out of the lock and nothing is cached.
            if (ids.Count == 0)
                Fail(599, "No means to locate a machine ID");

            if (cachedMachineIds == null)
            {
                // The first list is stored as a copy so that later changes to the returned list
                // cannot alter the cache.
                cachedMachineIds = new List<string>(ids);
                foreach (string id in ids)
                    LogInfo("MachineID: " + id);
            }
            else
            {
                // Any difference in count, or in the value at any position, is reported. This
                // includes a change of order, such as disks enumerating differently, and a
                // reshuffle can produce several reports.
                if (cachedMachineIds.Count != ids.Count)
                    LicenseGuard.ReportLicenseInconsistency();
                for (int index = 0; index < ids.Count; index++)
                {
                    if (ids[index] != cachedMachineIds[index])
                        LicenseGuard.ReportLicenseInconsistency();
                }
            }
            return ids;
        }
    }

    /// <summary>
    /// Returns one entry per requested name, or null where none matched. If the first entry is
    /// empty on a 64-bit OS, the lookup is repeated in the 64-bit registry view, since a 32-bit
    /// process can otherwise see a redirected view.
    /// </summary>
    internal static string[] ReadMicrosoftValues(string[] names)
    {
        string[] values = ReadValues(names, Registry.LocalMachine.OpenSubKey(SoftwareKey).OpenSubKey(MicrosoftKey));
        if (string.IsNullOrEmpty(values[0]) && Environment.Is64BitOperatingSystem)
            values = ReadValues(names, RegistryKey.OpenBaseKey(RegistryHive.LocalMachine, RegistryView.Registry64).OpenSubKey(SoftwareKey).OpenSubKey(MicrosoftKey));
        return values;
    }

    /// <summary>
    /// Each request has the form "SubKey&amp;Value", for example "Cryptography&amp;MachineGUID".
    /// Each direct subkey of the parent is scanned, the Fax subkey is skipped, and names are
    /// matched case-insensitively.
    /// </summary>
    private static string[] ReadValues(string[] names, RegistryKey parent)
    {
        string[] values = new string[names.Length];
        string[] subKeyNames = parent.GetSubKeyNames();
        for (int subKeyIndex = 0; subKeyIndex < subKeyNames.Length; subKeyIndex++)
        {
            string subKeyName = subKeyNames[subKeyIndex];
            if (subKeyName == FaxKey)
                continue;

            // Errors opening or listing a subkey are swallowed per subkey, so one unreadable key
            // only leaves its values unmatched.
            try
            {
                RegistryKey subKey = parent.OpenSubKey(subKeyName);
                string[] valueNames = subKey.GetValueNames();
                for (int valueIndex = 0; valueIndex < valueNames.Length; valueIndex++)
                {
                    string valueName = valueNames[valueIndex];
                    object value = "";
                    try
                    {
                        value = subKey.GetValue(valueName);
                    }
                    catch
                    {
                    }

                    // Only string values can match. Values that are missing, non-string or that
                    // failed to read are ignored.
                    if (!(value is string))
                        continue;

                    string fullName = subKeyName + "&" + valueName;
                    for (int nameIndex = 0; nameIndex < names.Length; nameIndex++)
                    {
                        if (fullName.ToUpper() == names[nameIndex].ToUpper())
                            values[nameIndex] = value.ToString();
                    }
                }
            }
            catch
            {
            }
        }

        return values;
    }

    /// <summary>
    /// Opens SOFTWARE, the vendor key, Licenses and then Application read-only under the given
    /// root, logging each step. It returns null at the first missing level or on any exception.
    /// </summary>
    protected static RegistryKey OpenLicensesKey(RegistryKey root)
    {
        RegistryKey result;
        try
        {
            RegistryKey software = root.OpenSubKey(SoftwareKey);
            if (software == null)
            {
                XdsObjects.Logger.LogMachineInfo(root.ToString() + "\\Software", " IS NULL");
                result = null;
            }
            else
            {
                XdsObjects.Logger.LogMachineInfo(software.ToString(), " Found");
                RegistryKey company = software.OpenSubKey(CompanyKey);
                if (company == null)
                {
                    XdsObjects.Logger.LogMachineInfo(software.ToString() + CompanyKey, " IS NULL");
                    result = null;
                }
                else
                {
                    XdsObjects.Logger.LogMachineInfo(company.ToString(), "Found");
                    RegistryKey licenses = company.OpenSubKey(LicensesKey);
                    if (licenses == null)
                    {
                        XdsObjects.Logger.LogMachineInfo(company.ToString() + LicensesKey, " IS NULL");
                        result = null;
                    }
                    else
                    {
                        XdsObjects.Logger.LogMachineInfo(licenses.ToString(), "Found");
                        XdsObjects.Logger.LogMachineInfo("Found Control", ApplicationKey);
                        result = licenses.OpenSubKey(ApplicationKey);
                    }
                }
            }
        }
        catch (Exception ex)
        {
            XdsObjects.Logger.LogMachineInfo("Exception while reading Registry - ", ex.Message);
            XdsObjects.Logger.LogMachineInfo("StackTrace", ex.StackTrace);
            result = null;
        }

        return result;
    }

    /// <summary>
    /// The writable counterpart of OpenLicensesKey: it creates each level that is missing along the
    /// same path, and returns null on failure or on any exception.
    /// </summary>
    protected static RegistryKey CreateLicensesKey(RegistryKey root)
    {
        RegistryKey result;
        try
        {
            RegistryKey software = root.CreateSubKey(SoftwareKey);
            if (software == null)
            {
                result = null;
            }
            else
            {
                RegistryKey company = software.CreateSubKey(CompanyKey);
                if (company == null)
                {
                    result = null;
                }
                else
                {
                    RegistryKey licenses = company.CreateSubKey(LicensesKey);
                    result = licenses == null ? null : licenses.CreateSubKey(ApplicationKey);
                }
            }
        }
        catch
        {
            result = null;
        }

        return result;
    }

    internal static string LicenseFolder
    {
        get { return Environment.ExpandEnvironmentVariables(LicenseFolderTemplate); }
    }

    internal static string[] LicenseFilePaths
    {
        get
        {
            // Linux uses one licence file in the product data folder. Windows uses that file plus
            // one in the all-users folder, and ComputeMachineIds derives an id from each existing
            // file.
            return XdsGlobal.Platform == OperatingPlatform.Linux
                ? new string[] { Path.Combine(AppDataFolders.ProductDataFolder, LicenseFileName) }
                : new string[] { Path.Combine(AppDataFolders.ProductDataFolder, LicenseFileName), Path.Combine(LicenseFolder, LicenseFileName) };
        }
    }

    internal static string Hash(string text, int length) { return Hash(Encoding.ASCII.GetBytes(text), length); }

    /// <summary>
    /// Hashes with SHA-1 and takes the digest bytes at index*7 mod 20. With length 4 these are
    /// bytes 0, 7, 14 and 1, rendered as 8 uppercase hex characters. A length above 20 repeats
    /// bytes.
    /// </summary>
    internal static string Hash(byte[] data, int length)
    {
        byte[] digest = new SHA1CryptoServiceProvider().ComputeHash(data);
        string result = "";
        for (int index = 0; index < length; index++)
            result += digest[index * 7 % digest.Length].ToString("X2");
        return result;
    }

    protected MachineIdManager() { }

    static MachineIdManager()
    {
        TextEncoding = Encoding.UTF8;
        AnsiEncoding = Encoding.GetEncoding(1252);
        MachineIdLength = 4;
        lastCheck = DateTime.Now;
        // The all-users folder is chosen when it already exists; otherwise the template falls back
        // to the Application Data subfolder under the same profile variable.
        if (Directory.Exists(Environment.ExpandEnvironmentVariables(AllUsersFolder)))
            LicenseFolderTemplate = AllUsersFolder;
        else
            LicenseFolderTemplate = LegacyAllUsersFolder;
    }
}
