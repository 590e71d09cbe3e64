/*
 * Checks the current license, returns its licensed function flags, and shows reminder or expiry
 * dialogs along the way. Reminders for developer, trial and near-expiry licenses are paced by
 * per-kind last-run timestamps kept under a current-user registry key. Each timestamp is stored
 * beside a SHA-1 hash of its text, so a changed, missing or unreadable value reads back as
 * DateTime.MinValue, which makes the reminder due at once. The dialog helper returns any license
 * activated from the dialog, and the checker then loops to re-read and re-check the current
 * license.
 */
using System;
using System.Text;
using System.Text.RegularExpressions;
using System.Security.Cryptography;
using Microsoft.Win32;
using System.Windows.Forms;
using System.Threading;
using System.Globalization;
using XdsObjects.Enums;

namespace XdsObjects
{
	internal class f
	{
		const string TimeFormat = "ssyyyymmddHHMM";
		static string lastMessage = "";
		
		/// <summary>
		/// Loops until a license passes. Any activated license returned by a dialog triggers
		/// continue. It throws when no license exists, the function set is wrong, a fatal dialog
		/// ends without activation, or the start date lies ahead.
		/// </summary>
		internal static LicensedFunctions a(bool showReminders)
		{
			LicenseTypes m_LicenseType;
			LicensedFunctions m_Functions;
			DateTime m_StartDate;
			DateTime m_ExpiryDate;
			n m_Client;
			int m_Days;
			DateTime m_DeveloperLastRun, m_EvaluationLastRun, m_ExpiryLastRun;
			while (true)
			{
				XdsLicense license = XdsLicense.CurrentLicense;
				if (license == null)
					throw new Exception("No XdsObjects License found");
				license.a(out m_LicenseType, out m_Functions, out m_StartDate, out m_ExpiryDate, out m_Client);
				// The cast truncates toward zero, so 2.9 days left gives 2 and an expired license
				// gives zero or less.
				m_Days = (int)(m_ExpiryDate - DateTime.Now).TotalDays;
				// Both the Viewer and Console bits must be set; a license with only one of them is
				// rejected.
				if ((m_Functions & (LicensedFunctions.Viewer | LicensedFunctions.Console)) != (LicensedFunctions.Viewer | LicensedFunctions.Console))
					throw new Exception("This license is not for XdsObjects");
				if (showReminders)
				{
					if (m_LicenseType == LicenseTypes.Developer)
					{
						m_DeveloperLastRun = f.a("developer");
						Logger.Write(LogLevel.Information, "Last Developer Run: " + m_DeveloperLastRun.ToString());
						// The developer notice shows at most once every ten days; a MinValue stamp
						// makes it due immediately.
						if (DateTime.Now > m_DeveloperLastRun + TimeSpan.FromDays(10d))
						{
							XdsLicense newLicense = f.a("This copy of XXX is licensed for development and demonstration purposes only.", "It is not for use in a clinical or other production environment.  If this message appears in such a clinical environment, please contact Larkspur Systems (support@larkspur.example) to arrange licensing.", false, true, out lastMessage);
							Logger.Write(LogLevel.Information, "Dialog result = " + lastMessage);
							// The stamp is written whatever the dialog result, so closing the
							// dialog postpones the next notice.
							f.a("developer", DateTime.Now);
							if (newLicense != null)
								continue;
							if (lastMessage != null && lastMessage != "")
								throw new Exception(lastMessage);
						}
					}
					else if (m_LicenseType == LicenseTypes.Trial)
					{
						m_EvaluationLastRun = f.a("evaluation");
						if (m_Days >= 0 && DateTime.Now > m_EvaluationLastRun + TimeSpan.FromDays(1d))
						{
							XdsLicense newLicense = f.a("This copy of XXX is licensed for evaluation purposes only.", string.Format("You have {0} days remaining", m_Days), false, true, out lastMessage);
							f.a("evaluation", DateTime.Now);
							if (newLicense != null)
								continue;
							if (lastMessage != null && lastMessage != "")
								throw new Exception(lastMessage);
						}
					}
					else if (m_LicenseType == LicenseTypes.Demo)
					{
						// Demo licenses store no stamp, so the notice appears on every check while
						// days remain.
						if (m_Days >= 0)
						{
							if (f.a("This copy of XXX is provided free for demonstration and testing purposes", string.Format("You have {0} days remaining", m_Days), false, false, out lastMessage) != null)
								continue;
							if (lastMessage != null && lastMessage != "")
								throw new Exception(lastMessage);
						}
					}
					else if (m_Days < XdsLicense.ExpiryWarningDays)
					{
						m_ExpiryLastRun = f.a("Expiry");
						if (DateTime.Now > m_ExpiryLastRun + TimeSpan.FromDays(1d))
						{
							f.a("Please note that the license for XXX will expire soon.  You may wish to acquire and install a new license.", string.Format("You have {0} days remaining", m_Days), false, true, out lastMessage);
							f.a("Expiry", DateTime.Now);
						}
					}
				}
				// This runs even when showReminders is false. The dialog is fatal, so without an
				// activated license lastMessage is set and the check throws.
				if (DateTime.Now > m_ExpiryDate)
				{
					if (f.a("The XXX license for this machine has expired", "", true, false, out lastMessage) != null)
						continue;
					if (lastMessage != null && lastMessage != "")
					{
						Logger.Write(LogLevel.Information, "License expired");
						throw new Exception(lastMessage);
					}
				}
				if (DateTime.Now < m_StartDate)
					throw new Exception("License is not yet valid");
				return m_Functions;
			}
		}

		/// <summary>
		/// ownDialog picks a new LicenseDialog named for XdsObjects; otherwise the shared
		/// XdsLicense.Dialog and the global product name are used. Interactive sessions get a modal
		/// dialog, and message holds the title only when fatal and nothing was activated.
		/// </summary>
		internal static XdsLicense a(string title, string detail, bool fatal, bool ownDialog, out string message)
		{
			string text;
			string productName;
			LicenseDialog frm;
			if (ownDialog)
				productName = "XdsObjects";
			else
				productName = XdsGlobal.ProductName;
			title = Regex.Replace(title, "XXX", productName);
			detail = Regex.Replace(detail, "XXX", productName);
			text = title + "\r\n\r\n" + detail;
			if (System.Windows.Forms.SystemInformation.UserInteractive)
			{
				if (ownDialog)
					frm = new LicenseDialog();
				else
					frm = XdsLicense.Dialog;
				// The shared dialog may still hold a license from an earlier call, so it is
				// cleared before showing.
				frm.ActivatedLicense = null;
				frm.ShowActivation(false);
				frm.Description.Text = text;
				frm.ShowDialog();
				if (fatal && frm.ActivatedLicense == null)
					message = title;
				else
					message = "";
				return frm.ActivatedLicense;
			}
			message = "";
			if (fatal)
			{
				message = text;
				text = text + "\r\nYou must install and activate a valid license using either a program with a GUI, or by using the Activate method";
			}
			// A service-notification box runs on its own thread, so the caller returns null
			// without waiting for OK.
			Thread thread1 = new Thread(delegate() { System.Windows.Forms.MessageBox.Show(Regex.Replace(text, "XXX", XdsGlobal.ProductName), "XdsObjects licensing", MessageBoxButtons.OK, MessageBoxIcon.Exclamation, MessageBoxDefaultButton.Button1, MessageBoxOptions.ServiceNotification); });
			thread1.Start();
			return null;
		}
		
		/// <summary>
		/// The key is opened or created on every call, and each read and write below calls this
		/// again.
		/// </summary>
		internal static RegistryKey a()
		{
			RegistryKey regKey = Registry.CurrentUser.CreateSubKey(@"Software\ValreTix\Licenses");
			if (regKey == null)
				throw new Exception("Unable to create/access NagRegistryKey");
			return regKey;
		}
		
		/// <summary>
		/// Returns the 20-byte SHA-1 of the ASCII bytes; non-ASCII characters become '?' before
		/// hashing.
		/// </summary>
		internal static byte[] b(string A_0)
		{
			byte[] numArray = Encoding.ASCII.GetBytes(A_0);
			SHA1CryptoServiceProvider cryptoServiceProvider = new SHA1CryptoServiceProvider();
			return cryptoServiceProvider.ComputeHash(numArray);
		}

		/// <summary>
		/// Reads the value+"Time" text and value+"Hash" bytes. It returns MinValue on empty text, a
		/// hash length or byte mismatch, or a parse failure. A missing hash is null, so the length
		/// check throws and the catch returns MinValue.
		/// </summary>
		internal static DateTime a(string value)
		{
			DateTime ret = DateTime.MinValue;
			try
			{
				string text = f.a().GetValue(value + "Time", "").ToString();
				byte[] m_Hash = f.a().GetValue(value + "Hash", "") as byte[];
				if (text == "")
					return DateTime.MinValue;
				int salt = 63778;
				byte[] m_BytesToCheck = f.b(text + "XYZ" + salt.ToString());
				if (m_BytesToCheck.Length != m_Hash.Length)
					return DateTime.MinValue;
				for (int z = 0; z < m_BytesToCheck.Length; z++)
				{
					if (m_BytesToCheck[z] != m_Hash[z])
						return DateTime.MinValue;
				}
				ret = DateTime.ParseExact(text, "ssyyyymmddHHMM", DateTimeFormatInfo.InvariantInfo);
			}
			catch (Exception m_Exception)
			{
				Logger.Write(LogLevel.Errors, "*** GetLastRun *** " + m_Exception.Message);
				ret = DateTime.MinValue;
			}
			return ret;
		}
		
		/// <summary>
		/// The stamp name is lowercased, then the text and its hash are written. Any failure is
		/// only logged, so the reminder can show again on the next check.
		/// </summary>
		internal static void a(string A_0, DateTime A_1)
		{
			try
			{
				A_0 = A_0.ToLower();
				string text = A_1.ToString("ssyyyymmddHHMM");
				f.a().SetValue(A_0 + "Time", (object) text);
				int salt = 63778;
				f.a().SetValue(A_0 + "Hash", (object) f.b(text + "XYZ" + salt.ToString()));
			}
			catch (Exception ex)
			{
				Logger.Write(LogLevel.Errors, "*** SaveLastRun *** " + ex.Message);
			}
		}
	}
}
