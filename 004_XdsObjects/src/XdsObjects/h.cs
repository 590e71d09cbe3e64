/*
 * Builds machine identifiers for license checks and locates where license data lives on disk and
 * in the registry. GetMachineIds is the core: it gathers hashed IDs from boot-disk serials (or
 * physical network adapters when no disk qualifies), then adds IDs built from registry values and
 * file creation times, and caches the list in MachineIds under a lock. MachineId returns the first
 * entry, so list order matters. Hash shortens every source value to the same fixed-width hex form,
 * so IDs from different sources can be compared as plain strings.
 */
#pragma warning disable 1591
using System;
using System.IO;
using System.Collections.Generic;
using System.Text;
using System.Management;
using System.Security.AccessControl;
using System.Security.Cryptography;
using System.Security.Principal;
using Microsoft.Win32;
using XdsObjects.Enums;

namespace XdsObjects
{
    internal abstract class MachineLicense : LicenseBase
    {
		private const string SoftwareKey = "SOFTWARE", CompanyKey = "ValreTix Ltd", MicrosoftKey = "MICROSOFT", MachineGuidValue = "MachineGUID", CryptographyMachineGuid = "Cryptography&MachineGUID", ProgramFilesDirValue = "ProgramFilesDir", CurrentVersionKey = "CurrentVersion", WindowsKey = "Windows", LicenseFileName = "\\License.txt",
			LegacyDateFormat = "MMyyyydd", FileDateFormat = "mmHHMMyyyyssdd", ProductIdValue = "ProductID", FaxKey = "Fax", LicensesKey = "Licenses", ApplicationKey = "Application", SharedFolder = "%ALLUSERSPROFILE%\\XdsObjects", LegacySharedFolder = "%ALLUSERSPROFILE%\\Application Data\\XdsObjects";

		internal static Encoding Utf8 = Encoding.UTF8;
		internal static Encoding Windows1252 = Encoding.GetEncoding(1252);

        /// <summary>
        /// Passed to Hash as the byte count, so each ID is 8 hex characters long.
        /// </summary>
        private static int MachineIdLength = 4;

        /// <summary>
        /// Set once by the static constructor and stored unexpanded; LicenseDirectory expands it
        /// when called.
        /// </summary>
        protected static readonly string LicenseFolder;

        /// <summary>
        /// Cache of the first successful GetMachineIds result; later calls compare against it
        /// rather than replace it.
        /// </summary>
        public static List<string> MachineIds;

        /// <summary>
        /// Each subclass returns every field of its license in one call, including the signature
        /// bytes.
        /// </summary>
        internal abstract void GetLicenseDetails(out string name, out ushort major, out ushort minor, out string machineId, out LicensedFunctions functions, out LicenseTypes licenseType, out DateTime startDate, out DateTime expiryDate, out n details, out byte[] signature);
	    
        internal static RSACryptoServiceProvider CreateRsa()
        {
            return new RSACryptoServiceProvider();
        }

		/// <summary>
		/// The code argument is not used; callers get a plain Exception carrying only the message.
		/// </summary>
		public static void Fail(int code, string message)
		{
            throw new Exception(message);
		}

		protected static void Log(string message) { z.a(LogLevel.Information, (object)message); }

        /// <summary>
        /// Prefers the newer shared folder only if it already exists when the type is first used;
        /// otherwise the legacy path is used, even if that folder is missing too.
        /// </summary>
        static MachineLicense()
        {
            if (Directory.Exists(Environment.ExpandEnvironmentVariables(SharedFolder)))
                LicenseFolder = SharedFolder;
            else
                LicenseFolder = LegacySharedFolder;
        }

		internal LicensedFunctions Functions() // simpler than a struct but almost as "type" safe
		{
			// Masks FunctionBits so only the feature flags remain; the license-type bits sit
			// higher and are extracted separately by LicenseType.
			return (LicensedFunctions)((int)FunctionBits & FunctionMask);
		}

		internal LicenseTypes LicenseType() // the license term/type
		{
			// Keeps only the license-type bits and shifts them down to form a plain enum value.
			return (LicenseTypes)(((int)FunctionBits & LicenseTypeMask) >> LicenseTypeShift);
		}


        internal static IList<string> MachineIdList()
        {
            return GetMachineIds(MachineIdLength);
        }

        internal static string MachineId()
        {
            // Throws if the list is empty, but GetMachineIds fails first in that case, so index 0
            // exists whenever a list is returned.
            return MachineIdList()[0];
        }

        /// <summary>
        /// Adds one hash for each physical adapter that reports a MAC address; on a WMI error it
        /// logs and returns whatever was collected up to that point.
        /// </summary>
        public static List<string> GetNetworkIds(int length)
        {
            string macAddress = null;
            List<string> stuff = new List<string>();
            try
            {
                var searcher = new ManagementObjectSearcher("root\\CIMV2", "SELECT * FROM Win32_NetworkAdapter WHERE PhysicalAdapter=True");
                foreach (ManagementObject drive in searcher.Get())
                {
                    macAddress = drive["MACAddress"] as string;

                    if (macAddress != null)
                        stuff.Add(Hash(macAddress, length));
                }
            }
            catch (Exception e)
            {
                Log("An error occurred while querying for WMI data: " + e.Message);
            }
            return stuff;
        }

        /// <summary>
        /// Hashes the serial of each non-USB disk holding a boot partition, so removable drives
        /// don't change the ID.
        /// </summary>
        public static List<string> GetDiskIds(int length)
        {
            List<string> stuff = new List<string>();

            try
            {
                var searcher = new ManagementObjectSearcher("root\\CIMV2", "SELECT * FROM Win32_DiskPartition where BootPartition=true");
                foreach (ManagementObject drive in searcher.Get())
                {
                    var physical = drive.GetRelated("Win32_DiskDrive");
                    foreach (ManagementObject disk in physical)
                    {
                        object iFaceType = disk["InterfaceType"];

                        if (iFaceType != null && iFaceType.ToString().Contains("USB"))
                            continue;

                        string newSerial = disk["SerialNumber"] as string;
                        // Serials shorter than 4 characters are treated as unusable, and the disk
                        // Signature is used instead; a disk with neither adds nothing.
                        if (string.IsNullOrEmpty(newSerial) || newSerial.Length < 4)
                            newSerial = disk["Signature"] as string;

                        if (!string.IsNullOrEmpty(newSerial))
                            stuff.Add(Hash(newSerial, length));
                    }
                }
            }
            catch (Exception e)
            {
                Log("An error occurred while querying for WMI data: " + e.Message);
            }

            return stuff;
        }

        private static IList<string> GetMachineIds(int length)
		{
            lock (typeof(MachineLicense))
            {
               // Returns the cached list most of the time, but roughly one call in a hundred
               // rebuilds it and checks it against the cache.
               if (MachineIds != null && new Random().Next(100) != 37)
                   return MachineIds;

               List<string> foundMachineIds = new List<string>();

               // Hardware IDs are gathered only on OS major version 6 or later; network IDs are a
               // fallback used only when no disk ID was found.
               if (Environment.OSVersion.Version.Major >= 6)
               {
                   foundMachineIds.AddRange(GetDiskIds(length));
                   if (foundMachineIds.Count == 0)
                       foundMachineIds.AddRange(GetNetworkIds(length));
               }

               if (Registry.LocalMachine != null
                   && Registry.LocalMachine.OpenSubKey(SoftwareKey) != null
                   && Registry.LocalMachine.OpenSubKey(SoftwareKey).OpenSubKey(MicrosoftKey) != null
                   && Registry.LocalMachine.OpenSubKey(SoftwareKey).OpenSubKey(MicrosoftKey).OpenSubKey(WindowsKey) != null
                   && Registry.LocalMachine.OpenSubKey(SoftwareKey).OpenSubKey(MicrosoftKey).OpenSubKey(WindowsKey).OpenSubKey(CurrentVersionKey) != null)
               {
                   string productId = Registry.LocalMachine.OpenSubKey(SoftwareKey).OpenSubKey(MicrosoftKey).OpenSubKey(WindowsKey).OpenSubKey(CurrentVersionKey).GetValue(ProductIdValue, "123").ToString();
                   string usmh = Registry.LocalMachine.OpenSubKey(SoftwareKey).OpenSubKey(MicrosoftKey).OpenSubKey(WindowsKey).OpenSubKey(CurrentVersionKey).GetValue(ProgramFilesDirValue, "456").ToString();

                   string[] regents = new string[] { CryptographyMachineGuid };
                   string machid = ReadMicrosoftValues(regents)[0];

                   DateTime usmhDate = new FileInfo(usmh).CreationTimeUtc;
                   // Derives one separator character from the product ID length and the folder's
                   // creation minute, e.g. length 23 and minute 10 give (92 + 50) % 128 = 14, so '
                   // ' + 14 is '.'.
                   char varyk = (char)(' ' + ((productId.Length * 4 + usmhDate.Minute * 5) % 128));

                   string legacyMachineId = productId + varyk + machid + varyk + usmhDate.ToString(LegacyDateFormat);

                   // Creates the license file once, with full control granted to the world SID
                   // translated to its local account name so localized systems match; any failure
                   // is ignored and the file-based ID is then skipped.
                   if (!File.Exists(LicenseFilePath()))
                   {
                       try
                       {
                           Directory.CreateDirectory(LicenseDirectory());
                           SecurityIdentifier toCheck = new SecurityIdentifier(WellKnownSidType.WorldSid, null);
                           NTAccount worldUserAccount = toCheck.Translate(typeof(NTAccount)) as NTAccount;
                           string umaskedUsername = worldUserAccount.ToString();
                           FileSecurity fileSecurity = new FileSecurity();
                           fileSecurity.AddAccessRule(new FileSystemAccessRule(umaskedUsername, FileSystemRights.FullControl, AccessControlType.Allow));
                           FileStream licoutput = File.Create(LicenseFilePath(), 1000, FileOptions.None, fileSecurity);
                           licoutput.Close();
                       }
                       catch (Exception) { }
                   }

                   if (File.Exists(LicenseFilePath()))
                   {
                       // Appends the license file's creation time to the legacy ID, so this ID
                       // stays stable only while that file is not recreated.
                       string theID = legacyMachineId;
                       DateTime modify = new FileInfo(LicenseFilePath()).CreationTimeUtc;
                       theID += modify.ToString(FileDateFormat);
                       foundMachineIds.Add(Hash(theID, length));
                   }
                   // The legacy ID is always added last, after any hardware and file-based IDs.
                   foundMachineIds.Add(Hash(legacyMachineId, length));
               }

               if (foundMachineIds.Count == 0)
                   Fail(599, "No means to locate a machine ID");

               // On a rebuild, the fresh list must match the cache in count and order; p.q() is
               // called on any difference, and the cached list stays unchanged.
               if (MachineIds != null)
               {
                   if (MachineIds.Count != foundMachineIds.Count)
                       p.q();
                   for (int index = 0; index < foundMachineIds.Count; index++)
                       if (foundMachineIds[index] != MachineIds[index])
                           p.q();
                   return foundMachineIds;
               }

               MachineIds = foundMachineIds;
			   foreach (string machineIdent in foundMachineIds)
					Log("MachineID: " + machineIdent);

               return MachineIds;
            }
		}

		/// <summary>
		/// Scans every subkey of SOFTWARE\MICROSOFT except Fax, and matches "subkey&amp;value"
		/// against each requested name, ignoring case. The result array is index-aligned with
		/// names, and entries with no match stay null.
		/// </summary>
		internal static string[] ReadMicrosoftValues(string[] names)
		{
            RegistryKey softwarenode = Registry.LocalMachine.OpenSubKey(SoftwareKey).OpenSubKey(MicrosoftKey);
			string[] dtg = new string[names.Length];

			foreach (string machine in softwarenode.GetSubKeyNames())
			{
				if (machine == FaxKey)
					continue;

				// Subkeys or values that cannot be read are skipped silently, so one unreadable
				// key doesn't stop the scan.
				try
				{
					RegistryKey moviex = softwarenode.OpenSubKey(machine);
					string[] legacyType = moviex.GetValueNames();

					for (int pos = 0; pos < legacyType.Length; pos++)
					{
						object spell = "";
						try
						{
							spell = moviex.GetValue(legacyType[pos]);
						}
						catch { }

						if (!(spell is string))
							continue;

						string hmhm = machine + "&" + legacyType[pos];
						for (int i = 0; i < names.Length; i++)
							if (hmhm.ToUpper() == names[i].ToUpper())
								dtg[i] = spell.ToString();
					}
				}
				catch { }
			}

			return dtg;
		}

		/// <summary>
		/// Walks the license key path one level at a time and returns null if any level is missing
		/// or access throws.
		/// </summary>
		protected static RegistryKey OpenLicenseKey(RegistryKey root)
		{
			try
			{
				RegistryKey soft = root.OpenSubKey(SoftwareKey);
				if (soft == null) return null;
				RegistryKey company = soft.OpenSubKey(CompanyKey);
				if (company == null) return null;
				RegistryKey licenses = company.OpenSubKey(LicensesKey);
				if (licenses == null) return null;
				return licenses.OpenSubKey(ApplicationKey);
			}
			catch { return null; }
		}

		/// <summary>
		/// Creates any missing level of the same path that OpenLicenseKey reads, and returns null
		/// on failure rather than throwing.
		/// </summary>
		protected static RegistryKey CreateLicenseKey(RegistryKey root)
		{
			try
			{
				RegistryKey soft = root.CreateSubKey(SoftwareKey);
				if (soft == null) return null;
				RegistryKey company = soft.CreateSubKey(CompanyKey);
				if (company == null) return null;
				RegistryKey licenses = company.CreateSubKey(LicensesKey);
				if (licenses == null) return null;
				return licenses.CreateSubKey(ApplicationKey);
			}
			catch { return null; }
		}

		internal static string LicenseDirectory() { return Environment.ExpandEnvironmentVariables(LicenseFolder); }

		internal static string LicenseFilePath() { return LicenseDirectory() + LicenseFileName; }

        internal static string Hash(string text, int length)
        {
            // Encoding.ASCII turns non-ASCII characters into '?', so distinct non-ASCII inputs can
            // hash alike.
            return Hash(Encoding.ASCII.GetBytes(text), length);
        }

        /// <summary>
        /// Picks length bytes of the 20-byte SHA-1 digest at indices (i*7) % 20, each written as
        /// two uppercase hex digits; for length 4 that is bytes 0, 7, 14 and 1, giving 8
        /// characters.
        /// </summary>
        internal static string Hash(byte[] data, int length)
        {
            byte[] computed = new SHA1CryptoServiceProvider().ComputeHash(data);
            String reformatted = "";
            for (int i = 0; i < length; i += 1)
                reformatted += computed[(i * 7) % computed.Length].ToString("X2");
            return reformatted;
        }
    }
}
