using System;
using System.Collections.Generic;
using System.IO;
using System.Text;
using System.Security.Cryptography;
using System.Security.Cryptography.X509Certificates;
using System.ServiceModel;
using System.ServiceModel.Channels;
using System.ServiceModel.Description;
using System.Linq;
using System.Windows.Forms;
using System.Web.Services;
using System.ServiceModel.Security;
using System.IdentityModel.Selectors;
using System.IdentityModel.Tokens;

namespace XdsObjects
{
    #region Classes
#if XDS_MERGE_DUP // LicenseRecord is LicenseBase (XdsObjects/LicenseBase.cs); LicenseKey, KeyEncoder, MachineId, StringPair are LicenseKeys, KeyCodec, MachineInfo, NameValuePair (XdsObjects/LicenseKeys.cs)
    internal abstract class LicenseRecord
    {
        public const int NameMax = 8;
        protected const int Successful = 4;
        protected const int Failure = 16383;
        protected const int SeriousFailure = 49152;
        protected const int Type = 14;
        internal static DateTime start;
        internal ushort version;
        internal DateTime expires = DateTime.MinValue;
        internal DateTime signed;
        internal ushort issuer;
        internal ushort signer;
        internal const int Issuer = 4;
        internal const int Signer = 6;
        internal const int Issued = 8;
        internal const int Expires = 10;
        static LicenseRecord()
        {
            start = new DateTime(2007, 10, 1);
        }
    }
    internal class LicenseKey
    {
        internal static ak Key;
        static LicenseKey()
        {
            Key = new ak(new byte[] { 0x00, 0x00, 0x00, 0x00, 0x00, 0x00, 0x00, 0x00, 0x00, 0x00, 0x00, 0x00, 0x00 });
        }
    }
    internal class KeyEncoder
    {
        private static char[] alphabet;
        private static byte[] lookup;
        static KeyEncoder()
        {
            alphabet = new char[] { 'Y', '5', 'Q', 'A', 'X', 'D', '6', '0',
              'M', 'V', 'N', 'J', 'P', '7', 'F', '9',
              'G', 'H', '4', 'B', 'U', 'C', '8', 'E',
              'K', '3', 'R', 'L', '2', 'T', 'W', '1' };
            lookup = aj.a(256);
            for (int i = 0; i < 7; i++)
            {
                int idx0 = (int)((i * 13) % 32);
                int idx1 = (int)((i * 9) % 29);
                char c = alphabet[idx1];
                alphabet[idx1] = alphabet[idx0];
                alphabet[idx0] = c;
            }
            for (int i = 0; i < alphabet.Length; i++)
            {
                lookup[alphabet[i]] = (byte)i;
            }
        }
        public static string Encode(ak n)
        {
            ak d = new ak(n.g());
            string result = "";
            int i;
            for (i = 0; i < 20; i++)
            {
                byte[] bytes = d.g();
                if (bytes.Length != 0)
                {
                    result += alphabet[bytes[0] & 0x1f].ToString();
                }
                else
                {
                    result += alphabet[0].ToString();
                }
                d = ak.a(d, 5);
                if ((i != 19) && (i % 4 == 3)) result += "-";
            }
            return result;
        }
        public static ak Decode(string s)
        {
            ak result = new ak();
            string s2 = System.Text.RegularExpressions.Regex.Replace(s.ToUpper(), "-", "");
            int i;
            for (i = 19; i >= 0; i--)
            {
                result = ak.j(ak.b(result, (5)), ak.a(lookup[s2[i]]));
            }
            return result;
        }
    }
    internal static class MachineId
    {
        internal static readonly string HomeDirectory;
        internal static readonly string LocalShare;
        private static string deviceName;
        private static string diskId;
        private static string macAddress;
        private static int hashLength;
        internal static string[] HardwareTools;
        private static string dfPath;
        private static string udevadmPath;
        private static string systemProfilerPath;
        private static string ioregPath;
        private static string ifconfigPath;
        static MachineId()
        {
            HomeDirectory = "/home/";
            LocalShare = ".local/share";
            deviceName = null;
            diskId = null;
            macAddress = null;
            hashLength = 4;
            HardwareTools = new string[] { "/usr/bin/lshw", "/usr/bin/lspci" };
            dfPath = "/bin/df";
            udevadmPath = "/sbin/udevadm";
            systemProfilerPath = "/usr/sbin/system_profiler";
            ioregPath = "/usr/sbin/ioreg";
            ifconfigPath = "/sbin/ifconfig";
        }
        internal static string[] LicensePaths()
        {
            List<String> l = new List<String>();
            if (XdsGlobal.p == p.b)
            {
                try
                {
                    if (XdsGlobal.q)
                    {
                        string s;
                        string[] sa = Directory.GetDirectories(HomeDirectory);
                        foreach (string i in sa)
                        {
                            s = Path.Combine(Path.Combine(i, LocalShare), Path.Combine(ai.b(), "License.txt"));
                            if (!File.Exists(s)) continue;
                            l.Add(s);
                        }
                    }
                    else
                    {
                        l.Add(Path.Combine(Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), ai.b()), "License.txt"));
                    }
                }
                // Might not have access rights to the specified directories, all other errors ignored.
                catch { }
            }
            return l.ToArray();
        }
        internal static string RunCommand(string ID, string aguments = "")
        {
            string result;
            try
            {
                if (!File.Exists(ID)) return null;
                System.Diagnostics.Process process = new System.Diagnostics.Process();
                process.StartInfo.FileName = "/bin/bash";
                process.StartInfo.Arguments = " -c \"" + ID + "  " + aguments + "\"";
                process.StartInfo.CreateNoWindow = true;
                process.StartInfo.UseShellExecute = false;
                process.StartInfo.RedirectStandardError = true;
                process.StartInfo.RedirectStandardOutput = true;
                process.Start();
                process.WaitForExit();
                result = process.StandardOutput.ReadToEnd();
            }
            catch
            {
                result = null;
            }
            return result;
        }

        internal static string DiskId()
        {
            string result = null;
            string[] lines = null;
            string ID = RunCommand(dfPath, "");
            if (!valid(ID)) return null;
            lines = ID.Split(new[] { "\n" }, StringSplitOptions.RemoveEmptyEntries);
            foreach (string line in lines)
            {
                if (line.StartsWith("/dev/") && line.EndsWith("/"))
                {
                    deviceName = line.Substring(0, line.IndexOf(" "));
                    break;
                }
            }
            if (valid(deviceName))
            {
                string diskString = IsSafeArgument(deviceName) ? RunCommand(udevadmPath, " info --query=property --name=" + deviceName + " | grep 'ID_FS_UUID=' | sed 's/ID_FS_UUID=//'") : null;
                if (!valid(diskString))
                {
                    diskString = RunCommand(ioregPath, "-rd1 -c IOPlatformExpertDevice | awk '/IOPlatformUUID/ {print $3}'");

                    if (!valid(diskString))
                    {
                        diskString = RunCommand(systemProfilerPath, "SPHardwareDataType | awk '/Serial/ {print $4}'");
                    }
                }
                if (!valid(diskString)) return null;
                diskId = GetText(diskString);
                result = GetHash(Encoding.ASCII.GetBytes(diskId), hashLength);
            }
            return result;
        }
        private static bool IsSafeArgument(string value)
        {
            return System.Text.RegularExpressions.Regex.IsMatch(value, "^[A-Za-z0-9/_.:-]+$");
        }
        static string GetText(string data)
        {
            if (String.IsNullOrEmpty(data)) return null;
            return data.Trim(new char[] { ' ', '\n', '\r', '\n', '"' });
        }
        private static bool valid(string uuid)
        {
            string text = GetText(uuid);
            if (String.IsNullOrEmpty(text) || text.Length <= 2 || text.Equals("0")) return false;
            return true;

        }
        internal static string MacAddressId()
        {
            macAddress = GetAddress(RunCommand(ifconfigPath, "| awk '/HWaddr/ {print $5}'"));
            if (!valid(macAddress))
            {
                macAddress = GetAddress(RunCommand(ifconfigPath, "| awk '/ether/ {print $2}'"));
            }
            if (macAddress == null) return null;
            return GetHash(Encoding.ASCII.GetBytes(macAddress), hashLength);
        }
        private static string GetAddress(string adapter)
        {
            string hardwareAddress = null;
            if (adapter == null) return hardwareAddress;
            string[] lines = adapter.Split((new[] { "\n", "\r", "\r\n" }), StringSplitOptions.RemoveEmptyEntries);
            for (int i = 0; i < lines.Length; i++)
            {
                string addressString = lines[i];
                if (addressString.Contains("00:00:00:00:00:00")) continue;
                if (!valid(addressString)) continue;
                return GetText(addressString);
            }
            return hardwareAddress;
        }
        private static string GetHash(byte[] data, int count)
        {
            byte[] bytes = new SHA1CryptoServiceProvider().ComputeHash(data);
            string hashedMachine = "";
            for (int i = 0; i < count; i++)
            {
                hashedMachine += bytes[i * 7 % bytes.Length].ToString("X2");
            }
            return hashedMachine;
        }
    }
    internal class StringPair
    {
        private string first;
        public string First
        {
            get
            {
                return first;
            }
            set
            {
                first = value;
            }
        }
        private string second;
        public string Second
        {
            get
            {
                return second;
            }
            set
            {
                second = value;
            }
        }
    }
#endif

    internal class CustomServiceCredentials : ServiceCredentials
    {
        protected override ServiceCredentials CloneCore()
        {
            return new CustomServiceCredentials();
        }
        public override SecurityTokenManager CreateSecurityTokenManager()
        {
            return new CustomSecurityTokenManager(this);
        }
    }

    internal class CustomSecurityTokenManager : ServiceCredentialsSecurityTokenManager
    {
        public CustomSecurityTokenManager(ServiceCredentials credentials) : base(new CustomServiceCredentials()) { }
        public override SecurityTokenAuthenticator CreateSecurityTokenAuthenticator(SecurityTokenRequirement tokenRequirement, out SecurityTokenResolver outOfBandTokenResolver)
        {
            outOfBandTokenResolver = null;
            return new SamlTokenAuthenticator();
        }
        public override SecurityTokenSerializer CreateSecurityTokenSerializer(SecurityTokenVersion version)
        {
            return new SamlTokenSerializer();
        }
    }
    #endregion
}
