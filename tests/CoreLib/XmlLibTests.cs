/*
 * Reads service-manager info XML as the callers do: the file is loaded into an XmlDocument and its
 * InnerXml is handed to XMLSerializeManager. GetExeClass runs against a registry store that points
 * Mono's HKLM at a directory owned by the test, and the shared store is put back afterwards.
 * IsRunning is checked against a copy of /bin/sleep started under a random name.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Threading.Tasks;
using System.Xml;
using Microsoft.Win32;
using XmlLib;
using Xunit;

namespace SSM.Tests.CoreLib
{
    /// <summary>
    /// The XML job of 027 XmlLib as its callers run it: 019 SystemControl reads a product's
    /// service-manager info file (XmlDocument.Load, then XMLSerializeManager on its InnerXml);
    /// 007 SystemService reads a media server's disk list the same way (XMLSerializeManager).
    /// </summary>
    public class XmlLibTests
    {
        [Fact]
        public void ServiceManagerInfoFileGivesWatchedServicesAndProcesses()
        {
            // Each run has its own file name, so parallel or leftover runs do not collide.
            string path = Path.Combine(Path.GetTempPath(), "smi-" + Guid.NewGuid().ToString("N") + ".xml");
            // There are two entries of each kind, so array lengths and order are checked. The
            // second WatchServices entry is checked field by field.
            File.WriteAllText(path,
                "<?xml version=\"1.0\" encoding=\"utf-8\"?>\n" +
                "<ServiceManagerInfoXml>\n" +
                "  <WatchServices><ServiceName>MediaGateway</ServiceName><ServiceDisplayName>Media Gateway</ServiceDisplayName>" +
                "<ServiceFileName>MediaGatewayService.exe</ServiceFileName><SetupExePath>MG\\Setup.exe</SetupExePath></WatchServices>\n" +
                "  <WatchServices><ServiceName>SunapiServer</ServiceName><ServiceDisplayName>Sunapi Server</ServiceDisplayName>" +
                "<ServiceFileName>SunapiServerWeb.exe</ServiceFileName><SetupExePath>Web\\Setup.exe</SetupExePath></WatchServices>\n" +
                "  <WatchProcess><FilePath>MG\\Config.exe</FilePath><DisplayFileName>Config</DisplayFileName></WatchProcess>\n" +
                "  <WatchProcess><FilePath>Web\\Viewer.exe</FilePath><DisplayFileName>Viewer</DisplayFileName></WatchProcess>\n" +
                "</ServiceManagerInfoXml>\n");
            try
            {
                XmlDocument document = new XmlDocument();
                document.Load(path);
                // InnerXml still carries the XML declaration loaded from the file.
                ServiceManagerInfoXml info = XMLSerializeManager.DeserializeObject<ServiceManagerInfoXml>(document.InnerXml);

                Assert.Equal(2, info.WatchServices.Length);
                Assert.Equal("SunapiServer", info.WatchServices[1].ServiceName);
                Assert.Equal("Sunapi Server", info.WatchServices[1].ServiceDisplayName);
                Assert.Equal("SunapiServerWeb.exe", info.WatchServices[1].ServiceFileName);
                Assert.Equal("Web\\Setup.exe", info.WatchServices[1].SetupExePath);
                Assert.Equal(2, info.WatchProcess.Length);
                Assert.Equal("MG\\Config.exe", info.WatchProcess[0].FilePath);
                Assert.Equal("Viewer", info.WatchProcess[1].DisplayFileName);

                // 019 catches the throw of a file with another root element and reports no services.
                Assert.Throws<InvalidOperationException>(() => XMLSerializeManager.DeserializeObject<ServiceManagerInfoXml>("<DiskInfoList/>"));
            }
            finally
            {
                // The file is removed even when an assertion fails.
                File.Delete(path);
            }
        }

        /// <summary>
        /// 019 SystemControl.GetExeClass: one program for each WatchProcess entry, however many
        /// WatchServices entries the file holds. The product's key goes into a registry store of
        /// the test's own (Mono keeps HKLM in files every program here shares).
        /// </summary>
        [Fact]
        public void ExeClassGivesEveryWatchedProcess()
        {
            // This one directory holds both info.xml and the registry store. Deleting it at the
            // end removes both.
            string dir = Path.Combine(Path.GetTempPath(), "smi-" + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(dir);
            File.WriteAllText(Path.Combine(dir, "info.xml"),
                "<ServiceManagerInfoXml>" +
                "<WatchServices><ServiceName>MediaGateway</ServiceName><ServiceDisplayName>Media Gateway</ServiceDisplayName></WatchServices>" +
                "<WatchProcess><FilePath>Config.exe</FilePath><DisplayFileName>Config</DisplayFileName></WatchProcess>" +
                "<WatchProcess><FilePath>Viewer.exe</FilePath><DisplayFileName>Viewer</DisplayFileName></WatchProcess>" +
                "</ServiceManagerInfoXml>");
            // Mono's internal KeyHandler keeps the HKLM directory in the static machine_store
            // field. Reflection replaces it for this test only.
            Type handler = typeof(Registry).Assembly.GetType("Microsoft.Win32.KeyHandler");
            FieldInfo machine = handler.GetField("machine_store", BindingFlags.Static | BindingFlags.NonPublic);
            object shared = machine.GetValue(null);
            // After switching the store, use clears the two handler caches, so keys cached under
            // the previous store are not handed back.
            Action<object> use = store =>
            {
                machine.SetValue(null, store);
                foreach (string name in new[] { "key_to_handler", "dir_to_handler" })
                    ((System.Collections.Hashtable)handler.GetField(name, BindingFlags.Static | BindingFlags.NonPublic).GetValue(null)).Clear();
            };
            // Must run before the first CreateSubKey, so that the product key is written under
            // dir/registry.
            use(Path.Combine(dir, "registry"));
            try
            {
                using (RegistryKey key = Registry.LocalMachine.CreateSubKey(@"SOFTWARE\Fensafen\Velnelor\TSM-2100\ServiceManager\Product"))
                {
                    key.SetValue("ServiceXMLPath", Path.Combine(dir, "info.xml"));
                    key.SetValue("InstalledPath", "C:\\Product");
                }

                // The product name passed here is the last part of the registry key written above.
                var exes = ServiceClass.SystemControl.GetExeClass("Product");

                // There are two WatchProcess entries and one WatchServices entry. Two programs
                // come back, in file order.
                Assert.Equal(new[] { "Config", "Viewer" }, exes.Select(e => e.GetFileName).ToArray());
            }
            finally
            {
                // The shared store and empty caches are restored before the directory goes away.
                // Later registry users then see the store they had before.
                use(shared);
                Directory.Delete(dir, true);
            }
        }

        /// <summary>
        /// 019 SystemControl.IsRunning (a watched program's IsRunningExe): a live process of the same
        /// name that runs another file is not the program, and no process of the name is none.
        /// </summary>
        [Fact]
        public void IsRunningAnswersForAnotherFileOfTheNameAndForNone()
        {
            // A random name makes it unlikely that an unrelated process shares it.
            // GetProcessesByName matches on this name.
            string name = "nap" + new Random().Next(100000, 999999);
            string dir = Path.Combine(Path.GetTempPath(), name);
            Directory.CreateDirectory(dir);
            // The copy of sleep runs under the random name, from a file other than the one passed
            // to IsRunning.
            File.Copy("/bin/sleep", Path.Combine(dir, name));
            Process other = Process.Start(Path.Combine(dir, name), "30");
            try
            {
                // Waits up to 5 s for the process to show in the process list. Without this wait,
                // the next check could see no process at all.
                Assert.True(System.Threading.SpinWait.SpinUntil(() => Process.GetProcessesByName(name).Length > 0, 5000));
                // The path has the same file name as the live process but a different folder.
                // Running it on a task turns a hang into a failed Wait instead of a blocked test.
                Task<bool> running = Task.Run(() => ServiceClass.SystemControl.IsRunning(@"C:\Program\" + name + ".exe"));
                Assert.True(running.Wait(5000), "IsRunning returns while the other process lives");
                Assert.False(running.Result);
            }
            finally
            {
                // The process is killed and awaited before the directory holding its file is
                // deleted.
                other.Kill();
                other.WaitForExit();
                Directory.Delete(dir, true);
            }
            // Once the process has exited, no process has the name, and IsRunning must answer
            // false.
            Assert.False(ServiceClass.SystemControl.IsRunning(@"C:\Program\" + name + ".exe"));
        }
    }
}
