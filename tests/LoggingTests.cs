using System;
using System.IO;
using System.Linq;
using XdsObjects;
using XdsObjects.Enums;
using Xunit;

namespace Tests
{
    public class LoggingTests
    {
        [Fact]
        public void LogReachesTheEventAndTheLogFile()
        {
            string dir = Path.Combine(Path.GetTempPath(), "xdslog-" + Guid.NewGuid().ToString("N"));
            string seen = null;
            XdsGlobal.LogEventHandler handler = (level, text) => { if (text.Contains("hello log")) seen = text; };
            XdsGlobal.LogEvent += handler;
            try
            {
                XdsGlobal.LogToFile(dir, LogLevel.Information, 60);
                XdsGlobal.Log(LogLevel.Information, "hello log");
                XdsGlobal.StopLogging();
                Assert.Contains("hello log", seen);
                Assert.Contains(Directory.GetFiles(dir, "*", SearchOption.AllDirectories), f => File.ReadAllText(f).Contains("hello log"));
            }
            finally
            {
                XdsGlobal.LogEvent -= handler;
            }
        }
    }
}
