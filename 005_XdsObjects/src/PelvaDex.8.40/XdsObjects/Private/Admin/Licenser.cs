/*
 * Builds a list of machine IDs for license checks and gives access to the registry keys and file
 * paths where license data lives. GetMachineIDs gathers IDs from preset sources, disk serials, MAC
 * addresses and Windows installation values, then turns each into a short hex ID with GetHashedID.
 * The first list computed is cached and returned on most later calls. When the IDs are read again,
 * the new list is compared with that first one, and LicenseCheck.MachineIDChanged is called on any
 * difference. OpenSubKey and CreateSubKey walk the same four-level license key path, one read-only
 * and the other creating each level.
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
using XdsObjects.Enums;

namespace XdsObjects.Private.Admin
{
	/// <summary>
	/// Base of the licensing classes: machine identification and license registry access.
	/// </summary>
	internal abstract class Licenser : LicenseBase
	{
		/// <summary>
		/// Use instead of Encoding.UTF8.
		/// </summary>
		internal static Encoding UTF8=Encoding.UTF8;
		/// <summary>
		/// Use instead of Encoding.ASCII.
		/// </summary>
		internal static Encoding ASCII=Encoding.GetEncoding(1252);

		/// <summary>
		/// Number of hash bytes used for a machine ID.
		/// </summary>
		private const int DIGITS_COUNT = 4;

		/// <summary>
		/// Key folder in the registry.
		/// </summary>
		protected const string LICENSE_ROOT_FOLDER = "SOFTWARE";
		/// <summary>
		/// Second level under SOFTWARE in the license key path that OpenSubKey and CreateSubKey
		/// walk.
		/// </summary>
		protected const string SYSTEM_SUBFOLDER = "Northwind Imaging";
		protected const string LICENSE_SUBFOLDER = "MICROSOFT";
		protected const string WINDOWS = "Windows";
		protected const string CURRENT="CurrentVersion";
		private const string LICENSE_MACHINE_GUID = "MachineGUID";
		/// <summary>
		/// Given in the "subkey&amp;value" form that FindKeysInRegistry matches against, i.e. value
		/// MachineGUID under subkey Cryptography.
		/// </summary>
		private const string LICENSE_MACHINE_GUID1 = "Cryptography&MachineGUID";
		private const string LICENSE_PROGRAM_FILES_DIR = "ProgramFilesDir";

		/// <summary>
		/// License filename.
		/// </summary>
		private const string LICENSE_FILENAME = "License.txt";
		/// <summary>
		/// Date format string.
		/// </summary>
		private const string DATE_FORMAT1 = "MMyyyydd";
		/// <summary>
		/// Date format string.
		/// </summary>
		private const string DATE_FORMAT = "mmHHMMyyyyssdd";
		/// <summary>
		/// Product ID registry entry.
		/// </summary>
		private const string PRODUCT_ID = "ProductID";
		/// <summary>
		/// Fax registry entry.
		/// </summary>
		private const string WARP_PRODUCT_ID = "Fax";
		/// <summary>
		/// License's registry subfolder.
		/// </summary>
		private const string LICENSE_REGISTRY_FOLDER = "Licenses";
		/// <summary>
		/// License's registry subfolder.
		/// </summary>
		private const string APPLICATION_REGISTRY_FOLDER = "Application";

		/// <summary>
		/// Common data folder (unexpanded).
		/// </summary>
		protected static readonly string DataFolderPath;
		/// <summary>
		/// Chosen over OLD_DATA_FOLDER by the static constructor when the expanded folder already
		/// exists.
		/// </summary>
		private const string DATA_FOLDER = "%ALLUSERSPROFILE%\\XdsObjects";
		private const string OLD_DATA_FOLDER = "%ALLUSERSPROFILE%\\Application Data\\XdsObjects";

		/// <summary>
		/// Holds the first ID list ever computed. It is only assigned while null, so later
		/// recomputations are compared against that first result and never replace it.
		/// </summary>
		static volatile List<string> cachovane_prehlad = null;

		private static DateTime lastHDInfoRead = DateTime.Now;

		/// <summary>
		/// Runs once per process, so the data folder choice is fixed at type load, even if the
		/// folder is created afterwards.
		/// </summary>
		static Licenser()
		{
			if (Directory.Exists(Environment.ExpandEnvironmentVariables(DATA_FOLDER)))
				DataFolderPath = DATA_FOLDER;
			else
				DataFolderPath = OLD_DATA_FOLDER;
		}

		protected Licenser()
		{
		}

		/// <summary>
		/// Reads the license data.
		/// </summary>
		internal abstract void GetLicenseData(out string productID, out ushort majorVersion, out ushort minorVersion,
			out string networkID, out LicensedFunctions functions, out LicenseTypes type, out DateTime issueTime,
			out DateTime expirationTime, out RsaDecryptor validator, out byte[] encryptedString);

		/// <summary>
		/// Licensed functions.
		/// </summary>
		internal LicensedFunctions Functions
		{
			// Keeps only the FunctionsMask bits of the Flags value from LicenseBase.
			get { return (LicensedFunctions)(Flags & FunctionsMask); }
		}

		/// <summary>
		/// License type.
		/// </summary>
		internal LicenseTypes LicenseType
		{
			// Masks the type bits, then shifts right by 14 so the field starts at bit 0 before
			// casting to LicenseTypes.
			get { return (LicenseTypes)((Flags & TypeMask) >> 14); }
		}

		/// <summary>
		/// Use for sending error messages.
		/// </summary>
		/// <param name="error_number">Unique within the Licensing system number of this error.</param>
		/// <param name="description">Description of the error.</param>
		#region static void Error(int error_number, string description).
		public static void Error(int error_number, string description)
		{
			// error_number is not used; callers only get a plain Exception whose message is the
			// description.
			throw new Exception(description);
		}
		#endregion static void Error(int error_number, string description).


		/// <summary>
		/// Use for sending information/debugging messages.
		/// </summary>
		/// <param name="description">Description of the message.</param>
		#region static void Message(string description).
		protected static void Message(string description)
		{
			Log.Write(LogLevel.Information, (object)description);
		}
		#endregion static void Message(string description).


		#region static addressinfo
		/// <summary>
		/// Queries WMI for physical network adapters and returns one hashed ID per adapter that
		/// reports a MAC. Any failure is logged, and whatever was collected so far is returned,
		/// possibly an empty list.
		/// </summary>
		public static List<string> getMachineMACAddresses(int digits_count)
		{
			string macAddress;
			List<string> macIds = new List<string>();
			try
			{
				ManagementObjectSearcher query = new ManagementObjectSearcher("root\\CIMV2", "SELECT * FROM Win32_NetworkAdapter WHERE PhysicalAdapter=True");
				foreach (ManagementObject mo in query.Get())
				{
					macAddress = mo["MACAddress"] as string;
					if (string.IsNullOrEmpty(macAddress))
						continue;

					Log.Write("MACAddress", macAddress);

					macIds.Add(Licenser.GetHashedID(macAddress, digits_count));
				}
			}
			catch (Exception error)
			{
				Message("An error occurred while querying for WMI data: " + error.Message);
			}
			return macIds;
		}

		/// <summary>
		/// Stores the current time in lastHDInfoRead; digits_count plays no part.
		/// </summary>
		private static void timestampHDInfoRead(int digits_count)
		{
			lastHDInfoRead = DateTime.Now;
		}

		/// <summary>
		/// Walks boot partitions to their disk drives, skipping drives whose interface type
		/// contains "USB", and returns hashed IDs for each drive. WMI errors are logged, and the
		/// partial list is returned.
		/// </summary>
		public static List<string> getMachineHDSerialNumber(int digits_count)
		{
			List<string> serialIds = new List<string>();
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

						string uniqueID = drive["SerialNumber"] == null ? null : drive["SerialNumber"].ToString();

						// A serial is rejected when it is empty, shorter than 8 characters after
						// trimming, made only of "20" pairs, or starts with "Volume". For a serial
						// "ABC", two IDs are added: the hash of "ABC" followed by the signature,
						// then the hash of the signature alone.
						if (string.IsNullOrEmpty(uniqueID)
							|| uniqueID.Trim().Length < 8
							|| string.IsNullOrEmpty(uniqueID.Trim().Replace("20", ""))
							|| uniqueID.Trim().StartsWith("Volume", StringComparison.InvariantCultureIgnoreCase))
						{
							string serialAndSignature = uniqueID + drive["Signature"].ToString();
							if (!string.IsNullOrEmpty(serialAndSignature))
							{
								Log.Write("Using Serial+Signature as serial: ", serialAndSignature);
								Log.Write("HD Serial used", serialAndSignature);
								serialIds.Add(Licenser.GetHashedID(serialAndSignature, digits_count));
							}
							uniqueID = drive["Signature"].ToString();
						}

						if (!string.IsNullOrEmpty(uniqueID))
						{
							Log.Write("HD Serial used", uniqueID);
							serialIds.Add(Licenser.GetHashedID(uniqueID, digits_count));
						}
					}
				}
			}
			catch (Exception error)
			{
				Message("An error occurred while querying for WMI data: " + error.Message);
			}

			return serialIds;
		}
		#endregion static addressinfo


		#region static IList<string> GetMachineIDs(int digits_count)
		internal static IList<string> MachineIDs
		{
			get { return GetMachineIDs(DIGITS_COUNT); }
		}

		internal static string PreferredID
		{
			get { return MachineIDs[0]; }
		}

		private static IList<string> GetMachineIDs(int digits_count)
		{
			lock(typeof(Licenser))
			{
				// The cached list is returned except on about 1 in 100 calls, when
				// Random.Next(100) yields 37 and the IDs are read again so changes can be
				// detected.
				if (cachovane_prehlad != null && new Random().Next(100) != 37)
					return cachovane_prehlad;

				List<string> returnIDs = new List<string>();

				// With the Empty data format, only the preset disk ID is used, and the preset
				// network ID is tried only when no disk ID is found.
				if (XdsGlobal.DataFormat == PdsDataFormat.Empty)
				{
					string presetID = PresetMachineID.DiskID();
					if (presetID != null)
					{
						Log.Write("machineID based on HD info ", presetID);
						returnIDs.Add(presetID);
					}
					if (returnIDs.Count == 0)
					{
						presetID = PresetMachineID.NetworkID();
						if (presetID != null)
						{
							Log.Write("machineID based on MAC address ", presetID);
							returnIDs.Add(presetID);
						}
					}
				}
				else
				{
					// Hardware IDs are read only on OS major version 6 or later. MAC-based IDs are
					// added only when no disk ID was found.
					if (Environment.OSVersion.Version.Major >= 6)
					{
						List<string> hardwareIDs = getMachineHDSerialNumber(digits_count);
						if (hardwareIDs != null)
						{
							Log.Write("machineID based on HD info ", String.Join(" , ", hardwareIDs.ToArray()));
							returnIDs.AddRange(hardwareIDs);
						}
						if (returnIDs.Count == 0)
						{
							hardwareIDs = getMachineMACAddresses(digits_count);
							if (hardwareIDs != null)
							{
								Log.Write("machineID based on MAC address ", String.Join(" , ", hardwareIDs.ToArray()));
								returnIDs.AddRange(hardwareIDs);
							}
						}
					}

					// Each level is opened only if the previous one opened. Installation IDs are
					// added only when SOFTWARE\MICROSOFT\Windows\CurrentVersion opens fully.
					RegistryKey key = Registry.LocalMachine;
					if (key != null)
						key = key.OpenSubKey(LICENSE_ROOT_FOLDER);
					if (key != null)
						key = key.OpenSubKey(LICENSE_SUBFOLDER);
					if (key != null)
						key = key.OpenSubKey(WINDOWS);
					if (key != null)
						key = key.OpenSubKey(CURRENT);
					if (key != null)
						AddInstallationIDs(key, digits_count, returnIDs);
				}

				// Error throws, so the caller never receives an empty list and nothing is cached.
				if (returnIDs.Count == 0)
					Error(599, "No means to locate a machine ID");

				if (cachovane_prehlad == null)
				{
					cachovane_prehlad = new List<string>(returnIDs);
					foreach (string ss in returnIDs)
					{
						Message("MachineID: " + ss);
					}
				}
				else
				{
					// The check is order-sensitive: the same IDs in a different order also count
					// as a change. MachineIDChanged may be called several times for one read.
					if (cachovane_prehlad.Count != returnIDs.Count)
						LicenseCheck.MachineIDChanged();
					for (int i = 0; i < returnIDs.Count; i++)
					{
						if (returnIDs[i] != cachovane_prehlad[i])
							LicenseCheck.MachineIDChanged();
					}
				}
				return returnIDs;
			}
		}

		/// <summary>
		/// Combines the product ID, machine GUID and Program Files creation time into one string.
		/// It adds that string's hash, plus a hash per existing license file that also includes the
		/// file's creation time. Contains checks keep duplicates out across both license paths.
		/// </summary>
		private static void AddInstallationIDs(RegistryKey key, int digits_count, List<string> returnIDs)
		{
			// A fixed fallback text is used when the value is missing, so the ID can still be
			// built.
			string productID = key.GetValue(PRODUCT_ID, "123").ToString();
			string programFilesDir = key.GetValue(LICENSE_PROGRAM_FILES_DIR, "456").ToString();
			string machineGuid = FindKeysInRegistry(new string[] { LICENSE_MACHINE_GUID1 })[0];
			DateTime programFilesCreation = new FileInfo(programFilesDir).CreationTimeUtc;
			// The separator is derived so it varies per machine. With a 23-character product ID
			// and creation minute 10: (92 + 50) % 128 = 14, and 32 + 14 = 46, giving '.'. The
			// result always falls in 32..159.
			char separator = (char)(' ' + (productID.Length * 4 + programFilesCreation.Minute * 5) % 128);
			string warpedProductID = String.Concat(new string[]
				{
					productID,
					separator.ToString(),
					machineGuid,
					separator.ToString(),
					programFilesCreation.ToString(DATE_FORMAT1)
				});

			// A missing license file is created here, so its creation time becomes part of the ID
			// from the first run on.
			foreach (string licensePath in LicenseFilepaths)
			{
				if (!File.Exists(licensePath))
				{
					try
					{
						// create the required folders
						Directory.CreateDirectory(DataFolder);

						// generate the security identifier
						SecurityIdentifier sid = new SecurityIdentifier(WellKnownSidType.WorldSid, null);
						// The world SID is translated to its local account name so the new file
						// grants that account full control.
						NTAccount ntAccount = sid.Translate(typeof(NTAccount)) as NTAccount;
						string accountName = ntAccount.ToString();

						// generate file security settings
						FileSecurity fileSecurity = new FileSecurity();
						fileSecurity.AddAccessRule(new FileSystemAccessRule(accountName,
							FileSystemRights.FullControl, AccessControlType.Allow));

						// create the file using the required security settings
						File.Create(licensePath, 1000, FileOptions.None, fileSecurity).Close();
					}
					catch
					{
					}
				}

				if (File.Exists(licensePath))
				{
					// Appends the license file's UTC creation time, down to the second, to the
					// combined string. Recreating the file therefore changes this ID.
					string registryMachineIDValue = warpedProductID + new FileInfo(licensePath).CreationTimeUtc.ToString(DATE_FORMAT);
					string fileCreationID = Licenser.GetHashedID(registryMachineIDValue, digits_count);
					if (!returnIDs.Contains(fileCreationID))
					{
						returnIDs.Add(fileCreationID);
						Log.Write("File creation time", new FileInfo(licensePath).CreationTimeUtc.ToString());
						Log.Write("File creation time - warped", registryMachineIDValue);
						Log.Write("machineID based on file creation time ", fileCreationID);
					}
				}

				string productBasedID = Licenser.GetHashedID(warpedProductID, digits_count);
				if (!returnIDs.Contains(productBasedID))
				{
					returnIDs.Add(productBasedID);
					Log.Write("ProductID - warped", warpedProductID);
					Log.Write("machineID based on X ", productBasedID);
				}
			}
		}
		#endregion static IList<string> GetMachineIDs(int digits_count)

		#region static string[] LicenseFilepaths
		/// <summary>
		/// Expanded path of the common data folder.
		/// </summary>
		internal static string DataFolder
		{
			// Expanded on every call, so %ALLUSERSPROFILE% always reflects the current
			// environment.
			get { return Environment.ExpandEnvironmentVariables(DataFolderPath); }
		}

		/// <summary>
		/// Paths of the license files.
		/// </summary>
		internal static string[] LicenseFilepaths
		{
			get
			{
				// With the Empty data format, only the install-folder license file is used.
				// Otherwise the data-folder copy is listed second.
				if (XdsGlobal.DataFormat == PdsDataFormat.Empty)
					return new string[]{Path.Combine(InstallPaths.LicenseFolder(), LICENSE_FILENAME)};
				return new string[]{Path.Combine(InstallPaths.LicenseFolder(), LICENSE_FILENAME), Path.Combine
					(DataFolder, LICENSE_FILENAME)};
			}
		}
		#endregion static string[] LicenseFilepaths

		#region static CreateSubKey/OpenSubKey
		/// <summary>
		/// Looks up registry values given as "subkey&amp;value" below HKLM\SOFTWARE\MICROSOFT, also in the
		/// 64 bit view when nothing was found.
		/// </summary>
		/// <param name="configurations">Names as "subkey&amp;value".</param>
		/// <returns>The found values, in the order of the names.</returns>
		internal static string[] FindKeysInRegistry(string[] configurations)
		{
			// Reads the default registry view first. The 64-bit view is searched only when the
			// first requested name came back empty on a 64-bit OS.
			RegistryKey LMHive = Registry.LocalMachine.OpenSubKey(LICENSE_ROOT_FOLDER).OpenSubKey(LICENSE_SUBFOLDER);
			string[] ks = FindKeys(configurations, LMHive);

			if (string.IsNullOrEmpty(ks[0]) && Environment.Is64BitOperatingSystem)
			{
				LMHive = RegistryKey.OpenBaseKey(RegistryHive.LocalMachine, RegistryView.Registry64).OpenSubKey(LICENSE_ROOT_FOLDER).OpenSubKey(LICENSE_SUBFOLDER);
				ks = FindKeys(configurations, LMHive);
			}

			return ks;
		}

		/// <summary>
		/// Matches each "subkey&amp;value" name against configs case-insensitively and fills reg at
		/// the same index. Names not found stay null. Non-string values and unreadable subkeys are
		/// skipped, and the subkey named WARP_PRODUCT_ID is never searched. A later match
		/// overwrites an earlier one.
		/// </summary>
		private static String[] FindKeys(string[] configs, RegistryKey LMHive)
		{
			String[] reg = new String[configs.Length];
			String[] multiple = LMHive.GetSubKeyNames();

			for (int i = 0; i < multiple.Length; i++)
			{
				String subkey = multiple[i];
				if (subkey == WARP_PRODUCT_ID)
					continue;

				try
				{
					RegistryKey k = LMHive.OpenSubKey(subkey);
					String[] vs = k.GetValueNames();
					foreach (String vName in vs)
					{
						object value = "";
						try
						{
							value = k.GetValue(vName);
						}
						catch
						{
						}
						if (!(value is string))
							continue;

						string full = subkey + "&" + vName;
						for (int j = 0; j < configs.Length; j++)
						{
							if (full.ToUpper() == configs[j].ToUpper())
							{
								reg[j] = value.ToString();
							}
						}
					}
				}
				catch
				{
				}
			}
			return reg;
		}

		/// <summary>
		/// Opens SOFTWARE, SYSTEM_SUBFOLDER, Licenses and Application read-only, logging each step.
		/// Null is returned at the first missing level or on any exception, and the Application key
		/// may itself be null.
		/// </summary>
		protected static RegistryKey OpenSubKey(RegistryKey where)
		{
			RegistryKey key = null;
			RegistryKey foundPathKey = null;
			RegistryKey LIRoot = null;

			try
			{
				LIRoot = where.OpenSubKey(LICENSE_ROOT_FOLDER);
				if (LIRoot == null)
				{
					Log.Write(where.ToString() + "\\Software", " IS NULL");
					return null;
				}
				Log.Write(LIRoot.ToString(), " Found");
				foundPathKey = LIRoot.OpenSubKey(SYSTEM_SUBFOLDER);
				if (foundPathKey == null)
				{
					Log.Write(LIRoot.ToString() + SYSTEM_SUBFOLDER, " IS NULL");
					return null;
				}
				Log.Write(foundPathKey.ToString(), "Found");
				key = foundPathKey.OpenSubKey(LICENSE_REGISTRY_FOLDER);
				if (key == null)
				{
					Log.Write(foundPathKey.ToString() + LICENSE_REGISTRY_FOLDER, " IS NULL");
					return null;
				}
				Log.Write(key.ToString(), "Found");
				Log.Write("Found Control", APPLICATION_REGISTRY_FOLDER);
				key = key.OpenSubKey(APPLICATION_REGISTRY_FOLDER);
			}
			catch (Exception exception)
			{
				Log.Write("Exception while reading Registry - ", exception.Message);
				Log.Write("StackTrace", exception.StackTrace);
				return null;
			}

			return key;
		}

		/// <summary>
		/// Same path as OpenSubKey, but each level is created if absent and writable. Any exception
		/// yields null.
		/// </summary>
		protected static RegistryKey CreateSubKey(RegistryKey where)
		{
			RegistryKey key = null;
			RegistryKey foundPathKey = null;
			RegistryKey LIRoot = null;

			try
			{
				LIRoot = where.CreateSubKey(LICENSE_ROOT_FOLDER);
				if (LIRoot == null)
				{
					return null;
				}
				foundPathKey = LIRoot.CreateSubKey(SYSTEM_SUBFOLDER);
				if (foundPathKey == null)
				{
					return null;
				}
				key = foundPathKey.CreateSubKey(LICENSE_REGISTRY_FOLDER);
				if (key == null)
				{
					return null;
				}
				key = key.CreateSubKey(APPLICATION_REGISTRY_FOLDER);
			}
			catch
			{
				return null;
			}

			return key;
		}

		#endregion static CreateSubKey/OpenSubKey

		#region static string GetHashedID(byte[] value, int digits_count)
		/// <summary>
		/// Encodes the specified data as an SHA1 hashed string.
		/// </summary>
		/// <param name="loc_disk_string">The string to hash.</param>
		/// <param name="digits_count">Number of hash bytes in the returned string.</param>
		/// <returns></returns>
		internal static string GetHashedID(string loc_disk_string, int digits_count)
		{
			// Uses Encoding.ASCII, not the 1252 field above, so characters outside 7-bit ASCII
			// become '?' before hashing.
			return GetHashedID(System.Text.Encoding.ASCII.GetBytes(loc_disk_string), digits_count);
		}

		/// <summary>
		/// Encodes the specified data as an SHA1 hashed string.
		/// </summary>
		/// <param name="value">The data to hash.</param>
		/// <param name="digits_count">Number of hash bytes in the returned string.</param>
		/// <returns></returns>
		internal static string GetHashedID(byte[] value, int digits_count)
		{
			// SHA-1 gives 20 bytes. Byte (i*7) % 20 is taken for each digit, so digits_count 4
			// uses bytes 0, 7, 14 and 1, giving 8 uppercase hex characters.
			byte[] fingerAsByteArray = new SHA1CryptoServiceProvider().ComputeHash(value);
			string returnString="";
			for(int i=0; i<digits_count; i++)
				returnString += fingerAsByteArray[(i*7) % fingerAsByteArray.Length].ToString("X2");

			return returnString;
		}
		#endregion static string GetHashedID(byte[] value, int digits_count)
	}
}
