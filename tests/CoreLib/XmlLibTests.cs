using System;
using System.IO;
using System.Xml;
using XmlLib;
using Xunit;

namespace SSM.Tests.CoreLib
{
    /// <summary>
    /// The XML jobs of 027 XmlLib as its callers run them: 019 SystemControl reads a product's
    /// service-manager info file (XmlDocument.Load, then XMLSerializeManager on its InnerXml);
    /// 007 SystemService reads the disk list a media server sends as XML text.
    /// </summary>
    public class XmlLibTests
    {
        [Fact]
        public void ServiceManagerInfoFileGivesWatchedServicesAndProcesses()
        {
            string path = Path.Combine(Path.GetTempPath(), "smi-" + Guid.NewGuid().ToString("N") + ".xml");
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
                File.Delete(path);
            }
        }

        [Fact]
        public void DiskInfoListXmlFromMediaServerReadsIntoDiskEntries()
        {
            string xml =
                "<DiskInfoList><UID>7</UID><Type>2</Type><DbParentGuid>6f1c2e1a-0000-4000-8000-000000000001</DbParentGuid>" +
                "<DiskInfo><UID>1</UID><DiskName>C:</DiskName><FreeSpace>100</FreeSpace><TotalSpace>500</TotalSpace><DiskStatus>1</DiskStatus></DiskInfo>" +
                "<DiskInfo><UID>2</UID><DiskName>\\\\nas\\rec</DiskName><NASPath>\\\\nas\\rec</NASPath><RetryCount>3</RetryCount></DiskInfo>" +
                "</DiskInfoList>";

            DiskInfoList list = XMLSerializeManager.DeserializeObject<DiskInfoList>(xml);

            Assert.Equal(7u, list.UID);
            Assert.Equal("6f1c2e1a-0000-4000-8000-000000000001", list.DbParentGuid);
            Assert.Equal(2, list.DiskInfo.Length);
            Assert.Equal("C:", list.DiskInfo[0].DiskName);
            Assert.Equal(100u, list.DiskInfo[0].FreeSpace);
            Assert.Equal(500u, list.DiskInfo[0].TotalSpace);
            Assert.Equal("\\\\nas\\rec", list.DiskInfo[1].NASPath);
            Assert.Equal(3, list.DiskInfo[1].RetryCount);
        }
    }
}
