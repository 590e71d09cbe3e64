using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Globalization;
using System.IO;
using System.Security.Cryptography;
using System.Security.Permissions;
using System.Security.Policy;
using System.Text;
using System.Threading;
using XdsObjects;
using XdsObjects.Enums;

internal class StrongNameLicence : MachineIdManager
{
	// Strong-name public key blobs of licensed partner assemblies (placeholders).
	private static readonly byte[] PartnerPublicKey1 = new byte[] { 0x00 };

	private static readonly byte[] PartnerPublicKey2 = new byte[] { 0x00 };

	private static readonly byte[] PartnerPublicKey3 = new byte[] { 0x00 };

	private static readonly byte[] PartnerPublicKey4 = new byte[] { 0x00 };

	private static PartnerKey[] GetPartnerKeys()
	{
		return new PartnerKey[]
		{
			new PartnerKey(PartnerPublicKey1, DateTime.MaxValue, XdsLicense.c),
			new PartnerKey(PartnerPublicKey2, DateTime.MaxValue, XdsLicense.c),
			new PartnerKey(PartnerPublicKey3, DateTime.MaxValue, 2975),
			new PartnerKey(PartnerPublicKey4, DateTime.MaxValue, 2975)
		};
	}

	private static bool IsCallerSignedWith(int keyIndex)
	{
		try
		{
			PartnerKey[] keys = StrongNameLicence.GetPartnerKeys();
			StackTrace trace = new StackTrace();
			StackFrame[] frames = trace.GetFrames();
			int index = 0;
			while (index < frames.Length)
			{
				StackFrame frame = frames[index];
				StrongName strongName = HostEvidence.Get<StrongName>(frame.GetMethod().Module.Assembly.Evidence);
				if (strongName != null && strongName.PublicKey != null && strongName.PublicKey.Equals(keys[keyIndex].PublicKey))
				{
					return true;
				}
				index++;
			}
			return false;
		}
		catch (Exception ex)
		{
			LogInfo("Exception is thrown " + ex.Message);
			return false;
		}
	}

	internal static List<MachineIdManager> GetLicences()
	{
		List<MachineIdManager> licences = new List<MachineIdManager>();
		PartnerKey[] keys = StrongNameLicence.GetPartnerKeys();
		int index = 0;
		while (index < keys.Length)
		{
			if (StrongNameLicence.IsCallerSignedWith(index))
			{
				licences.Add(new StrongNameLicence(index));
			}
			index++;
		}
		return licences;
	}

	internal StrongNameLicence(int keyIndex)
	{
		PartnerKey key = StrongNameLicence.GetPartnerKeys()[keyIndex];
		this.ExpiryDate = key.Expiry;
		this.FunctionBits = key.Id;
		this.MajorVersion = 65535;
		this.MinorVersion = (ushort)keyIndex;
		ThreadPool.QueueUserWorkItem(new WaitCallback(key.Announce));
	}

	internal override void GetLicenseDetails(out string licensee, out ushort serial, out ushort index, out string note, out LicensedFunctions functions, out LicenseTypes licenseType, out DateTime expiry, out DateTime issued, out n source, out byte[] signature)
	{
		licensee = "";
		serial = this.MajorVersion;
		index = this.MinorVersion;
		note = "";
		functions = this.Functions;
		licenseType = LicenseType;
		expiry = this.ExpiryDate;
		issued = this.StartDate;
		source = global::n.b;
		signature = null;
	}

	private class PartnerKey
	{
		internal StrongNamePublicKeyBlob PublicKey;

		internal ushort Id;

		internal DateTime Expiry;

		internal LicenseTypes LicenseType;

		private static bool announced;

		internal string Message = "";

		internal PartnerKey(byte[] publicKey, DateTime expiry, ushort id, string message)
		{
			this.PublicKey = new StrongNamePublicKeyBlob(publicKey);
			this.Id = id;
			this.Expiry = expiry;
			this.Message = message;
		}

		internal PartnerKey(byte[] publicKey, DateTime expiry, ushort id)
		{
			this.PublicKey = new StrongNamePublicKeyBlob(publicKey);
			this.Id = id;
			this.Expiry = expiry;
		}

		internal void Announce(object state)
		{
			lock (this.Message)
			{
				if (this.Message != "" && !PartnerKey.announced)
				{
					TokenLicense.CheckOnline(this.Message);
					PartnerKey.announced = true;
				}
			}
		}
	}
}
#if XDS_MERGE_DUP // SignatureFileLicence is XdsObjectsLic, built from XdsObjects/XdsObjectsLic.cs
internal class SignatureFileLicence : h
{
	private static StackFrame[] cachedFrames;

	// RSA public key blob used to verify licence files (placeholder).
	private static readonly byte[] VerifierPublicKey = new byte[] { 0x00 };

	private static byte[] ReadLicenceData()
	{
		RSACryptoServiceProvider verifier = SignatureFileLicence.CreateVerifier();
		StackTrace trace = new StackTrace();
		if (SignatureFileLicence.cachedFrames == null)
		{
			SignatureFileLicence.cachedFrames = trace.GetFrames();
		}
		List<string> checkedFiles = new List<string>();
		StackFrame[] frames = SignatureFileLicence.cachedFrames;
		int index = 0;
		while (index < frames.Length)
		{
			StackFrame frame = frames[index];
			string path = frame.GetMethod().Module.Assembly.GetFiles()[0].Name;
			if (!checkedFiles.Contains(path))
			{
				checkedFiles.Add(path);
				byte[] data = SignatureFileLicence.ReadLicenceFile(verifier, path);
				if (data != null)
				{
					return data;
				}
			}
			index++;
		}
		return null;
	}

	internal SignatureFileLicence()
	{
		byte[] data = SignatureFileLicence.ReadLicenceData();
		if (data == null)
		{
			global::h.a(599, "Inconsistent Signature licensing");
		}
		int days = BitConverter.ToInt32(data, 16);
		if (days >= 65535)
		{
			this.m = DateTime.MaxValue;
		}
		else
		{
			this.m = new DateTime(2007, 10, 1).AddDays((double)days);
		}
		this.k = (ushort)BitConverter.ToInt32(data, 12);
	}

	internal static List<h> GetLicences()
	{
		List<h> licences = new List<h>();
		byte[] data = SignatureFileLicence.ReadLicenceData();
		if (data != null)
		{
			licences.Add(new SignatureFileLicence());
		}
		return licences;
	}

	internal override void a(out string licensee, out ushort serial, out ushort index, out string note, out LicensedFunctions functions, out LicenseTypes licenseType, out DateTime expiry, out DateTime issued, out n source, out byte[] signature)
	{
		licensee = "";
		serial = 0;
		index = 0;
		note = "";
		functions = this.g();
		licenseType = cy();
		expiry = this.m;
		issued = this.l;
		source = global::n.c;
		signature = null;
	}

	private static byte[] ReadLicenceFile(RSACryptoServiceProvider verifier, string assemblyPath)
	{
		try
		{
			if (!File.Exists(assemblyPath + ".lic"))
			{
				return null;
			}
			byte[] signedData = new SHA1Managed().ComputeHash(File.ReadAllBytes(assemblyPath));
			TextReader reader = new StreamReader(assemblyPath + ".lic", global::h.s);
			StringBuilder header = new StringBuilder();
			string line;
			do
			{
				line = reader.ReadLine();
				header.AppendLine(line);
			}
			while (!line.StartsWith("----"));
			byte[] content = new byte[32];
			line = reader.ReadLine();
			int index = 0;
			while (index < 32)
			{
				content[index] = byte.Parse(line.Substring(index * 2, 2), NumberStyles.AllowHexSpecifier);
				index++;
			}
			byte[] headerBytes = global::h.s.GetBytes(header.ToString());
			int hashLength = signedData.Length;
			Array.Resize<byte>(ref signedData, hashLength + headerBytes.Length + content.Length);
			Array.Copy(headerBytes, 0, signedData, hashLength, headerBytes.Length);
			Array.Copy(content, 0, signedData, hashLength + headerBytes.Length, content.Length);
			byte[] signature = new byte[128];
			int row = 0;
			while (row < 4)
			{
				line = reader.ReadLine();
				int column = 0;
				while (column < 32)
				{
					signature[row * 32 + column] = byte.Parse(line.Substring(column * 2, 2), NumberStyles.AllowHexSpecifier);
					column++;
				}
				row++;
			}
			reader.Close();
			if (!verifier.VerifyData(signedData, new SHA1Managed(), signature))
			{
				return null;
			}
			int position = 0;
			while (position < content.Length - 2)
			{
				content[position] ^= (byte)(content[content.Length - 2 + position % 2] ^ position * 23 % 241 ^ 135);
				position++;
			}
			return content;
		}
		catch
		{
		}
		return null;
	}

	private static RSACryptoServiceProvider CreateVerifier()
	{
		RSACryptoServiceProvider rSACryptoServiceProvider = global::h.e();
		rSACryptoServiceProvider.ImportCspBlob(SignatureFileLicence.VerifierPublicKey);
		return rSACryptoServiceProvider;
	}
}
#endif
