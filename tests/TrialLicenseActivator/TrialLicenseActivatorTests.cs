/*
 * Runs the activator under mono in a chosen working folder, with MONO_IOMAP set and trace output
 * sent to standard output. It checks the exit code, the output and the files left behind. One test
 * hands it a licence file and expects the update to be refused. The other gives a missing file or
 * no argument.
 */
using System;
using System.Diagnostics;
using System.IO;
using Xunit;

namespace SSM.Tests.TrialLicenseActivator
{
    /// <summary>
    /// Runs TrialLicenseActivator.exe as its start command does (mono, licence file relative to the
    /// working folder, MONO_IOMAP=all for the program's backslash join); the HASP stand-in reports
    /// its refusal on the trace output.
    /// </summary>
    public class TrialLicenseActivatorTests
    {
        static (int code, string output, string errors) Run(string dir, string args)
        {
            string exe = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "TrialLicenseActivator.exe");
            // The executable path is quoted so that a path with spaces stays one argument; args
            // follow unquoted.
            var psi = new ProcessStartInfo("mono", "\"" + exe + "\" " + args)
            {
                WorkingDirectory = dir, UseShellExecute = false,
                RedirectStandardOutput = true, RedirectStandardError = true,
            };
            psi.EnvironmentVariables["MONO_IOMAP"] = "all";
            // Sends trace messages to standard output, where the tests look for the refusal.
            psi.EnvironmentVariables["MONO_TRACE_LISTENER"] = "Console.Out";
            using (Process p = Process.Start(psi))
            {
                // Reads both streams to their end, then waits for exit and returns the exit code
                // with them.
                string output = p.StandardOutput.ReadToEnd();
                string errors = p.StandardError.ReadToEnd();
                p.WaitForExit();
                return (p.ExitCode, output, errors);
            }
        }

        [Fact]
        public void LicenceFileIsReadAndUpdateIsRefused()
        {
            string dir = Path.Combine(Path.GetTempPath(), "tla-" + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(dir);
            string licence = "<hasp_info><update>trial</update></hasp_info>";
            File.WriteAllText(Path.Combine(dir, "trial.v2c"), licence);

            var r = Run(dir, "trial.v2c");

            Assert.Equal(0, r.code);
            // The message carries the licence text's length; this 45-character text expects
            // "update of 45 characters refused".
            Assert.Contains("update of " + licence.Length + " characters refused", r.output);
            // The folder still holds only the licence file, so the program wrote nothing beside
            // it.
            Assert.Equal(new[] { "trial.v2c" }, Array.ConvertAll(Directory.GetFiles(dir), Path.GetFileName));
            Directory.Delete(dir, true);
        }

        [Fact]
        public void MissingFileOrNoArgumentReturnsBeforeUpdate()
        {
            string dir = Path.GetTempPath();
            // Both a random missing file name and an empty argument must exit 0, with no refusal
            // and nothing on standard error.
            foreach (string args in new[] { "missing-" + Guid.NewGuid().ToString("N") + ".v2c", "" })
            {
                var r = Run(dir, args);
                Assert.Equal(0, r.code);
                Assert.DoesNotContain("refused", r.output);
                Assert.Equal("", r.errors);
            }
        }
    }
}
