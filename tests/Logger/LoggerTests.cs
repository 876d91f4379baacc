/*
 * Builds a small host program in a fresh temp folder, runs it under mono with a one-off marker as
 * its argument, then reads the files it left behind. The host's output is checked in two places:
 * log.conf in the folder, and the day's "all" and "error" log files under logs/. Info lines must
 * land only in the "all" file, while error lines must land in both.
 */
using System;
using System.CodeDom.Compiler;
using System.Diagnostics;
using System.IO;
using Library.Logger;
using Microsoft.CSharp;
using Xunit;

namespace SSM.Tests.Logger
{
    /// <summary>
    /// LogConfig.init writes log.conf beside the entry program, so the test runs a program of its
    /// own (a host compiled into a fresh folder with Library.Logger and log4net beside it) instead
    /// of writing beside the test runner. It starts as the services do: init, then a Logger.
    /// </summary>
    public class LoggerTests
    {
        /// <summary>
        /// Shutdown closes log4net's appenders before the host exits, so the log files are written
        /// out by the time the test reads them.
        /// </summary>
        const string Host = @"
using Library.Logger;
static class LogHost
{
    static void Main(string[] args)
    {
        LogConfig.init();
        Logger log = LogConfig.GET(typeof(LogHost));
        log.Info(args[0] + ""-info"");
        log.Errorf(""{0}-error"", args[0]);
        log4net.LogManager.Shutdown();
    }
}";

        [Fact]
        public void InitWritesConfigAndLoggerWritesToLogFiles()
        {
            // A new folder per run keeps log.conf and logs/ from earlier runs from satisfying the
            // checks.
            string dir = Path.Combine(Path.GetTempPath(), "logger-" + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(dir);
            string lib = typeof(LogConfig).Assembly.Location;
            string log4net = typeof(log4net.LogManager).Assembly.Location;
            // Both assemblies are copied beside LogHost.exe so the host resolves them from its own
            // folder.
            File.Copy(lib, Path.Combine(dir, Path.GetFileName(lib)));
            File.Copy(log4net, Path.Combine(dir, Path.GetFileName(log4net)));
            var options = new CompilerParameters(new[] { lib, log4net }, Path.Combine(dir, "LogHost.exe")) { GenerateExecutable = true };
            CompilerResults built = new CSharpCodeProvider().CompileAssemblyFromSource(options, Host);
            Assert.False(built.Errors.HasErrors);

            // The log file names carry only the day, so the unique marker picks out this run's
            // lines among any others in the same file.
            string marker = "logger-test-" + Guid.NewGuid().ToString("N");
            var psi = new ProcessStartInfo("mono", "\"" + Path.Combine(dir, "LogHost.exe") + "\" " + marker) { UseShellExecute = false };
            psi.EnvironmentVariables["MONO_IOMAP"] = "all";
            using (Process p = Process.Start(psi))
            {
                p.WaitForExit();
                Assert.Equal(0, p.ExitCode);
            }

            Assert.Contains("roller-all", File.ReadAllText(Path.Combine(dir, "log.conf")));
            string day = DateTime.Now.ToString("yyMMdd");
            string all = File.ReadAllText(Path.Combine(dir, "logs", "sunapiserver-all-" + day + ".log"));
            string errors = File.ReadAllText(Path.Combine(dir, "logs", "sunapiserver-error-" + day + ".log"));
            // The host's info and error calls must both appear in the "all" file with level,
            // logger name and the tab and ">>" prefix.
            Assert.Contains("[INFO ][LogHost]\t>> " + marker + "-info", all);
            Assert.Contains("[ERROR][LogHost]\t>> " + marker + "-error", all);
            Assert.Contains(marker + "-error", errors);
            // Info must not reach the error file; only the error line belongs there.
            Assert.DoesNotContain(marker + "-info", errors);
            Directory.Delete(dir, true);
        }
    }
}
