using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Reflection;

namespace Tests
{
    /// <summary>
    /// WinForms needs an X display. The test host has none (test.runsettings), so a test that needs one
    /// runs a scenario of this assembly (Tests.exe) in a child process under xvfb-run and reads what it printed.
    /// A scenario is a public static method marked [DisplayScenario] that closes every window it opens.
    /// </summary>
    [AttributeUsage(AttributeTargets.Method)]
    public class DisplayScenarioAttribute : Attribute { }

    public static class Display
    {
        public static string Run(string scenario, int timeoutSeconds = 120)
        {
            string exe = typeof(Display).Assembly.Location;
            var psi = new ProcessStartInfo("xvfb-run", $"-a mono \"{exe}\" {scenario}")
            {
                UseShellExecute = false,
                RedirectStandardOutput = true,
                RedirectStandardError = true,
                WorkingDirectory = Path.GetDirectoryName(exe)
            };
            using (var p = Process.Start(psi))
            {
                var stderr = p.StandardError.ReadToEndAsync();
                string output = p.StandardOutput.ReadToEnd();
                if (!p.WaitForExit(timeoutSeconds * 1000))
                {
                    p.Kill();
                    throw new TimeoutException(scenario + " did not finish");
                }
                if (p.ExitCode != 0)
                    throw new Exception($"{scenario} exited with {p.ExitCode}:\n{output}\n{stderr.Result}");
                return output;
            }
        }
    }

    public static class Program
    {
        public static int Main(string[] args)
        {
            var method = typeof(Program).Assembly.GetTypes().SelectMany(t => t.GetMethods(BindingFlags.Public | BindingFlags.Static))
                .FirstOrDefault(m => m.Name == args[0] && m.GetCustomAttribute<DisplayScenarioAttribute>() != null);
            if (method == null)
            {
                Console.Error.WriteLine("no scenario " + args[0]);
                return 2;
            }
            method.Invoke(null, null);
            return 0;
        }
    }
}
