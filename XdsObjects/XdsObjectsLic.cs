/*
 * Finds and checks a signed licence file that sits beside the entry executable or beside any
 * assembly on the call stack, and turns its decoded payload into a License. GenLic collects
 * candidate paths and passes each to TryVerify. TryVerify finds the matching .lic file, checks its
 * RSA signature over the binary's SHA-1 hash plus the licence text and payload, and unmasks the
 * 32-byte payload. The constructor reads the expiry and ID from that payload. Stack frames from
 * the first search are cached in a static field and reused by every later search.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Globalization;
using System.IO;
using System.Reflection;
using System.Security.Cryptography;
using System.Text;
using XdsObjects;
using XdsObjects.Enums;

internal class XdsObjectsLic : License
{
    /// <summary>
    /// Filled on the first GenLic call and never refreshed, so later searches walk the first
    /// caller's stack rather than their own.
    /// </summary>
    private static StackFrame[] cachedFrames;

    public static void EnsureLoaded()
    {
    }

    internal XdsObjectsLic()
    {
        // GenLic runs the whole search again instead of reusing the result GetLics already
        // obtained.
        byte[] license2 = GenLic();
        if (license2 == null)
        {
            Error(599, "Inconsistent Signature licensing");
        }
        // Payload bytes 16 to 19 hold a day count. A value below 65535 means that many days after
        // a fixed base date, so 100 gives the base date plus 100 days. Any larger value means the
        // licence never expires.
        var num = BitConverter.ToInt32(license2, 16);
        if (num < 65535)
        {
            this.ExpiryDate = new DateTime(2007, 10, 1).AddDays(num);
        }
        else
        {
            this.ExpiryDate = DateTime.MaxValue;
        }
        // Only the low 16 bits of the int at offset 12 are kept, so 0x00012345 becomes 0x2345.
        ID = (ushort) BitConverter.ToInt32(license2, 12);
    }

    internal static List<License> GetLics()
    {
        var licenses = new List<License>();
        if (GenLic() == null)
        {
            return licenses;
        }
        licenses.Add(new XdsObjectsLic());
        return licenses;
    }

    private static byte[] GenLic()
    {
        // Holds every path already tried, so a location that appears both as the entry assembly
        // and on the stack is verified only once.
        var skipSecureCheck = new List<string>();
        RSACryptoServiceProvider verifier;
        try
        {
            verifier = CheckVerification();
        }
        catch (Exception ex)
        {
            // a verification key that cannot be loaded verifies no licence file
            XdsGlobal.Log("Error in CheckOK - verification key - " + ex.Message);
            return null;
        }
        string[] files;
        try
        {
            // The entry assembly is checked first. It can be null when the host is unmanaged, and
            // dynamic assemblies have no file to look beside.
            if (Assembly.GetEntryAssembly() != null && !Assembly.GetEntryAssembly().IsDynamic)
            {
                files = new[]
                {
                    Assembly.GetEntryAssembly().GetFiles()[0].Name,
                    Assembly.GetEntryAssembly().CodeBase
                };
                for (var num = 0; num < files.Length; num++)
                {
                    var file = files[num];
                    if (skipSecureCheck.Contains(file))
                    {
                        continue;
                    }
                    skipSecureCheck.Add(file);
                    var array3 = TryVerify(verifier, file);
                    if (array3 != null)
                    {
                        return array3;
                    }
                }
            }
        }
        catch (Exception ex)
        {
            XdsGlobal.Log("Error in CheckOK - executable - " + ex.Message);
        }

        // A new StackTrace is built on every call, but once the cache is filled it is discarded
        // unused.
        var st = new StackTrace();
        if (cachedFrames == null)
        {
            cachedFrames = st.GetFrames();
        }
        var frames = cachedFrames;
        // Frames run from the innermost outward, so the first assembly whose licence verifies
        // wins.
        for (var num5 = 0; num5 < frames.Length; num5++)
        {
            var af = frames[num5];
            try
            {
                var assembly = af.GetMethod().Module.Assembly;
                if (assembly.IsDynamic)
                {
                    continue;
                }
                // Unlike the entry-assembly branch, CodeBase is turned into a local path here
                // before TryVerify sees it.
                files = new[]
                {
                    assembly.GetFiles()[0].Name,
                    new Uri(assembly.CodeBase).LocalPath
                };
                for (var size = 0; size < files.Length; size++)
                {
                    var e = files[size];
                    if (skipSecureCheck.Contains(e))
                    {
                        continue;
                    }
                    skipSecureCheck.Add(e);
                    var ag = TryVerify(verifier, e);
                    if (ag != null)
                    {
                        return ag;
                    }
                }
            }
            catch (Exception ex)
            {
                // A failure in one frame is logged and the walk moves on to the next frame.
                XdsGlobal.Log("Error in CheckOK - stack - " + ex.Message);
            }
        }
        // A null result means no licence; GetLics then returns an empty list.
        return null;
    }

    /// <summary>
    /// Only the functions, level, expiry and maintenance expiry come from the licence; every other
    /// output is a fixed blank value.
    /// </summary>
    internal override void GetLicenseDetails(out string name, out ushort major, out ushort minor, out string serial, out LicensedFunctions functions, out LicenseTypes type, out DateTime expiry, out DateTime maintenanceExpiry, out EvaluationLicenseType evaluationType, out byte[] data)
    {
        name = "";
        major = 0;
        minor = 0;
        serial = "";
        functions = LicensedFunctions();
        type = LicenseLevel();
        expiry = ExpiryDate;
        maintenanceExpiry = MaintenanceExpiryDate;
        evaluationType = EvaluationLicenseType.None;
        data = null;
    }

    private static byte[] TryVerify(RSACryptoServiceProvider verifier, string file)
    {
        if (string.IsNullOrEmpty(file))
        {
            return null;
        }
        try
        {
            var licFile = string.Empty;
            var prefixedFile = string.Empty;
            var file2 = string.Empty;
            var fileName = Path.GetFileName(file);
            // This case-sensitive name check skips any file whose name contains one of these
            // fragments.
            if (fileName.Contains("dicomobjects") || fileName.Contains("msvb") || fileName.Contains("explorer") || fileName.Contains("user32"))
            {
                return null;
            }

            var uri = new Uri(file);
            if (!uri.IsFile)
            {
                return null;
            }
            file2 = uri.LocalPath;

            // Two candidate names are built. For C:\app\tool.exe with prefix p they are
            // C:\app\tool.exe.p.lic and C:\app\tool.p.lic. Without a prefix they are tool.exe.lic
            // and tool.lic.
            if (string.IsNullOrEmpty(XdsGlobal.SigningLicensePrefix))
            {
                licFile = file2 + ".lic";
            }
            else
            {
                licFile = file2 + "." + XdsGlobal.SigningLicensePrefix + ".lic";
            }

            string dj = Path.GetDirectoryName(file2);
            string str2 = Path.GetFileNameWithoutExtension(file2);
            if (string.IsNullOrEmpty(XdsGlobal.SigningLicensePrefix))
            {
                str2 += ".lic";
            }
            else
            {
                str2 = str2 + "." + XdsGlobal.SigningLicensePrefix + ".lic";
            }
            prefixedFile = Path.Combine(dj, str2);

            string text2;
            // The name that keeps the full file name is preferred when both files exist.
            if (File.Exists(licFile))
            {
                text2 = licFile;
            }
            else if (File.Exists(prefixedFile))
            {
                text2 = prefixedFile;
            }
            else
            {
                return null;
            }

            XdsObjects.Logger.LogMachineInfo("Verifying licence file ", text2);
            // Hashing the binary itself ties the licence to that exact file, so any change to the
            // file breaks verification.
            var array = new SHA1Managed().ComputeHash(File.ReadAllBytes(file2));
            var streamReader = new StreamReader(text2, LicenseEncoding);
            var builder = new StringBuilder();

            string line;
            // Header lines are gathered up to and including the first line starting with "----",
            // each re-ended with CRLF. If the file ends first, line becomes null and the exception
            // is caught below.
            do
            {
                line = streamReader.ReadLine();
                builder.Append(line + "\r\n");
            } while (!line.StartsWith("----"));

            // The line after the separator holds 64 hex characters, which become the 32-byte
            // payload.
            var array3 = new byte[32];
            line = streamReader.ReadLine();
            for (var num = 0; num < 32; num++)
            {
                array3[num] = byte.Parse(line.Substring(num * 2, 2), NumberStyles.AllowHexSpecifier);
            }

            // The signed message is laid out as the 20-byte SHA-1 hash, then the header text
            // bytes, then the 32 payload bytes.
            var text = LicenseEncoding.GetBytes(builder.ToString());
            var length = array.Length;
            Array.Resize(ref array, length + text.Length + array3.Length);
            Array.Copy(text, 0, array, length, text.Length);
            Array.Copy(array3, 0, array, length + text.Length, array3.Length);

            // Four lines of 64 hex characters make the 128-byte signature.
            var array2 = new byte[128];
            for (var num1 = 0; num1 < 4; num1++)
            {
                line = streamReader.ReadLine();
                for (var num5 = 0; num5 < 32; num5++)
                {
                    array2[(num1 * 32) + num5] = byte.Parse(line.Substring(num5 * 2, 2), NumberStyles.AllowHexSpecifier);
                }
            }
            streamReader.Close();

            if (!verifier.VerifyData(array, new SHA1Managed(), array2))
            {
                XdsObjects.Logger.LogMachineInfo("Licence file verification ", "Failed");
                return null;
            }

            XdsObjects.Logger.LogMachineInfo("Licence file verification ", "Successful");
            // Bytes 0 to 29 are unmasked after a successful check; the last two bytes are left as
            // they are and act as keys. Even indexes use byte 30 and odd indexes use byte 31,
            // XORed with (i*23)%241 and 135. For index 1 the mask is byte31 ^ 23 ^ 135.
            for (var num4 = 0; num4 < array3.Length - 2; num4++)
            {
                array3[num4] ^= (byte) (array3[array3.Length - 2 + (num4 % 2)] ^ ((num4 * 23) % 241) ^ 135);
            }
            return array3;
        }
        catch (Exception ex)
        {
            // Any read, parse or format error ends this candidate with null, so the search
            // continues.
            XdsObjects.Logger.LogMachineInfo("Error Verifying Lic File", ex.Message);
            XdsObjects.Logger.LogMachineInfo("StackTrace", ex.StackTrace);
            return null;
        }
    }

    /// <summary>
    /// Builds a provider holding the embedded public key. If ImportCspBlob rejects the blob, the
    /// exception reaches GenLic's handler.
    /// </summary>
    private static RSACryptoServiceProvider CheckVerification()
    {
        var cspBlob = new byte[] { /* RSA public key blob placeholder */ };
        var rsacryptoServiceProvider = new RSACryptoServiceProvider();
        rsacryptoServiceProvider.ImportCspBlob(cspBlob);
        return rsacryptoServiceProvider;
    }
}
