using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Numerics;
using System.Security.Cryptography;
using System.Text;
using System.Text.RegularExpressions;

namespace XdsObjects
{
#if XDS_MERGE_DUP // LicenseRecord is LicenseBase, built from XdsObjects/LicenseBase.cs
	internal abstract class LicenseRecord
	{
		protected LicenseRecord()
		{
		}

		internal static DateTime BaseDate = new DateTime(2007, LicenseRecord.FourthOffset, 1);

		internal DateTime ExpiryDate = DateTime.MinValue;

		internal ushort ProductCode;

		internal DateTime IssueDate;

		internal ushort Options;

		internal ushort UserCount;

		internal const int FirstOffset = 4;

		internal const int SecondOffset = 6;

		internal const int ThirdOffset = 8;

		internal const int FourthOffset = 10;

		public const int ByteCount = 8;

		protected const int NibbleBits = 4;

		protected const int LowMask = 16383;

		protected const int HighMask = 49152;

		protected const int HighShift = 14;
	}
#endif

	internal class LicenseKeys
	{
		internal static BigInteger VerificationKey = new BigInteger(new byte[] { 0x00, 0x00, 0x00, 0x00, 0x00, 0x00, 0x00, 0x00, 0x00, 0x00, 0x00, 0x00, 0x00 });
	}

	internal class KeyCodec
	{
		static KeyCodec()
		{
			alphabet = new[]
			{
				'Y',
				'5',
				'Q',
				'A',
				'X',
				'D',
				'6',
				'0',
				'M',
				'V',
				'N',
				'J',
				'P',
				'7',
				'F',
				'9',
				'G',
				'H',
				'4',
				'B',
				'U',
				'C',
				'8',
				'E',
				'K',
				'3',
				'R',
				'L',
				'2',
				'T',
				'W',
				'1'
			};
			lookup = ArrayFactory.CreateByteArray(256);
			for (int j = 0; j < 7; j++)
			{
				int num = j * 13 % 32;
				int num2 = j * 9 % 29;
				char value = alphabet[num];
				alphabet[num] = alphabet[num2];
				alphabet[num2] = value;
			}
			for (int i = 0; i < alphabet.Length; i++)
			{
				lookup[alphabet[i]] = (byte)i;
			}
		}

		public static string Encode(BigInteger number)
		{
			BigInteger remaining = new BigInteger(number.ToByteArray());
			string key = "";
			for (int i = 0; i < 20; i++)
			{
				byte[] bytes = remaining.ToByteArray();
				if (bytes.Length != 0)
				{
					key += alphabet[bytes[0] & 31].ToString();
				}
				else
				{
					key += alphabet[0].ToString();
				}
				remaining = remaining >> 5;
				if (i % 4 == 3 && i != 19)
				{
					key += "-";
				}
			}
			return key;
		}

		public static BigInteger Decode(string key)
		{
			BigInteger number = new BigInteger();
			string text = Regex.Replace(key.ToUpper(), "-", "");
			for (int i = 19; i >= 0; i--)
			{
				number = (number << 5) | new BigInteger(lookup[text[i]]);
			}
			return number;
		}

		private static char[] alphabet;

		private static byte[] lookup;
	}

	internal static class MachineInfo
	{
		static MachineInfo()
		{
			HomeRoot = "/home/";
			LocalShareFolder = ".local/share";
			diskDevice = null;
			machineId = null;
			macAddress = null;
			hashLength = 4;
			HardwareTools = new[]
			{
				"/usr/bin/lshw",
				"/usr/bin/lspci"
			};
			dfPath = "/bin/df";
			udevadmPath = "/sbin/udevadm";
			systemProfilerPath = "/usr/sbin/system_profiler";
			ioregPath = "/usr/sbin/ioreg";
			ifconfigPath = "/sbin/ifconfig";
		}

		internal static string[] GetLicenseFilePaths()
		{
			List<string> paths = new List<string>();
			if (XdsGlobal.Platform == OperatingPlatform.Linux)
			{
				try
				{
					if (XdsGlobal.IsAdmin)
					{
						string[] homes = Directory.GetDirectories(HomeRoot);
						for (int n = 0; n < homes.Length; n++)
						{
							string candidate = Path.Combine(Path.Combine(homes[n], LocalShareFolder), Path.Combine(AppDataFolders.RelativeDataFolder, "License.txt"));
							if (File.Exists(candidate))
							{
								paths.Add(candidate);
							}
						}
					}
					else
					{
						paths.Add(Path.Combine(Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), AppDataFolders.RelativeDataFolder), "License.txt"));
					}
				}
				catch
				{
				}
			}
			return paths.ToArray();
		}

		internal static string RunCommand(string program, string arguments = "")
		{
			string output;
			try
			{
				if (!File.Exists(program))
				{
					output = null;
				}
				else
				{
					Process process = new Process();
					process.StartInfo.FileName = "/bin/bash";
					process.StartInfo.Arguments = " -c \"" + program + "  " + arguments + "\"";
					process.StartInfo.CreateNoWindow = true;
					process.StartInfo.UseShellExecute = false;
					process.StartInfo.RedirectStandardError = true;
					process.StartInfo.RedirectStandardOutput = true;
					process.Start();
					process.WaitForExit();
					output = process.StandardOutput.ReadToEnd();
				}
			}
			catch
			{
				output = null;
			}
			return output;
		}

		internal static string GetMachineHash()
		{
			string output = RunCommand(dfPath, "");
			if (!IsUsable(output))
			{
				return null;
			}
			string[] lines = output.Split(new[] { "\n" }, StringSplitOptions.RemoveEmptyEntries);
			for (int n = 0; n < lines.Length; n++)
			{
				string line = lines[n];
				if (line.StartsWith("/dev/") && line.EndsWith("/"))
				{
					diskDevice = line.Substring(0, line.IndexOf(" "));
					break;
				}
			}
			if (!IsUsable(diskDevice) || !Regex.IsMatch(diskDevice, @"^/dev/[\w./:-]+$"))
			{
				return null;
			}
			output = RunCommand(udevadmPath, " info --query=property --name=" + diskDevice + " | grep 'ID_FS_UUID=' | sed 's/ID_FS_UUID=//'");
			if (!IsUsable(output))
			{
				output = RunCommand(ioregPath, "-rd1 -c IOPlatformExpertDevice | awk '/IOPlatformUUID/ {print $3}'");
			}
			if (!IsUsable(output))
			{
				output = RunCommand(systemProfilerPath, "SPHardwareDataType | awk '/Serial/ {print $4}'");
			}
			if (!IsUsable(output))
			{
				return null;
			}
			machineId = Clean(output);
			return Hash(Encoding.ASCII.GetBytes(machineId), hashLength);
		}

		private static string Clean(string value)
		{
			if (string.IsNullOrEmpty(value))
			{
				return null;
			}
			return value.Trim(new[] { ' ', '\n', '\r', '\n', '"' });
		}

		private static bool IsUsable(string value)
		{
			string cleaned = Clean(value);
			if (string.IsNullOrEmpty(cleaned) || cleaned.Length <= 2)
			{
				return false;
			}
			return !cleaned.Equals("0");
		}

		internal static string GetMacHash()
		{
			macAddress = FindAddress(RunCommand(ifconfigPath, "| awk '/HWaddr/ {print $5}'"));
			if (!IsUsable(macAddress))
			{
				macAddress = FindAddress(RunCommand(ifconfigPath, "| awk '/ether/ {print $2}'"));
			}
			if (macAddress == null)
			{
				return null;
			}
			return Hash(Encoding.ASCII.GetBytes(macAddress), hashLength);
		}

		private static string FindAddress(string output)
		{
			if (output == null)
			{
				return null;
			}
			string[] lines = output.Split(new[] { "\n", "\r", "\r\n" }, StringSplitOptions.RemoveEmptyEntries);
			for (int n = 0; n < lines.Length; n++)
			{
				string line = lines[n];
				if (!line.Contains("00:00:00:00:00:00") && IsUsable(line))
				{
					return Clean(line);
				}
			}
			return null;
		}

		private static string Hash(byte[] data, int length)
		{
			byte[] digest = new SHA1CryptoServiceProvider().ComputeHash(data);
			string result = "";
			for (int n = 0; n < length; n++)
			{
				result += digest[n * 7 % digest.Length].ToString("X2");
			}
			return result;
		}

		internal static readonly string HomeRoot;

		internal static readonly string LocalShareFolder;

		private static string diskDevice;

		private static string machineId;

		private static string macAddress;

		private static int hashLength;

		internal static string[] HardwareTools;

		private static string dfPath;

		private static string udevadmPath;

		private static string systemProfilerPath;

		private static string ioregPath;

		private static string ifconfigPath;
	}

	internal class NameValuePair
	{
		public string Name
		{
			get
			{
				return name;
			}
			set
			{
				name = value;
			}
		}

		public string Value
		{
			get
			{
				return value;
			}
			set
			{
				this.value = value;
			}
		}

		private string name;

		private string value;
	}
}
