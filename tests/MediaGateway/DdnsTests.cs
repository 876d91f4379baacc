using System;
using System.Linq;
using System.Net;
using DdnsStandIn;
using DllSystemMan;
using mediaserver.weldelor.objects;
using mediaserver.weldelor.units;
using RENSATO.SSM.Libraries.DataStructure;
using RENSATO.SSM.Libraries.DataStructure.Channels;
using Xunit;

namespace SSM.Tests.GatewayService
{
    /// <summary>
    /// The hub with SmClientMan joined as Service1.Initialize joins them; the gateway's component at
    /// the System Manager stand-in uses DDNS (id mg-1.ddns), and its DDNS_URL setting points at the
    /// DDNS stand-in on a loopback address of this machine (port 7016, the protocol's).
    /// </summary>
    public sealed class DdnsFixture : IDisposable
    {
        public readonly SystemMan Hub = SystemMan.GetInstance();
        public readonly DdnsServer Ddns;
        public readonly SmClientJoin SmClient;
        private readonly HubState m_Hub;

        public DdnsFixture()
        {
            m_Hub = new HubState(Hub);
            string address = "127.0.0." + new Random().Next(2, 250);
            Ddns = new DdnsServer(IPAddress.Parse(address), 7016);
            Ddns.Start();
            SmClient = new SmClientJoin(Hub, data =>
            {
                var gateway = data["servers"].Single(s => (string)s["guid"] == GatewayProcess.GatewayUuid);
                gateway["useDdns"] = true;
                gateway["networkInfo"]["ddnsID"] = "mg-1.ddns";
            });
            SystemConfig.SetValue("DDNS_URL", address);
            Hub.ServiceStart();
            SmClient.Start(() => Units.inst().GetMediaGateway() != null);
        }

        public void Dispose()
        {
            SmClient.Dispose();
            Ddns.Stop();
            m_Hub.Dispose();
        }
    }

    public class DdnsTests : IClassFixture<DdnsFixture>
    {
        private readonly DdnsFixture f;

        public DdnsTests(DdnsFixture fixture)
        {
            f = fixture;
        }

        private string ReportedDdnsId()
        {
            lock (f.SmClient.SystemManager.Data)
            {
                var gateway = f.SmClient.SystemManager.Data["servers"].Single(s => (string)s["guid"] == GatewayProcess.GatewayUuid);
                return gateway["ddns"] != null && (long)gateway["ddns"]["Status"] == 200 ? (string)gateway["ddns"]["DdnsId"] : null;
            }
        }

        [Fact]
        public void GatewayIsRegisteredAtTheDdnsServerAtLoginAndOnChange()
        {
            // At login DdnsManager registers the id of the gateway's own component and SmClientMan
            // reports the result on the component at the System Manager.
            GatewayProcess.WaitFor(() => f.Ddns.Find("mg-1.ddns") != null && ReportedDdnsId() == "mg-1.ddns", 20);
            Assert.Equal(SystemConfig.GetValue("HttpPort", 4514).ToString(), f.Ddns.Find("mg-1.ddns").HttpPort);

            // The gateway's component changes its DDNS id: the hub asks for the registration.
            MediaGateway cached = Units.inst().GetMediaGateway();
            MediaGateway changed = new MediaGateway(cached.Uuid, cached.ParentUuid);
            changed.NetInfo = cached.NetInfo.Copy();
            changed.NetInfo.m_strDdnsID = "mg-2.ddns";
            RequestObj req = new RequestObj(REQ_TYPE.UPDATE_OBJECT, SUB_REQ_TYPE.SUB_REQ_MEDIA_GATEWAY_UPDATE);
            req.m_nSeqID = CommUtil.GetNextSeqID();
            req.PushRequestor(MAN_TYPE.WEBSERVER_MAN);
            req.m_lstData.Add(changed);
            f.Hub.Request(ref req);

            GatewayProcess.WaitFor(() => f.Ddns.Find("mg-2.ddns") != null && ReportedDdnsId() == "mg-2.ddns", 20);
        }
    }
}
