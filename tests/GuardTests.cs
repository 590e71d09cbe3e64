using System;
using Xunit;

namespace Tests
{
    public class GuardTests
    {
        // Without a licence (and, in the test host, without a display) a guarded operation is refused.
        [Fact]
        public void GuardedOperationsAreRefusedWithoutALicence()
        {
            var e = Assert.Throws<Exception>(() => LicenseGuard.CheckRegistry());
            Assert.Equal("Registry Operations are not Licensed", e.Message);
        }

        [DisplayScenario]
        public static void ShowMachineId()
        {
            var dialog = XdsObjects.XdsLicense.Dialog;
            Console.WriteLine("machine id: " + dialog.MachineID.Text);
            dialog.Close();
        }

        [Fact]
        public void DisplayScenarioRunsUnderXvfb()
        {
            Assert.Contains("machine id:", Display.Run(nameof(ShowMachineId)));
        }
    }
}
