using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Runtime.InteropServices;
using System.Windows.Forms;
using LicenseServer;
using Microsoft.Win32;
using XdsObjects;
using XdsObjects.Enums;
using Xunit;

namespace Tests
{
    /// <summary>
    /// The licensing code as an unlicensed user meets it. XdsLicense holds a static LicenseDialog, so every test runs a
    /// scenario under Xvfb (Display.Run); the licence server is the stand-in of stubs/LicenseServer, started in the scenario.
    /// </summary>
    public class LicensingTests
    {
        [Fact]
        public void WithNothingInstalledThereIsNoLicence()
        {
            string output = Run(nameof(LicensingScenarios.NothingInstalled));
            Assert.Contains("current: null, get: null, get(Registry): null, installed: 0", output);
        }

        [Fact]
        public void OnLineActivationIsRefusedByTheLicenceServer()
        {
            string output = Run(nameof(LicensingScenarios.ActivateOnLineAgainstTheStandIn));
            Assert.Contains("license: null, result: ERROR: Unknown Authentication ID, current: null", output);
            Assert.Contains("server got: GetLicense2 TEST-AUTH-1 Site Contact, machine id sent: True", output);
        }

        [Fact]
        public void OffLineActivationWithAMadeUpTokenIsRefused()
        {
            Assert.Contains("refused: Machine ID Mismatch, stored: False, current: null, installed: 0", Run(nameof(LicensingScenarios.ActivateOffLineWithAMadeUpToken)));
        }

        [Fact]
        public void HostSuppliedTokensThatAreNoLicenceAreRefused()
        {
            string output = Run(nameof(LicensingScenarios.RetrieveLicenseFromTheHost));
            Assert.Contains("5 characters: Length of token must be exactly 64 characters", output);
            Assert.Contains("64 characters: Machine ID Mismatch", output);
        }

        [Fact]
        public void LicenceReadersFindNothingValid()
        {
            string output = Run(nameof(LicensingScenarios.ReadLicences));
            Assert.Contains("strong name: 0, signature file: 0, tokens: 0, installed: 0", output);
            Assert.Contains("record refused from registry: True, from file: True", output);
        }

        [Fact]
        public void DeleteAllLicensesRemovesTheActivationRecords()
        {
            Assert.Contains("in registry: False, in file: False", Run(nameof(LicensingScenarios.DeleteAllLicenses)));
        }

        [Fact]
        public void WithADisplayTheGuardShowsTheActivationDialogModallyThenRefuses()
        {
            string output = Run(nameof(LicensingScenarios.GuardWithADisplay));
            Assert.Matches("modal LicenseDialog: [0-9A-F]{8}\n", output);
            Assert.Contains("guard: Registry Operations are not Licensed", output);
        }

        [Fact]
        public void LicenseDialogShowsTheMachineIdAndTheRefusalsOfBothActivations()
        {
            string output = Run(nameof(LicensingScenarios.UseTheLicenseDialog));
            Assert.Matches("shown: True, machine id: [0-9A-F]{8}\n", output);
            Assert.Contains("message: ERROR: Unknown Authentication ID\nonline activated: False", output);
            Assert.Contains("message: License Activation failed - error was : Machine ID Mismatch\noffline activated: False", output);
            Assert.Contains("open windows: 0", output);
        }

        /// <summary>
        /// Runs a scenario under Xvfb. The licence code writes on this machine: its data folder (under CommonApplicationData,
        /// or LocalApplicationData without rights there) and the licences keys of Mono's file registry; whatever the
        /// scenario created there is removed afterwards.
        /// </summary>
        private static string Run(string scenario)
        {
            string machineRegistry = Environment.GetEnvironmentVariable("MONO_REGISTRY_PATH")
                ?? Path.Combine(Path.GetDirectoryName(RuntimeEnvironment.SystemConfigurationFile), "..", "registry");
            string[] roots =
            {
                Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData), "Example Vendor"),
                Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), "Example Vendor"),
                Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.Personal), ".mono", "registry", "CurrentUser"),
                Path.GetFullPath(Path.Combine(machineRegistry, "LocalMachine"))
            };
            Func<HashSet<string>> entries = () => new HashSet<string>(roots.Where(Directory.Exists)
                .SelectMany(root => Directory.GetFileSystemEntries(root, "*", SearchOption.AllDirectories).Append(root)));
            HashSet<string> before = entries();
            try
            {
                return Display.Run(scenario, 60).Replace("\r\n", "\n");
            }
            finally
            {
                foreach (string created in entries().Except(before).OrderBy(path => path.Length))
                {
                    if (Directory.Exists(created))
                        Directory.Delete(created, true);
                    else if (File.Exists(created))
                        File.Delete(created);
                }
            }
        }
    }

    /// <summary>The scenarios of LicensingTests, run under Xvfb in a child process</summary>
    public static class LicensingScenarios
    {
        // A made-up activation record: a 20-symbol token (valid symbols, not a licence) and the 40-digit hash it is stored under
        internal const string MadeUpToken = "Y5QA-XD60-MVNJ-P7F9-GH4B";
        internal const string MadeUpHash = "0123456789ABCDEF0123456789ABCDEF01234567";

        [DisplayScenario]
        public static void NothingInstalled()
        {
            Console.WriteLine("current: {0}, get: {1}, get(Registry): {2}, installed: {3}", XdsLicense.CurrentLicense?.ToString() ?? "null",
                XdsLicense.GetLicense()?.ToString() ?? "null", XdsLicense.GetLicense(LicensedFunctions.Registry)?.ToString() ?? "null",
                XdsLicense.InstalledLicenses.Length);
            XdsLicense.Dialog.Close();
        }

        [DisplayScenario]
        public static void ActivateOnLineAgainstTheStandIn()
        {
            using (var server = StartLicenceServer())
            {
                XdsLicense license = XdsLicense.ActivateOnLine("TEST-AUTH-1", "Site", "Contact", out string result);
                Console.WriteLine("license: {0}, result: {1}, current: {2}", license?.ToString() ?? "null", result, XdsLicense.CurrentLicense?.ToString() ?? "null");
                foreach (LicenseRequest request in server.Received)
                {
                    var p = request.Parameters;
                    Console.WriteLine("server got: {0} {1} {2} {3}, machine id sent: {4}", request.Operation, p["AuthenticationKey"], p["CustomerInfo1"],
                        p["CustomerInfo2"], p["MachineID"] == XdsLicense.MachineID && p["Info"].Contains("MachineIDs =  " + XdsLicense.MachineID));
                }
            }
            XdsLicense.Dialog.Close();
        }

        [DisplayScenario]
        public static void ActivateOffLineWithAMadeUpToken()
        {
            bool stored = false;
            XdsLicense.StoreLicense += token => stored = true;
            try
            {
                XdsLicense.ActivateOffLine("TEST-AUTH-2", MadeUpToken, out string result);
                Console.WriteLine("activated: " + result);
            }
            catch (Exception e)
            {
                Console.WriteLine("refused: {0}, stored: {1}, current: {2}, installed: {3}", e.Message, stored,
                    XdsLicense.CurrentLicense?.ToString() ?? "null", XdsLicense.InstalledLicenses.Length);
            }
            XdsLicense.Dialog.Close();
        }

        [DisplayScenario]
        public static void RetrieveLicenseFromTheHost()
        {
            foreach (string token in new[] { "SHORT", MadeUpToken + MadeUpHash })
            {
                XdsLicense.RetrieveLicenseHandler supply = () => token;
                XdsLicense.RetrieveLicense += supply;
                try
                {
                    Console.WriteLine("{0} characters: licence {1}", token.Length, XdsLicense.CurrentLicense);
                }
                catch (Exception e)
                {
                    Console.WriteLine("{0} characters: {1}", token.Length, e.Message);
                }
                XdsLicense.RetrieveLicense -= supply;
            }
            XdsLicense.Dialog.Close();
        }

        [DisplayScenario]
        public static void ReadLicences()
        {
            string file = PlantActivationRecord();
            // the token reader logs what it reads and refuses when the LogMachineIDInfo setting is on
            RegistryKey settings = Registry.CurrentUser.CreateSubKey(@"Software\ValreTix\XdsObjects");
            settings.SetValue("LogMachineIDInfo", 1);
            var refused = new List<string>();
            XdsGlobal.LogEventHandler log = (level, text) => { if (text.Contains("Failed to")) refused.Add(text); };
            XdsGlobal.LogEvent += log;
            try
            {
                Console.WriteLine("strong name: {0}, signature file: {1}, tokens: {2}, installed: {3}", StrongNameLicence.GetLicences().Count,
                    XdsObjectsLic.GetLics().Count, TokenLicense.FindAll().Count, XdsLicense.InstalledLicenses.Length);
                Console.WriteLine("record refused from registry: {0}, from file: {1}", refused.Any(text => text.Contains(Registry.CurrentUser.Name + "\\") && text.Contains(MadeUpToken)),
                    refused.Any(text => text.Contains("from license file =" + file)));
            }
            finally
            {
                XdsGlobal.LogEvent -= log;
                settings.DeleteValue("LogMachineIDInfo");
                TokenLicense.Remove(Registry.CurrentUser, MadeUpHash);
                TokenLicense.RemoveFromFile(file, MadeUpHash);
                XdsLicense.Dialog.Close();
            }
        }

        [DisplayScenario]
        public static void DeleteAllLicenses()
        {
            string file = PlantActivationRecord();
            XdsLicense.DeleteAllLicenses();
            Console.WriteLine("in registry: {0}, in file: {1}", ao.b(Registry.CurrentUser).GetValueNames().Contains(MadeUpHash), File.ReadAllText(file).Contains(MadeUpHash));
            XdsLicense.Dialog.Close();
        }

        [DisplayScenario]
        public static void GuardWithADisplay()
        {
            using (CloseModalWindows())
            {
                try
                {
                    LicenseGuard.CheckRegistry();
                }
                catch (Exception e)
                {
                    Console.WriteLine("guard: " + e.Message);
                }
            }
        }

        [DisplayScenario]
        public static void UseTheLicenseDialog()
        {
            using (StartLicenceServer())
            using (CloseModalWindows())
            {
                LicenseDialog dialog = XdsLicense.Dialog;
                dialog.Show();
                Application.DoEvents();
                Console.WriteLine("shown: {0}, machine id: {1}", dialog.Visible, dialog.MachineID.Text);
                dialog.AuthorisationString.Text = "TEST-AUTH-3";
                dialog.ActivateOnLine.PerformClick();
                Console.WriteLine("online activated: " + (dialog.ActivatedLicense != null));
                dialog.ActivationTabs.SelectedTab = dialog.OffLine;
                dialog.LicenseToken.Text = MadeUpToken;
                dialog.ActivateOffLine.PerformClick();
                Console.WriteLine("offline activated: " + (dialog.ActivatedLicense != null));
                dialog.Close();
            }
            Console.WriteLine("open windows: " + Application.OpenForms.Count);
        }

        /// <summary>The stand-in licence server on a free port, with XdsLicense pointed at it (the address used as it is)</summary>
        private static LicenseServiceStandIn StartLicenceServer()
        {
            var server = new LicenseServiceStandIn(SecurityTests.FreePort());
            XdsLicense.LicenseServer = server.Url;
            XdsLicense.LicenseServerCount = 0;
            return server;
        }

        /// <summary>Stores the made-up activation record where the code keeps them: the user's licences key and the licence file</summary>
        private static string PlantActivationRecord()
        {
            ao.a(Registry.CurrentUser).SetValue(MadeUpHash, MadeUpToken);
            string file = MachineIdManager.LicenseFilePaths[0];
            Directory.CreateDirectory(Path.GetDirectoryName(file));
            File.AppendAllText(file, MadeUpHash + "\n" + MadeUpToken + "\n");
            return file;
        }

        /// <summary>Until disposed, closes each modal window (the licence dialog, a message box) once shown, printing what it shows</summary>
        private static Timer CloseModalWindows()
        {
            var timer = new Timer { Interval = 100 };
            timer.Tick += (sender, e) =>
            {
                foreach (Form form in Application.OpenForms.Cast<Form>().Where(f => f.Visible && f.Modal).ToList())
                {
                    if (form is LicenseDialog dialog)
                        Console.WriteLine("modal LicenseDialog: " + dialog.MachineID.Text);
                    else // Mono's MessageBoxForm keeps its text in msgbox_text
                        Console.WriteLine("message: " + form.GetType().GetField("msgbox_text", BindingFlags.NonPublic | BindingFlags.Instance)?.GetValue(form));
                    form.Close();
                }
            };
            timer.Start();
            return timer;
        }
    }
}
