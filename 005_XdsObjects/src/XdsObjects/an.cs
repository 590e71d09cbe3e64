/*
 * Reads, stores, removes and activates machine-bound license tokens, and reports license use to a
 * remote license service. A token is decoded and decrypted with a shared cipher, and it is
 * accepted only if its first four bytes match one of this machine's IDs. FindLicenses looks first
 * at the token saved through XdsLicense; only when that gives nothing does it scan registry values
 * under the current user and the local machine, and then two sets of license files. Activate asks
 * the service for a token and then passes it to StoreLicense, which saves it under the SHA-1 hash
 * of the machine ID. The registry and the files hold the same pair: the hash as the key and the
 * token as the value. One lazily created service client is shared by every web call, so a Url or
 * proxy credentials set in one call stay in place for the next.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Windows.Forms;
using Microsoft.Win32;
using System.Net;
using XdsObjects;
using System.IO;

namespace XdsObjects
{
    internal class MachineLicense : LicenseBase
    {
        /// <summary>
        /// Activate and Deactivate use Refused when the server answered with an error string, and
        /// GeneralFailure when the request itself failed or the authentication ID was unknown.
        /// </summary>
        internal enum ActivationStatus
        {
            Success = 0,
            Refused = 1,
            GeneralFailure = 2
        }

        /// <summary>
        /// Set only by Load, and only after the decrypted token matched a machine ID, so a non-null
        /// value means the token was accepted.
        /// </summary>
        private string token;

        /// <summary>
        /// Hex SHA-1 of the machine ID that the token was stored under; FindForMachine compares
        /// against it.
        /// </summary>
        internal string MachineHash;
        internal static XdsObjects.ZenmeRen.LicenseService licenseService;
        /// <summary>
        /// Created once in the static constructor and used by every Load call to decrypt tokens.
        /// </summary>
        private static LicenseCipher cipher;
        /// <summary>
        /// Backing cache for FilePaths; it stays null until that property is first read.
        /// </summary>
        private static string[] filePaths;

        static MachineLicense()
        {
            cipher = LicenseCipher.Create(3);
            filePaths = null;
        }

        internal string Token
        {
            get { return token; }
        }

        /// <summary>
        /// Builds the client on first use and then reuses it, so a Url or Proxy set by one caller
        /// stays in effect for later calls.
        /// </summary>
        internal static XdsObjects.ZenmeRen.LicenseService Service
        {
            get
            {
                if (licenseService == null)
                    licenseService = new XdsObjects.ZenmeRen.LicenseService();
                return licenseService;
            }
        }

        private MachineLicense()
        {
        }

        /// <summary>
        /// Returns null when the token fails to load or does not match this machine. ReportMismatch
        /// only controls the numbered 599 log entry, while the license log entry is always written
        /// on failure. The hash is stored as given and is not checked against the token.
        /// </summary>
        internal static MachineLicense Create(string LicenseToken, string hash, bool ReportMismatch)
        {
            MachineLicense result = new MachineLicense();
            if (result.Load(LicenseToken))
            {
                result.MachineHash = hash;
                return result;
            }
            if (ReportMismatch)
                Log(599, "Machine ID Mismatch");
            LicenseLog.Write("Machine ID mismatch in License token", LicenseToken);
            return null;
        }

        /// <summary>
        /// Adds a dash after every four characters except the last group. Example: a 12-character
        /// "ABCDEFGHIJKL" gives a count of 2, inserts at 4 and then at 9 (each earlier dash shifts
        /// the next cut by 5), and yields "ABCD-EFGH-IJKL". Fewer than 8 characters gives a count
        /// of 0 or less, so nothing is inserted.
        /// </summary>
        internal static string FormatToken(string LicenseToken)
        {
            int licensecount = (LicenseToken.Length / 4) - 1;

            int count = 0;
            while (count < licensecount)
            {
                LicenseToken = LicenseToken.Substring(0, count * 5 + 4) + "-" + LicenseToken.Substring(count * 5 + 4);
                count++;
            }
            return LicenseToken;
        }

        /// <summary>
        /// Any exception from decoding, decryption or parsing, such as a data block shorter than 12
        /// bytes, is swallowed and reported as false instead of being thrown.
        /// </summary>
        internal bool Load(string LicenseToken)
        {
            byte[] keystore;
            bool res;

            try
            {
                keystore = LicenseCipher.Decrypt(TokenText.Decode(LicenseToken), cipher, LicenseCipherMode.Standard).ToArray();
                Boolean cmparisonResult = ReadLicenseData(keystore, GetMachineIds());
                if (cmparisonResult == true)
                {
                    this.token = LicenseToken;
                }
                res = cmparisonResult;
            }
            catch (Exception)
            {
                res = false;
            }

            return res;
        }

        /// <summary>
        /// Appends the hash/token pair to every license file path and returns how many writes
        /// succeeded, so 0 means none did. A failure on one path does not stop the later paths.
        /// </summary>
        internal static int StoreInFiles(string KeyName, string ProductID, ushort AssemblyID)
        {
            int counter = 0;

            string licenselocation = null;

            string[] root = GetLicenseFilePaths();

            int index = 0;
            while (index < root.Length)
            {
                licenselocation = root[index];

                try
                {
                    WriteToFile(KeyName, ProductID, ref counter, licenselocation);
                }
                catch (UnauthorizedAccessException)
                {
                    // When the shared application-data location is not writable, the data folder
                    // switches to the per-user location, and the same file is retried under that
                    // root by swapping the folder prefix in the path. The retry is outside the
                    // try, so an exception from it propagates to the caller.
                    LicenseSettings.DataFolder = Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData);
                    WriteToFile(KeyName, ProductID, ref counter, licenselocation.Replace(Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData), Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData)));
                }
                catch (Exception)
                {
                }
                index++;
            }
            return counter;
        }

        /// <summary>
        /// Appends the pair as two lines, hash first and token second. ReadFile and RemoveFromFile
        /// depend on exactly this two-line order. The directory is created first so a fresh
        /// location does not fail.
        /// </summary>
        private static void WriteToFile(string KeyName, string ProductID, ref int count, string licenselocation)
        {
            System.IO.Directory.CreateDirectory(System.IO.Path.GetDirectoryName(licenselocation));

            StreamWriter st = new StreamWriter(licenselocation, true);
            st.WriteLine(KeyName);
            st.WriteLine(ProductID);
            st.Close();
            count = count + 1;
        }

        /// <summary>
        /// Writes one value whose name is the hash and whose data is the token. ReadRegistry
        /// reverses this by reading the value name as the hash. It returns false when the key
        /// cannot be opened for writing or the write throws.
        /// </summary>
        private static bool StoreInRegistry(RegistryKey SubLevel, string KeyName, string ProductID, ushort AssemblyID)
        {
            bool RetVal;
            RegistryKey rk = OpenWritableKey(SubLevel);
            try
            {
                if (rk == null)
                {
                    RetVal = false;
                }
                else
                {
                    rk.SetValue(KeyName, ProductID);
                    RetVal = true;
                }
            }
            catch
            {
                RetVal = false;
            }

            return RetVal;
        }

        /// <summary>
        /// Converts the 20-byte SHA-1 digest to 40 uppercase hex characters, two per byte. For
        /// example, a byte of 0x0A becomes "0A", so the leading zero is kept and the length is
        /// fixed.
        /// </summary>
        private static String HashMachineId(string KeyValue)
        {
            byte[] hash = new System.Security.Cryptography.SHA1CryptoServiceProvider().ComputeHash(TextEncoding.GetBytes(KeyValue));
            string res = "";
            int currentIndex = 0;
            while (currentIndex < hash.Length)
            {
                byte bytevalue = hash[currentIndex];
                res = res + bytevalue.ToString("X2");
                currentIndex++;
            }
            return res;
        }

        /// <summary>
        /// Only falls back to the registry and file stores when XdsLicense.StoreToken reports
        /// failure. The returned object comes from Create whatever the storage result is, and Error
        /// carries only the storage outcome text.
        /// </summary>
        internal static MachineLicense StoreLicense(String machineID, String LicenseToken, out String Error)
        {
            string HashedMachineID = HashMachineId(machineID);
            MachineLicense GetLicenseInfo = Create(LicenseToken, HashedMachineID, true);
            bool Result = XdsLicense.StoreToken(LicenseToken, HashedMachineID);
            if (!Result)
            {
                bool IsHKLM_LicenseValid;
                // The machine-wide registry is written only when the scope is not limited to the
                // current user, or when machine writes are explicitly enabled.
                if (XdsGlobal.RegistryScope != LicenseRegistryScope.CurrentUser || XdsGlobal.WriteMachineRegistry)
                    IsHKLM_LicenseValid = StoreInRegistry(Registry.LocalMachine, HashedMachineID, LicenseToken, GetLicenseInfo.AssemblyId);
                else
                    IsHKLM_LicenseValid = false;
                bool IsHKCU_LicenseValid = StoreInRegistry(Registry.CurrentUser, HashedMachineID, LicenseToken, GetLicenseInfo.AssemblyId);
                bool IsFileLicenseValid = StoreInFiles(HashedMachineID, LicenseToken, GetLicenseInfo.AssemblyId) > 0;
                // Non-short-circuit OR of results that are already computed; storing succeeded if
                // any one of the three locations accepted the pair.
                Result = IsHKLM_LicenseValid | IsHKCU_LicenseValid | IsFileLicenseValid;
            }
            if (Result)
                Error = "License Obtained and Stored OK";
            else
                Error = "Failed to Store";
            return GetLicenseInfo;
        }

        /// <summary>
        /// Expected layout of the decrypted block: bytes 0-3 are the machine ID, 4-5 AssemblyId,
        /// 6-7 days after EpochDate, 8-9 LicenseId and 10-11 LicenseNumber. The ushort fields are
        /// read in the platform's byte order.
        /// </summary>
        internal bool ReadLicenseData(byte[] data, IList<string> machineIds)
        {
            string machineId = "";
            int index = 0;
            // Builds an 8-character uppercase hex ID, so bytes 1A 2B 3C 4D give "1A2B3C4D", and
            // that string must appear exactly in the machine ID list.
            while (index < 4)
            {
                machineId += data[index].ToString("X2");
                index++;
            }
            if (!machineIds.Contains(machineId))
                return false;

            ushort days = BitConverter.ToUInt16(data, 6);
            // 65535 is treated as never expiring. Any other value counts whole days, so 30 gives
            // EpochDate plus 30 days.
            if (days == 65535)
                this.ExpiryDate = DateTime.MaxValue;
            else
                this.ExpiryDate = EpochDate + new TimeSpan(days, 0, 0, 0);
            this.AssemblyId = BitConverter.ToUInt16(data, 4);
            this.LicenseId = BitConverter.ToUInt16(data, 8);
            this.LicenseNumber = BitConverter.ToUInt16(data, 10);
            return true;
        }

        /// <summary>
        /// Keeps only candidates whose LicenseId and LicenseNumber pair is not already present.
        /// Because each accepted item joins the list at once, duplicates inside the same found list
        /// are dropped too, and the first one seen wins.
        /// </summary>
        private static void AddNew(List<LicenseBase> licenses, List<LicenseBase> found)
        {
            foreach (LicenseBase candidate in found)
            {
                bool duplicate = false;
                foreach (LicenseBase existing in licenses)
                {
                    duplicate = duplicate | (candidate.LicenseId == existing.LicenseId && candidate.LicenseNumber == existing.LicenseNumber);
                }
                if (!duplicate)
                {
                    licenses.Add(candidate);
                    LicenseLog.Write(new string('=', 40), string.Empty);
                    LicenseLog.Write("Valid licence found ", candidate.AssemblyId.ToString() + ", " + candidate.ExpiryDate.ToString());
                    // The as-casts assume every found entry is a MachineLicense, which is what
                    // ReadRegistry and ReadFile produce.
                    LicenseLog.Write("Using LicenseToken ", (candidate as MachineLicense).token);
                    LicenseLog.Write("Using Hash ", (candidate as MachineLicense).MachineHash);
                }
            }
        }

        /// <summary>
        /// The order of searching sets priority: because AddNew keeps the first of any duplicate
        /// pair, current-user registry entries win over machine-wide ones, and both win over file
        /// entries.
        /// </summary>
        internal static List<LicenseBase> FindLicenses()
        {
            List<LicenseBase> licenses = new List<LicenseBase>();
            string storedToken;
            string storedHash;
            if (XdsLicense.GetStoredToken(out storedToken, out storedHash))
                licenses.Add(Create(storedToken, storedHash, true));

            // The registry and file scans run only when no saved token was found, so a saved token
            // hides every other store.
            if (licenses.Count == 0)
            {
                AddNew(licenses, ReadRegistry(Registry.CurrentUser));
                AddNew(licenses, ReadRegistry(Registry.LocalMachine));

                string[] paths = GetLicenseFilePaths();
                int index = 0;
                while (index < paths.Length)
                {
                    string path = paths[index];
                    LicenseLog.Write("Checking file for licence", path);
                    AddNew(licenses, ReadFile(path));
                    index++;
                }

                // A second set of file locations, cached from LicenseLocations, is scanned after
                // the standard license file paths.
                paths = FilePaths;
                index = 0;
                while (index < paths.Length)
                {
                    string path = paths[index];
                    LicenseLog.Write("Checking file for licence", path);
                    AddNew(licenses, ReadFile(path));
                    index++;
                }
            }
            return licenses;
        }

        private static List<LicenseBase> ReadRegistry(RegistryKey root)
        {
            LicenseLog.Write("Reading from Registry", root.ToString());
            List<LicenseBase> licenses = new List<LicenseBase>();
            RegistryKey key = OpenReadableKey(root);
            if (key != null)
            {
                string[] names = key.GetValueNames();
                int index = 0;
                while (index < names.Length)
                {
                    string name = names[index];
                    string value = key.GetValue(name) as string;
                    LicenseLog.Write("LicenseToken Found ", key.ToString() + "\\" + value);
                    // Mismatches here pass false, so tokens from other machines that share the
                    // store do not raise the numbered 599 log entry.
                    MachineLicense license = Create(value, name, false);
                    if (license == null)
                        LicenseLog.Write("Failed to Initiate a license from Token", key.ToString() + "\\" + value);
                    else
                        licenses.Add(license);
                    index++;
                }
            }
            return licenses;
        }

        private static List<LicenseBase> ReadFile(string path)
        {
            LicenseLog.Write("Checking license file ", path);
            List<LicenseBase> licenses = new List<LicenseBase>();
            if (File.Exists(path))
            {
                StreamReader reader = new StreamReader(path);
                // Reads two lines per loop to match the hash-then-token layout that WriteToFile
                // produces. A file with an odd number of lines leaves the last token as null.
                while (!reader.EndOfStream)
                {
                    string hash = reader.ReadLine();
                    string value = reader.ReadLine();
                    LicenseLog.Write("LicenseToken Found from " + path, value);
                    MachineLicense license = Create(value, hash, false);
                    if (license == null)
                        LicenseLog.Write("Failed to initiate license from license file ", path);
                    else
                        licenses.Add(license);
                }
                reader.Close();
            }
            return licenses;
        }

        internal static void ClearRegistry(RegistryKey root)
        {
            // "ALL" is the value that RemoveFromRegistry treats as "delete every value", so this
            // empties the license key.
            RemoveFromRegistry(root, "ALL");
        }

        internal static void RemoveFromRegistry(RegistryKey root, string valueName)
        {
            RegistryKey key = OpenWritableKey(root);
            if (key == null)
                return;

            string[] names = key.GetValueNames();
            int index = 0;
            while (index < names.Length)
            {
                string name = names[index];
                // The value names are read into an array before any delete, so removing values
                // does not disturb the loop.
                if (name == valueName || valueName == "ALL")
                    key.DeleteValue(name);
                index++;
            }
        }

        /// <summary>
        /// Truncates each existing file to zero length but leaves it in place. Missing files are
        /// skipped, and errors on one path are ignored so the others are still cleared.
        /// </summary>
        internal static void ClearFiles(IEnumerable<string> paths)
        {
            foreach (string path in paths)
            {
                try
                {
                    if (File.Exists(path))
                        new StreamWriter(path, false).Close();
                }
                catch
                {
                }
            }
        }

        /// <summary>
        /// Rewrites the file without the pair whose first line equals the hash. Pairs are copied to
        /// a ".tmp" file, and then that file replaces the original.
        /// </summary>
        internal static void RemoveFromFile(string path, string hash)
        {
            StreamReader reader = null;
            StreamWriter writer = null;
            string tempPath = path + ".tmp";
            DateTime created = DateTime.Now;
            try
            {
                FileInfo info = new FileInfo(path);
                created = info.CreationTimeUtc;
                Directory.CreateDirectory(Path.GetDirectoryName(path));
                reader = new StreamReader(path);
                writer = new StreamWriter(tempPath, false);
                // Each loop consumes two lines so the hash and token stay paired; only the first
                // line of the pair is compared.
                while (reader.Peek() >= 0)
                {
                    string first = reader.ReadLine();
                    string second = reader.ReadLine();
                    if (first != hash)
                    {
                        writer.WriteLine(first);
                        writer.WriteLine(second);
                    }
                }
            }
            finally
            {
                try
                {
                    reader.Close();
                }
                catch
                {
                }
                try
                {
                    writer.Close();
                }
                catch
                {
                }
                // The replaced file would otherwise take the temp file's creation time. Saving it
                // beforehand and reapplying it keeps the original creation time visible.
                File.Delete(path);
                File.Move(tempPath, path);
                FileInfo restored = new FileInfo(path);
                restored.CreationTimeUtc = created;
            }
        }

        /// <summary>
        /// Tells results apart by the response text. The unknown authentication ID reply becomes
        /// GeneralFailure, any other "ERROR" reply becomes Refused (if transport succeeded), and
        /// anything else is taken as the token and handed to StoreLicense, which sets Error.
        /// </summary>
        internal static MachineLicense Activate(string machineId, string originalLicense, string authenticationId, string contact, string serverUrl, out string Error, out string response, string proxyUser, string proxyPassword, string proxyDomain, out ActivationStatus status, XdsObjects.ZenmeRen.LicenseActivationMethod method)
        {
            RequestLicense(machineId, originalLicense, authenticationId, contact, serverUrl, proxyUser, proxyPassword, proxyDomain, out status, out response, method);
            if (response == "ERROR: Unknown Authentication ID")
            {
                // The status is only downgraded when the web call itself succeeded. A transport
                // failure already left GeneralFailure from RequestLicense.
                if (status == ActivationStatus.Success)
                    status = ActivationStatus.GeneralFailure;
                Error = response;
                return null;
            }
            if (!response.StartsWith("ERROR"))
                return StoreLicense(machineId, response, out Error);

            if (status == ActivationStatus.Success)
                status = ActivationStatus.Refused;
            Error = response;
            return null;
        }

        /// <summary>
        /// Returns Success only when the service replies exactly "SUCCESS". Any other reply or any
        /// exception gives GeneralFailure, with the cause written to the log.
        /// </summary>
        internal static ActivationStatus Deactivate(List<string> licenses, string authenticationId, string contact, string proxyUser, string proxyPassword, string proxyDomain, string serverUrl)
        {
            XdsObjects.ZenmeRen.LicenseService client = Service;
            if (serverUrl != "")
                client.Url = serverUrl;

            // The loop repeats only after proxy credentials have been attached in answer to a 407
            // response. Every other path returns during the first pass.
            while (true)
            {
                try
                {
                    if (client.RemoveLicense(licenses.ToArray(), authenticationId, contact, XdsGlobal.FileVersion) == "SUCCESS")
                        return ActivationStatus.Success;
                    return ActivationStatus.GeneralFailure;
                }
                catch (WebException ex)
                {
                    if (ex.Response != null)
                    {
                        if (((HttpWebResponse)ex.Response).StatusCode == HttpStatusCode.ProxyAuthenticationRequired)
                        {
                            // Credentials are added only once. Because the client is shared, a
                            // second 407, here or after an earlier call set them, is logged and
                            // treated as a failure rather than retried forever.
                            if (client.Proxy == null || client.Proxy.Credentials == null)
                            {
                                client.Proxy = WebRequest.DefaultWebProxy;
                                client.Proxy.Credentials = new NetworkCredential(proxyUser, proxyPassword, proxyDomain);
                                continue;
                            }
                            Log("ERROR DeActivating License: Proxy authentication Required");
                        }
                        else
                        {
                            Log("ERROR DeActivating License: Web operation failed");
                        }
                        Log(ex.Message);
                    }
                    else
                    {
                        switch (ex.Status)
                        {
                            case WebExceptionStatus.NameResolutionFailure:
                                Log("ERROR DeActivating License: The license server name could not be resolved");
                                break;
                            case WebExceptionStatus.ConnectFailure:
                                Log("ERROR DeActivating License: Failed to connect to license server");
                                break;
                            case WebExceptionStatus.Timeout:
                                Log("ERROR DeActivating License: Timed out connecting to license server");
                                break;
                            case WebExceptionStatus.RequestProhibitedByProxy:
                                Log("ERROR DeActivating License: Proxy Server prohibited connection to the license server");
                                break;
                            default:
                                Log("ERROR DeActivating License: " + ex.Message);
                                break;
                        }
                    }
                }
                catch (InvalidOperationException ex)
                {
                    Log("ERROR DeActivating License: Web operation failed " + ex.Message);
                }
                catch (Exception ex)
                {
                    Log("ERROR DeActivating License: " + ex.Message);
                }
                return ActivationStatus.GeneralFailure;
            }
        }

        private static string GetAddresses()
        {
            IPAddress[] addresses = Dns.GetHostAddresses(Dns.GetHostName());
            string result = "";
            if (addresses.Length == 0)
            {
                result = "localhost";
            }
            else
            {
                foreach (IPAddress address in addresses)
                    result = result + address.ToString() + " ";
            }
            return result;
        }

        /// <summary>
        /// Always sets response: either the server's reply or an "ERROR: ..." string describing the
        /// failure. status becomes Success only when the web call returns, whatever the reply says.
        /// </summary>
        private static void RequestLicense(string machineId, string originalLicense, string authenticationId, string contact, string serverUrl, string proxyUser, string proxyPassword, string proxyDomain, out ActivationStatus status, out string response, XdsObjects.ZenmeRen.LicenseActivationMethod method)
        {
            status = ActivationStatus.GeneralFailure;
            XdsObjects.ZenmeRen.LicenseService client = Service;
            if (serverUrl != "")
                client.Url = serverUrl;

            List<string> info = new List<string>();
            // Offline activation skips collecting host details. A failure while collecting them is
            // recorded as one info line instead of aborting the request.
            if (method != XdsObjects.ZenmeRen.LicenseActivationMethod.Offline)
            {
                try
                {
                    string machineIds = "";
                    foreach (string id in GetMachineIds())
                        machineIds = machineIds + " " + id;
                    info.Add("IPs = " + GetAddresses());
                    info.Add("Machine = " + Environment.MachineName);
                    info.Add("User = " + Environment.UserDomainName + "\\" + Environment.UserName);
                    info.Add("Interactive = " + Environment.UserInteractive.ToString());
                    info.Add("OS = " + Environment.OSVersion.ToString());
                    info.Add("FileVersion = " + XdsGlobal.FileVersion);
                    info.Add("ActivationMethod = " + method.ToString());
                    info.Add("MachineIDs = " + machineIds);
                }
                catch (Exception ex)
                {
                    info.Add("Failed to get machine info - " + ex.Message);
                }
            }
            // The previous license, when one is given, goes to the server as an extra info line.
            if (!string.IsNullOrEmpty(originalLicense))
                info.Add("OriginalLicense = " + originalLicense);

            while (true)
            {
                try
                {
                    // The info lines go to the service as a string array next to the product key
                    // and the machine, authentication and contact values.
                    response = client.GetLicense2(GetProductKey(), "XdsObjects " + XdsGlobal.FileVersion, info.ToArray(), machineId, authenticationId, contact, "Workstation");
                    status = ActivationStatus.Success;
                }
                catch (WebException ex)
                {
                    if (ex.Response != null)
                    {
                        if (((HttpWebResponse)ex.Response).StatusCode != HttpStatusCode.ProxyAuthenticationRequired)
                        {
                            response = "ERROR: Web operation failed";
                        }
                        else if (client.Proxy == null || client.Proxy.Credentials == null)
                        {
                            client.Proxy = WebRequest.DefaultWebProxy;
                            client.Proxy.Credentials = new NetworkCredential(proxyUser, proxyPassword, proxyDomain);
                            continue;
                        }
                        else
                        {
                            response = "ERROR: Proxy authentication Required";
                        }
                        Log(ex.Message);
                    }
                    else
                    {
                        switch (ex.Status)
                        {
                            case WebExceptionStatus.ConnectFailure:
                                response = "ERROR: Failed to connect to license server";
                                break;
                            case WebExceptionStatus.NameResolutionFailure:
                                response = "ERROR: The license server name could not be resolved";
                                break;
                            case WebExceptionStatus.Timeout:
                                response = "ERROR: Timed out connecting to license server";
                                break;
                            case WebExceptionStatus.RequestProhibitedByProxy:
                                response = "ERROR: Proxy Server prohibited connection to the license server";
                                break;
                            default:
                                response = "ERROR: " + ex.Message;
                                break;
                        }
                    }
                }
                catch (InvalidOperationException ex)
                {
                    response = "ERROR: Web operation failed";
                    Log(ex.Message);
                }
                catch (Exception ex)
                {
                    response = "ERROR: " + ex.Message;
                    Log(ex.Message);
                }
                return;
            }
        }

        /// <summary>
        /// Uses a fixed service Url, overwriting whatever Url the shared client held before. A
        /// reply starting with "ERROR: SHUTDOWN" ends the application. Any exception, including DNS
        /// failure, is only logged as offline use.
        /// </summary>
        internal static void ReportUse(string licence)
        {
            string address = null;
            XdsObjects.ZenmeRen.LicenseService client = Service;
            client.Url = "http://licenseserver.example/LicenseService.asmx";
            try
            {
                IPAddress[] addresses = Dns.GetHostAddresses(Dns.GetHostName());
                if (addresses.Length == 0)
                    address = "localhost";
                else
                    address = addresses[0].ToString();

                if (client.GetLicense(GetProductKey(), XdsGlobal.FileVersion, licence, System.Diagnostics.Process.GetCurrentProcess().MachineName, address, "Workstation").StartsWith("ERROR: SHUTDOWN"))
                {
                    Log("Application Failure");
                    Application.Exit();
                }
                else
                {
                    Log("Online Use. Machine Name :" + System.Diagnostics.Process.GetCurrentProcess().MachineName + " IP :" + address);
                }
            }
            catch (Exception ex)
            {
                Log("Offline Use");
                Log(ex.Message);
            }
        }

        /// <summary>
        /// Hashes the raw machine ID the same way StoreLicense did and returns the first found
        /// license with that hash, following the priority order of FindLicenses; it returns null
        /// when none match.
        /// </summary>
        internal static MachineLicense FindForMachine(string machineId)
        {
            string hash = HashMachineId(machineId);
            foreach (LicenseBase item in FindLicenses())
            {
                MachineLicense license = item as MachineLicense;
                if (license != null && license.MachineHash == hash)
                    return license;
            }
            return null;
        }

        internal override void GetDetails(out string hash, out ushort licenseId, out ushort licenseNumber, out string licenseToken, out XdsObjects.Enums.LicensedFunctions Features, out XdsObjects.Enums.LicenseTypes LicenseType, out DateTime Expiry, out DateTime Issued, out LicenseCompression Compression, out byte[] Compatibility)
        {
            hash = MachineHash;
            licenseId = this.LicenseId;
            licenseNumber = this.LicenseNumber;
            licenseToken = this.Token;
            Features = this.GetFeatures();
            LicenseType = this.GetLicenseType();
            Expiry = this.ExpiryDate;
            Issued = this.IssueDate;
            // Machine licenses always report no compression and no compatibility data.
            Compression = LicenseCompression.None;
            Compatibility = null;
        }

        /// <summary>
        /// Loaded from LicenseLocations on first access and cached for the life of the process, so
        /// later changes to the locations are not seen.
        /// </summary>
        internal static String[] FilePaths
        {
            get
            {
                if (filePaths == null)
                    filePaths = LicenseLocations.GetFilePaths();
                return filePaths;
            }
        }
    }
}
