using System;
using System.IO;
using System.Reflection;
using System.Threading;
using Library.Logger;
using Xunit;

namespace SSM.Tests.Logger
{
    public class LoggerTests
    {
        [Fact]
        public void InitWritesConfigAndLoggerWritesToLogFile()
        {
            string dir = Path.GetDirectoryName(Assembly.GetEntryAssembly().Location);
            LogConfig.init();
            Assert.True(File.Exists(Path.Combine(dir, @"\log.conf".TrimStart('\\'))) || File.Exists(dir + @"\log.conf"));
            string marker = "logger-test-" + Guid.NewGuid();
            LogConfig.GET(typeof(LoggerTests)).Info(marker);
            log4net.LogManager.Flush(5000);
            bool found = false;
            foreach (string f in Directory.GetFiles(dir, "*.log", SearchOption.AllDirectories))
                using (var r = new StreamReader(new FileStream(f, FileMode.Open, FileAccess.Read, FileShare.ReadWrite)))
                    found |= r.ReadToEnd().Contains(marker);
            Assert.True(found);
        }
    }
}
