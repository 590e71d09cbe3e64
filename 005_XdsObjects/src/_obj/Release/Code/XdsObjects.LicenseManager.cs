/*
 * Works out which licensed functions the caller may use by checking the current license and, on
 * request, showing reminder dialogs. The reminders are limited by per-key timestamps kept under
 * the current user's registry hive. Each timestamp is stored with a SHA-1 hash, and one whose hash
 * does not match is read back as never shown. The main loop reads `XdsLicense.CurrentLicense`
 * again whenever a dialog returns a newly activated license, so checks always apply to the latest
 * license. In a process without an interactive desktop, dialogs are replaced by a
 * service-notification message box on a background thread, and a null license is returned.
 */
using System;
using System.Text;
using Microsoft.Win32;
using XdsObjects.Enums;
using XdsObjects;
using System.Windows.Forms;
using System.Threading;
using System.Text.RegularExpressions;

internal class XdsObjects_LicenseManager
{
  private const string SaveFormat = "ssyyyymmddHHMM";
  /// <summary>
  /// Receives the message text from each dialog call; callers throw it as the exception message
  /// when it is non-empty.
  /// </summary>
  private static string t = "";

  internal static LicensedFunctions GetXdsLicensedFunctions(bool ShowReminders)
  {
      LicenseTypes k;
      LicensedFunctions o;
      DateTime l, i;
      int n;

      // Each `continue` below re-reads `CurrentLicense` after a dialog activated a new one; the
      // loop otherwise ends in a return or a throw.
      while (true)
      {
          XdsLicense q = XdsLicense.CurrentLicense;
          if (q == null)
              throw new Exception("No XdsObjects License found");

          q.GetLicenseData(out k, out o, out l, out i, out _);
          TimeSpan f = i - DateTime.Now;
          // `TotalDays` truncates toward zero: 2.7 days left gives 2, and 12 hours past expiry
          // gives 0, so the trial and demo reminders still show "0 days remaining".
          n = (int)f.TotalDays;

          if ((o & LicensedFunctions.XdsObjects) != LicensedFunctions.XdsObjects)
              throw new Exception("This license is not for XdsObjects");

          if (ShowReminders)
          {
              switch (k)
              {
                  case LicenseTypes.Developer:
                      DateTime lastDeveloperRun = GetLastRun("developer");
                      Log.Write(LogLevel.Information, "Last Developer Run: " + lastDeveloperRun.ToString());
                      // If no valid timestamp exists, `GetLastRun` returns `MinValue`, so the
                      // reminder shows on the first run; after that it shows at most once every 10
                      // days.
                      if (DateTime.Now > lastDeveloperRun.AddDays(10))
                      {
                          XdsLicense developerLicense = LicensingDisplayDialog("This copy of XXX is licensed for development and demonstration purposes only.", "It is not for use in a clinical or other production environment.  If this message appears in such a clinical environment, please contact ValreTix (support@valretix.co.uk) to arrange licensing.", false, true, out t);
                          Log.Write(LogLevel.Information, "Dialog result = " + t);
                          SaveLastRun("developer", DateTime.Now);
                          // A newly activated license restarts the checks. Without one, `t` stays
                          // empty here unless `reportifinvalid` was set, so the reminder does not
                          // block.
                          if (developerLicense != null)
                              continue;
                          if (!string.IsNullOrEmpty(t))
                              throw new Exception(t);
                      }
                      break;

                  case LicenseTypes.Trial:
                      DateTime lastEvaluationRun = GetLastRun("evaluation");
                      if (n >= 0 && DateTime.Now > lastEvaluationRun.AddDays(1))
                      {
                          XdsLicense evaluationLicense = LicensingDisplayDialog("This copy of XXX is licensed for evaluation purposes only.", string.Format("You have {0} days remaining", n), false, true, out t);
                          SaveLastRun("evaluation", DateTime.Now);
                          if (evaluationLicense != null)
                              continue;
                          if (!string.IsNullOrEmpty(t))
                              throw new Exception(t);
                      }
                      break;

                  case LicenseTypes.Demo:
                      // Demo reminders have no registry throttle and appear on every call while
                      // `n` is non-negative.
                      if (n >= 0)
                      {
                          if (LicensingDisplayDialog("This copy of XXX is provided free for demonstration and testing purposes", string.Format("You have {0} days remaining", n), false, false, out t) != null)
                              continue;
                          if (!string.IsNullOrEmpty(t))
                              throw new Exception(t);
                      }
                      break;

                  default:
                      // For other license types, a reminder is shown at most once a day within the
                      // warning window, and its result is ignored.
                      if (n < XdsLicense.ExpiryWarningDays)
                      {
                          DateTime lastRunExpiry;
                          lastRunExpiry = GetLastRun("Expiry");
                          if (DateTime.Now > lastRunExpiry.AddDays(1))
                          {
                              LicensingDisplayDialog("Please note that the license for XXX will expire soon.  You may wish to acquire and install a new license.", string.Format("You have {0} days remaining", n), false, true, out t);
                              SaveLastRun("Expiry", DateTime.Now);
                          }
                      }
                      break;
              }
          }

          // This check runs even when `ShowReminders` is false. Past expiry, the method never
          // returns: it either restarts with an activated license or throws the dialog text, which
          // is non-empty in both interactive and non-interactive modes.
          if (DateTime.Now > i)
          {
              if (LicensingDisplayDialog("The XXX license for this machine has expired", "", true, false, out t) != null)
                  continue;
              if (!string.IsNullOrEmpty(t))
              {
                  Log.Write(LogLevel.Information, "License expired");
                  throw new Exception(t);
              }
          }

          if (DateTime.Now < l)
              throw new Exception("License is not yet valid");

          return o;
      }
  }

  internal static XdsLicense LicensingDisplayDialog(string description1Text, string description2Text, bool reportifinvalid, bool waitforresponse, out string t)
  {
      string y = null;
      LicenseDialog o = null;

      // `waitforresponse` picks both the name put in place of "XXX" and whether a fresh dialog or
      // the shared `XdsLicense.Dialog` is shown.
      if (waitforresponse)
          y = "XdsObjects";
      else
          y = XdsGlobal.ProductName;
      description1Text = Regex.Replace(description1Text, "XXX", y);
      description2Text = Regex.Replace(description2Text, "XXX", y);

      y = description1Text + "\r\n\r\n" + description2Text;


      if (!SystemInformation.UserInteractive)
      {
          t = "";
          // Without a desktop, only a caller asking to report gets the message back in `t`, so
          // only the expiry path throws here.
          if (reportifinvalid)
          {
              t = y;
              y = y + "\r\nYou must install and activate a valid license using either a program with a GUI, or by using the Activate method";
          }

          StartShow s = new StartShow();
          // The message box runs on its own thread, so the caller does not wait for it, and the
          // method returns null at once.
          Thread thread = new Thread(new ThreadStart(s.Run));
          s.S = y;
          thread.Start();
          return null;
      }

      if (waitforresponse)
          o = new LicenseDialog();
      else
          o = XdsLicense.Dialog;

      // The dialog is cleared first so that, when the shared dialog is reused, a license from an
      // earlier showing is not returned.
      o.ActivatedLicense = null;
      o.ShowActivation(false);
      o.Description.Text = y;
      o.ShowDialog();

      if (reportifinvalid && o.ActivatedLicense == null)
          t = description1Text;
      else
          t = "";

      return o.ActivatedLicense;
  }

  internal static Microsoft.Win32.RegistryKey NagRegistryKey
  {
      get
      {
          // `CreateSubKey` opens the key if it already exists. Each property read opens the key
          // again.
          RegistryKey o = Registry.CurrentUser.CreateSubKey("Software\\ValreTix\\Licenses");
          if (o == null)
              throw new Exception("Unable to create/access NagRegistryKey");
          return o;
      }
  }

  internal static byte[] ComputeHash(string s)
  {
      byte[] o;
      // ASCII bytes go into SHA-1, giving a 20-byte hash; timestamps in `SaveFormat` hold only
      // digits, so the encoding loses nothing.
      o = Encoding.ASCII.GetBytes(s);
      System.Security.Cryptography.SHA1CryptoServiceProvider i = new System.Security.Cryptography.SHA1CryptoServiceProvider();
      return i.ComputeHash(o);
  }

  internal static DateTime GetLastRun(string key)
  {
      try
      {
          DateTime l;
          string t = NagRegistryKey.GetValue(key + "Time", "").ToString();
          // If the hash value is missing, the "" default casts to null and `i.Length` throws. The
          // catch then returns `MinValue`, just as for a mismatched hash.
          byte[] i = NagRegistryKey.GetValue(key + "Hash", "") as byte[];

          if (t == "")
          {
              l = DateTime.MinValue;
          }
          else
          {
              int numericsum = 63778;
              byte[] computedhash = ComputeHash(t + "XYZ" + numericsum.ToString());

              if (computedhash.Length != i.Length)
                  return DateTime.MinValue;

              // compare the hashes
              for (int j = 0; j < computedhash.Length; j++)
              {
                  if (computedhash[j] != i[j])
                      return DateTime.MinValue;
              }

              // The string is parsed with the same format and culture that `SaveLastRun` wrote it
              // with.
              l = DateTime.ParseExact(t, SaveFormat, System.Globalization.DateTimeFormatInfo.InvariantInfo);
          }

          return l;
      }
      catch (Exception ee)
      {
          Log.Write(LogLevel.Errors, "*** GetLastRun *** " + ee.Message);
          return DateTime.MinValue;
      }
  }

  internal static void SaveLastRun(string key, DateTime value)
  {
      try
      {
          // The key is lowercased before the value names are built; registry value names are
          // case-insensitive, so `GetLastRun("Expiry")` still finds them.
          key = key.ToLower();

          string t = value.ToString(SaveFormat, System.Globalization.DateTimeFormatInfo.InvariantInfo);

          NagRegistryKey.SetValue(key + "Time", t);

          int numericsum = 63778;

          // The hash is built the same way `GetLastRun` checks it, so editing only the Time value
          // makes that key read as never run.
          NagRegistryKey.SetValue(key + "Hash", ComputeHash(t + "XYZ" + numericsum.ToString()));
      }
      catch (Exception e)
      {
          // Write failures are logged and ignored, so the reminder simply shows again on a later
          // run.
          Log.Write(LogLevel.Errors, "*** SaveLastRun *** " + e.Message);
      }
  }

  private class StartShow
  {
      internal string S;
      internal void Run()
      {

          // `ServiceNotification` lets the box appear on the active desktop even when the calling
          // process is not interactive.
          MessageBox.Show(Regex.Replace(S, "XXX", XdsGlobal.ProductName), "XdsObjects licensing", MessageBoxButtons.OK, MessageBoxIcon.Exclamation, MessageBoxDefaultButton.Button1, MessageBoxOptions.ServiceNotification);
      }
  }
}
