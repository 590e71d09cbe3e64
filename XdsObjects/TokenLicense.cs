/*
 * Turns license tokens into license objects and keeps them on the machine, keyed by an uppercase
 * SHA-1 hex hash of an authentication ID. Load raises the decoded token to machineKey modulo
 * LicenseKeys.VerificationKey. Decode accepts the bytes only when their first four bytes match an
 * entry of ao.d(), and then reads function bits, an expiry and two ushort values from them. Store
 * first tries XdsLicense.a and otherwise falls back to registry values and appended hash/token
 * line pairs in files; FindAll and Find read these back in the same order of precedence. Activate,
 * Deactivate and CheckOnline talk to one shared LicenseService, whose Url and Proxy settings carry
 * over from call to call.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Numerics;
using System.Security;
using System.Security.Cryptography;
using System.Diagnostics;
using System.Net;
using Microsoft.Win32;
using System.Text;
using XdsObjects;
using XdsObjects.Enums;
using System.IO;
using System.Windows.Forms;
using System.ServiceModel;
using XdsObjects.ZenmeRen;


internal class TokenLicense : ao
{
	internal enum ActivationStatus
	{
		Success,
		Refused,
		GeneralFailure
	}

	/// <summary>
	/// Set only after Decode succeeds, so it stays null on an instance whose token failed to load.
	/// </summary>
	private string token;

	/// <summary>
	/// The hash a token was stored under. Create sets it, Merge logs it and Find matches on it.
	/// </summary>
	internal string hash;

	/// <summary>
	/// One lazily created instance shared by every call, so a Url or Proxy assigned in one call
	/// stays for the next.
	/// </summary>
	internal static LicenseService service;

	/// <summary>
	/// Exponent used by Load in BigInteger.ModPow; the static constructor assigns it.
	/// </summary>
	private static BigInteger machineKey;

	private static string[] licenseFiles;

	internal string Token
	{
		get
		{
			return this.token;
		}
	}

	internal static LicenseService Service
	{
		get
		{
			if (TokenLicense.service == null)
			{
				TokenLicense.service = new LicenseService();
			}
			return TokenLicense.service;
		}
	}

	private TokenLicense()
	{
	}

	/// <summary>
	/// Callers that store or use the primary store pass reportMismatch true; registry and file
	/// scans pass false, because a non-matching token there is expected and is only logged.
	/// </summary>
	internal static TokenLicense Create(string licenseToken, string authenticationHash, bool reportMismatch)
	{
		TokenLicense license = new TokenLicense();
		if (license.Load(licenseToken))
		{
			license.hash = authenticationHash;
			return license;
		}
		if (reportMismatch)
		{
			ao.a(599, "Machine ID Mismatch");
		}
		XdsObjects.Logger.LogMachineInfo("Machine ID mismatch in License token", licenseToken);
		return null;
	}

	internal static string FormatWithDashes(string text)
	{
		// Inserts a dash after each full group of four characters except the last. For
		// "ABCDEFGHIJKL" (12 chars) count is 2: the first pass inserts at index 4, giving
		// "ABCD-EFGHIJKL"; the second pass inserts at 9 (earlier dashes shift the positions by one
		// each), giving "ABCD-EFGH-IJKL". Strings shorter than 8 characters come back unchanged.
		int count = checked(text.Length / 4 - 1);
		int index = 0;
		while (index < count)
		{
			text = text.Substring(0, checked(index * 5 + 4)) + "-" + text.Substring(checked(index * 5 + 4));
			checked
			{
				index++;
			}
		}
		return text;
	}

	internal bool Load(string licenseToken)
	{
		bool result;
		try
		{
			// BigInteger.ToByteArray is little-endian, so data[0] is the lowest byte of the ModPow
			// result.
			byte[] data = BigInteger.ModPow(KeyCodec.Decode(licenseToken), TokenLicense.machineKey, LicenseKeys.VerificationKey).ToByteArray();
			bool valid = this.Decode(data, ao.d());
			// Any exception, from a malformed token or from a result too short for Decode to read,
			// ends in the catch below and returns false.
			if (valid)
			{
				this.token = licenseToken;
			}
			result = valid;
		}
		catch (Exception)
		{
			result = false;
		}
		return result;
	}

	/// <summary>
	/// Returns how many file paths from ao.a() received the pair; the product argument is not used
	/// here.
	/// </summary>
	internal static int StoreInFiles(string authenticationHash, string licenseToken, ushort product)
	{
		int stored = 0;
		string[] files = ao.a();
		checked
		{
			int count = files.Length;
			int index = 0;
			while (index < count)
			{
				string file = files[index];
				try
				{
					TokenLicense.AppendToFile(authenticationHash, licenseToken, ref stored, file);
				}
				catch (UnauthorizedAccessException)
				{
					AppDataFolders.baseFolder = Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData);
					TokenLicense.AppendToFile(authenticationHash, licenseToken, ref stored, file.Replace(Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData), Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData)));
				}
				catch (Exception)
				{
				}
				index++;
			}
		}
		return stored;
	}

	/// <summary>
	/// Appends the hash line and then the token line, the two-line record format that ReadFile and
	/// RemoveFromFile expect. The count is incremented only after both writes succeed.
	/// </summary>
	private static void AppendToFile(string authenticationHash, string licenseToken, ref int stored, string path)
	{
		Directory.CreateDirectory(Path.GetDirectoryName(path));
		StreamWriter streamWriter = new StreamWriter(path, true);
		try
		{
			streamWriter.WriteLine(authenticationHash);
			streamWriter.WriteLine(licenseToken);
			checked
			{
				stored++;
			}
		}
		finally
		{
			streamWriter.Close();
		}
	}

	/// <summary>
	/// Each license is one value, named by the hash, whose data is the token. ReadRegistry treats
	/// every value name under the key as a hash.
	/// </summary>
	private static bool StoreInRegistry(RegistryKey root, string authenticationHash, string licenseToken, ushort product)
	{
		RegistryKey registryKey = ao.a(root);
		bool result;
		try
		{
			if (registryKey == null)
			{
				result = false;
			}
			else
			{
				registryKey.SetValue(authenticationHash, licenseToken);
				result = true;
			}
		}
		catch (Exception)
		{
			result = false;
		}
		return result;
	}

	/// <summary>
	/// SHA-1 gives 20 bytes, so the result is always 40 uppercase hex characters. Store and Find
	/// must both use this function for their hashes to match.
	/// </summary>
	private static string HashAuthenticationId(string authenticationId)
	{
		byte[] hashBytes = new SHA1CryptoServiceProvider().ComputeHash(ao.ff.GetBytes(authenticationId));
		string text = "";
		checked
		{
			int num = 0;
			while (num < hashBytes.Length)
			{
				byte b = hashBytes[num];
				text += b.ToString("X2");
				num++;
			}
			return text;
		}
	}

	internal static TokenLicense Store(string authenticationId, string licenseToken, out string message)
	{
		string authenticationHash = TokenLicense.HashAuthenticationId(authenticationId);
		// The license is created before it is stored; its FunctionBits feed the registry and file
		// stores below.
		TokenLicense license = TokenLicense.Create(licenseToken, authenticationHash, true);
		bool stored = XdsLicense.a(licenseToken, authenticationHash);
		// The registry and file fallbacks are used only when XdsLicense.a reports failure.
		if (!stored)
		{
			// The machine-wide hive is skipped on Linux unless running as admin; the user hive and
			// files are attempted regardless, and success in any one of the three counts as
			// stored.
			bool inMachine = (XdsGlobal.Platform != OperatingPlatform.Linux || XdsGlobal.IsAdmin) && TokenLicense.StoreInRegistry(Registry.LocalMachine, authenticationHash, licenseToken, ((LicenseBase)license).FunctionBits);
			bool inUser = TokenLicense.StoreInRegistry(Registry.CurrentUser, authenticationHash, licenseToken, ((LicenseBase)license).FunctionBits);
			bool inFiles = TokenLicense.StoreInFiles(authenticationHash, licenseToken, ((LicenseBase)license).FunctionBits) > 0;
			stored = inMachine | inUser | inFiles;
		}
		if (stored)
		{
			message = "License Obtained and Stored OK";
		}
		else
		{
			message = "Failed to Store";
		}
		// Returned whether or not storing succeeded; only message tells the two apart.
		return license;
	}

	internal bool Decode(byte[] data, IList<string> machineIds)
	{
		// Builds an 8-character uppercase hex id from bytes 0–3, e.g. bytes 1A 2B 3C 4D give
		// "1A2B3C4D". No field is changed unless that id is in machineIds.
		string machineId = "";
		checked
		{
			int num = 0;
			while (num < 4)
			{
				machineId += data[num].ToString("X2");
				num++;
			}
			if (!machineIds.Contains(machineId))
			{
				return false;
			}
			// Offsets: 4–5 function bits, 6–7 days, 8–9 j, 10–11 k. BitConverter reads these in
			// the machine's byte order.
			ushort days = BitConverter.ToUInt16(data, 6);
			// 65535 days means no expiry (DateTime.MaxValue); otherwise the days count forward
			// from ReleaseDate, e.g. 30 gives ReleaseDate plus 30 days.
			this.i = ((days == 65535) ? DateTime.MaxValue : LicenseBase.ReleaseDate + new TimeSpan((int)days, 0, 0, 0));
			((LicenseBase)this).FunctionBits = BitConverter.ToUInt16(data, 4);
			this.j = BitConverter.ToUInt16(data, 8);
			this.k = BitConverter.ToUInt16(data, 10);
			return true;
		}
	}

	/// <summary>
	/// Two licenses count as the same when their j and k both match. Because licenses grows inside
	/// the loop, duplicates within found are also dropped, and the first one seen wins.
	/// </summary>
	private static void Merge(List<ao> licenses, List<ao> found)
	{
		foreach (ao candidate in found)
		{
			bool known = false;
			foreach (ao current in licenses)
			{
				known = (known || (candidate.j == current.j && candidate.k == current.k));
			}
			if (known)
			{
				continue;
			}
			licenses.Add(candidate);
			XdsObjects.Logger.LogMachineInfo(new string('=', 40), string.Empty);
			XdsObjects.Logger.LogMachineInfo("Valid licence found ", ((LicenseBase)candidate).FunctionBits.ToString() + ", " + candidate.i.ToString());
			XdsObjects.Logger.LogMachineInfo("Using LicenseToken ", (candidate as TokenLicense).token);
			XdsObjects.Logger.LogMachineInfo("Using Hash ", (candidate as TokenLicense).hash);
		}
	}

	internal static List<ao> FindAll()
	{
		List<ao> list = new List<ao>();
		string licenseToken;
		string authenticationHash;
		checked
		{
			// If the primary store yields a license that decodes, it is the only one returned and
			// the registry and files are not read.
			if (XdsLicense.a(out licenseToken, out authenticationHash))
			{
				TokenLicense stored = TokenLicense.Create(licenseToken, authenticationHash, true);
				if (stored != null)
				{
					list.Add(stored);
				}
			}
			if (list.Count != 0)
			{
				return list;
			}
			// Order sets precedence for Merge: current user, then local machine, then files from
			// ao.a(), then LicenseFiles.
			TokenLicense.Merge(list, TokenLicense.ReadRegistry(Registry.CurrentUser));
			TokenLicense.Merge(list, TokenLicense.ReadRegistry(Registry.LocalMachine));
			string[] array = ao.a();
			int num;
			for (int i = 0; i < array.Length; i = num)
			{
				string file = array[i];
				XdsObjects.Logger.LogMachineInfo("Checking file for licence", file);
				TokenLicense.Merge(list, TokenLicense.ReadFile(file));
				num = i + 1;
			}
			array = TokenLicense.LicenseFiles;
			for (int i = 0; i < array.Length; i = num)
			{
				string file = array[i];
				XdsObjects.Logger.LogMachineInfo("Checking file for licence", file);
				TokenLicense.Merge(list, TokenLicense.ReadFile(file));
				num = i + 1;
			}
			return list;
		}
	}

	/// <summary>
	/// Lists valid licenses under the key from ao.b(root). An absent key gives an empty list.
	/// </summary>
	private static List<ao> ReadRegistry(RegistryKey root)
	{
		XdsObjects.Logger.LogMachineInfo("Reading from Registry", root.ToString());
		List<ao> list = new List<ao>();
		RegistryKey registryKey = ao.b(root);
		checked
		{
			if (registryKey != null)
			{
				string[] valueNames = registryKey.GetValueNames();
				int num = 0;
				while (num < valueNames.Length)
				{
					string name = valueNames[num];
					// A value that is not a string gives null here. Create then returns null,
					// because Load catches whatever failure the decode raises.
					string licenseToken = registryKey.GetValue(name) as string;
					XdsObjects.Logger.LogMachineInfo("LicenseToken Found ", registryKey.ToString() + "\\" + licenseToken);
					TokenLicense license = TokenLicense.Create(licenseToken, name, false);
					if (license != null)
					{
						list.Add(license);
					}
					else
					{
						XdsObjects.Logger.LogMachineInfo("Failed to Initiate a license from Token", registryKey.ToString() + "\\" + licenseToken);
					}
					num++;
				}
			}
			return list;
		}
	}

	/// <summary>
	/// A missing file gives an empty list. Otherwise the file is read as consecutive hash/token
	/// line pairs until end of stream.
	/// </summary>
	private static List<ao> ReadFile(string path)
	{
		XdsObjects.Logger.LogMachineInfo("Checking license file ", path);
		List<ao> list = new List<ao>();
		if (!File.Exists(path))
		{
			return list;
		}
		StreamReader streamReader = new StreamReader(path);
		try
		{
			while (!streamReader.EndOfStream)
			{
				string authenticationHash = streamReader.ReadLine();
				string licenseToken = streamReader.ReadLine();
				XdsObjects.Logger.LogMachineInfo("LicenseToken Found from " + path, licenseToken);
				TokenLicense license = TokenLicense.Create(licenseToken, authenticationHash, false);
				if (license != null)
				{
					list.Add(license);
				}
				else
				{
					XdsObjects.Logger.LogMachineInfo("Failed to initiate license from license file ", path);
				}
			}
		}
		finally
		{
			streamReader.Close();
		}
		return list;
	}

	internal static void RemoveAll(RegistryKey root)
	{
		// "ALL" is a sentinel that Remove treats as match-everything. A real hash is 40 hex
		// characters and cannot equal it.
		TokenLicense.Remove(root, "ALL");
	}

	internal static void Remove(RegistryKey root, string authenticationHash)
	{
		RegistryKey registryKey = null;
		// Uses the same ao.a(root) key that StoreInRegistry writes to; a missing key means there
		// is nothing to remove.
		registryKey = ao.a(root);
		if (registryKey == null)
		{
			return;
		}
		string[] valueNames = registryKey.GetValueNames();
		checked
		{
			int num = 0;
			while (num < valueNames.Length)
			{
				string text = valueNames[num];
				if (authenticationHash == "ALL" || text == authenticationHash)
				{
					registryKey.DeleteValue(text);
				}
				num++;
			}
		}
	}

	/// <summary>
	/// Truncates each existing file to zero length instead of deleting it. Missing files are
	/// skipped, and an error on one file does not stop the rest.
	/// </summary>
	internal static void ClearFiles(IEnumerable<string> paths)
	{
		IEnumerator<string> enumerator = paths.GetEnumerator();
		try
		{
			while (enumerator.MoveNext())
			{
				string current = enumerator.Current;
				try
				{
					if (File.Exists(current))
					{
						new StreamWriter(current, false).Close();
					}
				}
				catch (Exception)
				{
				}
			}
		}
		finally
		{
			if (enumerator != null)
			{
				enumerator.Dispose();
			}
		}
	}

	/// <summary>
	/// Copies every hash/token pair except those whose hash equals authenticationHash into path +
	/// ".tmp", then swaps that file into place.
	/// </summary>
	internal static void RemoveFromFile(string path, string authenticationHash)
	{
		StreamReader streamReader = null;
		StreamWriter streamWriter = null;
		string text = path + ".tmp";
		DateTime creationTimeUtc = DateTime.Now;
		try
		{
			// Saved before rewriting, because the moved temp file would otherwise carry a new
			// creation time; the last line of the finally block puts this value back.
			creationTimeUtc = new FileInfo(path).CreationTimeUtc;
			Directory.CreateDirectory(Path.GetDirectoryName(path));
			streamReader = new StreamReader(path);
			streamWriter = new StreamWriter(text, false);
			// Reads two lines per iteration, so pairs stay aligned only while the file holds whole
			// records.
			while (streamReader.Peek() >= 0)
			{
				string storedHash = streamReader.ReadLine();
				string licenseToken = streamReader.ReadLine();
				if (!(storedHash == authenticationHash))
				{
					streamWriter.WriteLine(storedHash);
					streamWriter.WriteLine(licenseToken);
				}
			}
		}
		finally
		{
			// Both streams are closed, with close errors ignored, before the delete and move, so
			// neither file is still held open by this method.
			try
			{
				streamReader.Close();
			}
			catch (Exception)
			{
			}
			try
			{
				streamWriter.Close();
			}
			catch (Exception)
			{
			}
			File.Delete(path);
			File.Move(text, path);
			new FileInfo(path).CreationTimeUtc = creationTimeUtc;
		}
	}

	/// <summary>
	/// Statuses: a transport failure leaves GeneralFailure from RequestLicense. A reply of "ERROR:
	/// Unknown Authentication ID" becomes GeneralFailure, and any other reply starting with "ERROR"
	/// becomes Refused. For example, a server reply "ERROR: Expired" arrives as Success and is
	/// changed to Refused. A reply without that prefix is treated as a token and passed to Store.
	/// </summary>
	internal static TokenLicense Activate(string authenticationId, string originalLicense, string firstDetail, string secondDetail, string serviceUrl, out string message, out string response, string proxyUser, string proxyPassword, string proxyDomain, out ActivationStatus status, LicenseActivationMethod method)
	{
		TokenLicense.RequestLicense(authenticationId, originalLicense, firstDetail, secondDetail, serviceUrl, proxyUser, proxyPassword, proxyDomain, out status, out response, method);
		TokenLicense result;
		if (response == "ERROR: Unknown Authentication ID")
		{
			if (status == ActivationStatus.Success)
			{
				status = ActivationStatus.GeneralFailure;
			}
			message = response;
			result = null;
		}
		else
		{
			if (!response.StartsWith("ERROR"))
			{
				result = TokenLicense.Store(authenticationId, response, out message);
			}
			else
			{
				if (status == ActivationStatus.Success)
				{
					status = ActivationStatus.Refused;
				}
				message = response;
				result = null;
			}
		}
		return result;
	}

	internal static ActivationStatus Deactivate(List<string> licenses, string firstDetail, string secondDetail, string proxyUser, string proxyPassword, string proxyDomain, string serviceUrl)
	{
		LicenseService licenseService = TokenLicense.Service;
		// An empty serviceUrl keeps whatever Url the shared service already has, possibly one set
		// by an earlier call.
		if (serviceUrl != "")
		{
			licenseService.Url = serviceUrl;
		}
		// The loop repeats only after a 407 proxy challenge with no proxy credentials set.
		// Credentials are then set, so a second 407 falls to the error branch; all other paths
		// return.
		while (true)
		{
			try
			{
				if (licenseService.RemoveLicense(licenses.ToArray(), firstDetail, secondDetail, XdsGlobal.FileVersion) == "SUCCESS")
				{
					return ActivationStatus.Success;
				}
				// Any reply other than exactly "SUCCESS" counts as failure.
				return ActivationStatus.GeneralFailure;
			}
			catch (WebException ex)
			{
				if (ex.Response == null)
				{
					WebExceptionStatus status = ex.Status;
					if (status != WebExceptionStatus.NameResolutionFailure)
					{
						if (status != WebExceptionStatus.ConnectFailure)
						{
							if (status != WebExceptionStatus.Timeout)
							{
								if (status != WebExceptionStatus.RequestProhibitedByProxy)
								{
									ao.a("ERROR DeActivating License: " + ex.Message);
								}
								else
								{
									ao.a("ERROR DeActivating License: Proxy Server prohibited connection to the license server");
								}
							}
							else
							{
								ao.a("ERROR DeActivating License: Timed out connecting to license server");
							}
						}
						else
						{
							ao.a("ERROR DeActivating License: Failed to connect to license server");
						}
					}
					else
					{
						ao.a("ERROR DeActivating License: The license server name could not be resolved");
					}
				}
				else
				{
					if (((HttpWebResponse)ex.Response).StatusCode == HttpStatusCode.ProxyAuthenticationRequired)
					{
						if (licenseService.Proxy != null && licenseService.Proxy.Credentials != null)
						{
							ao.a("ERROR DeActivating License: Proxy authentication Required");
						}
						else
						{
							licenseService.Proxy = WebRequest.DefaultWebProxy;
							licenseService.Proxy.Credentials = new NetworkCredential(proxyUser, proxyPassword, proxyDomain);
							continue;
						}
					}
					else
					{
						ao.a("ERROR DeActivating License: Web operation failed");
					}
					ao.a(ex.Message);
				}
				return ActivationStatus.GeneralFailure;
			}
			catch (InvalidOperationException ex)
			{
				ao.a("ERROR DeActivating License: Web operation failed " + ex.Message);
				return ActivationStatus.GeneralFailure;
			}
			catch (Exception ex)
			{
				ao.a("ERROR DeActivating License: " + ex.Message);
				return ActivationStatus.GeneralFailure;
			}
		}
	}

	private static string GetIpAddresses()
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
			{
				result = result + address.ToString() + " ";
			}
		}
		return result;
	}

	private static void RequestLicense(string authenticationId, string originalLicense, string firstDetail, string secondDetail, string serviceUrl, string proxyUser, string proxyPassword, string proxyDomain, out ActivationStatus status, out string response, LicenseActivationMethod method)
	{
		// Stays GeneralFailure unless GetLicense2 returns. A transport error therefore keeps
		// GeneralFailure while response carries the "ERROR: ..." text that Activate checks.
		status = ActivationStatus.GeneralFailure;
		LicenseService licenseService = TokenLicense.Service;
		if (serviceUrl != "")
		{
			licenseService.Url = serviceUrl;
		}
		List<string> list = new List<string>();
		// Offline activation sends no machine details. The original license, if any, is still
		// sent.
		if (method != LicenseActivationMethod.Offline)
		{
			try
			{
				string str = "";
				foreach (string current in ao.d())
				{
					str = str + " " + current;
				}
				list.Add("IPs = " + TokenLicense.GetIpAddresses());
				list.Add("Machine = " + Environment.MachineName);
				list.Add("User = " + Environment.UserDomainName + "\\" + Environment.UserName);
				list.Add("Interactive = " + Environment.UserInteractive.ToString());
				list.Add("OS = " + Environment.OSVersion.ToString());
				list.Add("FileVersion = " + XdsGlobal.FileVersion);
				list.Add("ActivationMethod = " + method.ToString());
				list.Add("MachineIDs = " + str);
			}
			catch (Exception ex)
			{
				list.Add("Failed to get machine info - " + ex.Message);
			}
		}
		if (!string.IsNullOrEmpty(originalLicense))
		{
			list.Add("OriginalLicense = " + originalLicense);
		}
		// Same retry rule as Deactivate: only the first 407 without proxy credentials repeats the
		// request, and every other path reaches the return.
		while (true)
		{
			try
			{
				response = licenseService.GetLicense2(ao.c(), "XdsObjects " + XdsGlobal.FileVersion, list.ToArray(), authenticationId, firstDetail, secondDetail, "Workstation");
				status = ActivationStatus.Success;
			}
			catch (WebException ex)
			{
				if (ex.Response == null)
				{
					WebExceptionStatus webStatus = ex.Status;
					if (webStatus != WebExceptionStatus.NameResolutionFailure)
					{
						if (webStatus != WebExceptionStatus.ConnectFailure)
						{
							if (webStatus != WebExceptionStatus.Timeout)
							{
								if (webStatus != WebExceptionStatus.RequestProhibitedByProxy)
								{
									response = "ERROR: " + ex.Message;
								}
								else
								{
									response = "ERROR: Proxy Server prohibited connection to the license server";
								}
							}
							else
							{
								response = "ERROR: Timed out connecting to license server";
							}
						}
						else
						{
							response = "ERROR: Failed to connect to license server";
						}
					}
					else
					{
						response = "ERROR: The license server name could not be resolved";
					}
				}
				else
				{
					if (((HttpWebResponse)ex.Response).StatusCode == HttpStatusCode.ProxyAuthenticationRequired)
					{
						if (licenseService.Proxy != null && licenseService.Proxy.Credentials != null)
						{
							response = "ERROR: Proxy authentication Required";
						}
						else
						{
							licenseService.Proxy = WebRequest.DefaultWebProxy;
							licenseService.Proxy.Credentials = new NetworkCredential(proxyUser, proxyPassword, proxyDomain);
							continue;
						}
					}
					else
					{
						response = "ERROR: Web operation failed";
					}
					ao.a(ex.Message);
				}
			}
			catch (InvalidOperationException ex)
			{
				response = "ERROR: Web operation failed";
				ao.a(ex.Message);
			}
			catch (Exception ex)
			{
				response = "ERROR: " + ex.Message;
				ao.a(ex.Message);
			}
			return;
		}
	}

	internal static void CheckOnline(string identifier)
	{
		LicenseService licenseService = TokenLicense.Service;
		licenseService.Url = "http://licenseserver2.example/LicenseService.asmx";
		try
		{
			IPAddress[] hostAddresses = Dns.GetHostAddresses(Dns.GetHostName());
			string address;
			// Only the first host address is reported, with "localhost" when there is none.
			if (hostAddresses.Length == 0)
			{
				address = "localhost";
			}
			else
			{
				address = hostAddresses[0].ToString();
			}
			// A reply starting with "ERROR: SHUTDOWN" makes the application exit. Any exception,
			// including a failed connection, is treated as offline use and does not stop the
			// application.
			if (!licenseService.GetLicense(ao.c(), XdsGlobal.FileVersion, identifier, Process.GetCurrentProcess().MachineName, address, "Workstation").StartsWith("ERROR: SHUTDOWN"))
			{
				ao.a("Online Use. Machine Name :" + Process.GetCurrentProcess().MachineName + " IP :" + address);
			}
			else
			{
				ao.a("Application Failure");
				Application.Exit();
			}
		}
		catch (Exception ex)
		{
			ao.a("Offline Use");
			ao.a(ex.Message);
		}
	}

	/// <summary>
	/// Hashes the ID the same way Store does and returns the first match from FindAll, or null.
	/// Because FindAll may return only the primary-store license, registry or file entries are not
	/// searched in that case.
	/// </summary>
	internal static TokenLicense Find(string authenticationId)
	{
		string text = TokenLicense.HashAuthenticationId(authenticationId);
		foreach (ao item in TokenLicense.FindAll())
		{
			TokenLicense current = item as TokenLicense;
			if (current != null && current.hash == text)
			{
				return current;
			}
		}
		return null;
	}

	/// <summary>
	/// Resolved once from MachineInfo.GetLicenseFilePaths and cached; FindAll scans these after the
	/// ao.a() paths.
	/// </summary>
	internal static string[] LicenseFiles
	{
		get
		{
			if (TokenLicense.licenseFiles == null)
			{
				TokenLicense.licenseFiles = MachineInfo.GetLicenseFilePaths();
			}
			return TokenLicense.licenseFiles;
		}
	}

	/// <summary>
	/// Copies the decoded fields into the out parameters; kind is always n.a and data is always
	/// null for token licenses.
	/// </summary>
	internal override void c(out string hashValue, out ushort firstValue, out ushort secondValue, out string licenseToken, out LicensedFunctions functions, out LicenseTypes types, out DateTime expires, out DateTime otherDate, out n kind, out byte[] data)
	{
		hashValue = this.hash;
		firstValue = this.j;
		secondValue = this.k;
		licenseToken = this.Token;
		functions = this.f();
		types = this.g();
		expires = this.i;
		otherDate = this.h;
		kind = n.a;
		data = null;
	}

	static TokenLicense()
	{
		TokenLicense.machineKey = new BigInteger(3);
		TokenLicense.licenseFiles = null;
	}
}
