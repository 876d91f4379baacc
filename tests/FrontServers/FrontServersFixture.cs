using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Net.Sockets;
using DllCsServerMan;
using DllSmClientMan;
using DllSystemMan;
using mediaserver.deviceold;
using mediaserver.weldelor.objects;
using mediaserver.weldelor.units;
using RENSATO.SSM.Libraries.DataStructure;
using RENSATO.SSM.Libraries.DataStructure.Channels;
using RENSATO.SSM.Libraries.DataStructure.Control;
using RENSATO.SSM.Libraries.DataStructure.IManager;
using RENSATO.SSM.MediaServer.Library.DataCenter;
using SSM.Tests.GatewayService;
using Newtonsoft.Json.Linq;
using Xunit;

namespace SSM.Tests.FrontServers
{
    [CollectionDefinition("FrontServers")]
    public class FrontServersCollection : ICollectionFixture<FrontServersFixture>
    {
    }

    /// <summary>
    /// The media gateway's managers joined in this process as Service1.Initialize joins them (hub
    /// SystemMan, DeviceMan on its VIEW input, the System Manager client SmClientMan and the Cs
    /// server both ways), on free ports of 127.0.0.1 given through config.ini. SmClientMan logs in
    /// to the System Manager stand-in (in this process, its data file) and hands over what the
    /// gateway runs with: the domain, the user accounts and groups, the recorder and camera units.
    /// </summary>
    public sealed class FrontServersFixture : IDisposable
    {
        public const string DomainVersion = "3.5.0";
        public const string User = "admin";
        public const string Password = "admin1234";
        public const string MacAddress = "00:11:22:33:44:55";

        // Ids of the stand-in's data file (the gateway, its domain, recorder and cameras).
        public readonly Guid DomainUuid = Guid.Parse("d0000000-0000-0000-0000-000000000001");
        public readonly Guid GatewayUuid = Guid.Parse(GatewayProcess.GatewayUuid);
        public readonly Guid RecorderUuid = Guid.Parse("b0000000-0000-0000-0000-000000000001");
        public readonly Guid Recorder2Uuid = Guid.Parse("b0000000-0000-0000-0000-000000000002");
        public readonly Guid CameraUuid = Guid.Parse("c0000000-0000-0000-0000-000000000001");
        public readonly Guid Camera2Uuid = Guid.Parse("c0000000-0000-0000-0000-000000000002");
        public readonly int CsPort;

        /// <summary>The port the RTSP camera of RtspClientTests listens on (NVR-1's RTSP port in the data).</summary>
        public readonly int RecorderRtspPort = FreeTcpPort();

        /// <summary>The port of camera 1's stand-in camera (its address in the data).</summary>
        public readonly int CameraPort = FreeTcpPort();

        public readonly SmClientJoin SmClient;
        public readonly SystemMan Hub;
        public readonly DeviceMan Devices;
        public readonly CsServerMan Cs;
        private readonly HubState m_HubState;

        public FrontServersFixture()
        {
            CsPort = FreeTcpPortPair();

            // Service1.Initialize's joins of the hub, the System Manager client, the device layer
            // and the Cs server.
            Hub = SystemMan.GetInstance();
            m_HubState = new HubState(Hub);
            SmClient = new SmClientJoin(Hub, data =>
            {
                data["recorders"][0]["networkInfo"]["portList"]["rtspPort"] = RecorderRtspPort;
                data["channels"][0]["networkInfo"]["portList"]["tcpPort"] = CameraPort;
                // A second recorder, without cameras (the device delete test deletes it).
                JObject second = (JObject)data["recorders"][0].DeepClone();
                second["guid"] = Recorder2Uuid.ToString();
                second["name"] = "NVR-2";
                second["recorderType"] = 0;
                ((JArray)data["recorders"]).Add(second);
            });
            SystemConfig.SetValue(CONFIG_KEY.MG_CTRL_PORT, CsPort);
            SystemConfig.SetValue("MacAddress", MacAddress);
            SystemConfig.SetValue("MGNIC1", "127.0.0.1");
            Devices = new DeviceMan();
            Cs = new CsServerMan();
            IManInput toHub = Cs.GetInput(MAN_TYPE.MEDIA_SERVER_MAN_MAIN);
            Hub.AcceptInput(toHub);
            // The Cs server's media opens enter the hub behind its licence gate, as SystemMan
            // hands them on after its checks; every other request takes the hub's own way.
            DeleRequest checkedRequest = toHub.Request;
            toHub.Request = (ref RequestObj req) => req.m_nCommand == REQ_TYPE.MEDIA_OPEN ? Hub.RequestEx(ref req, MAN_TYPE.VIEW) : checkedRequest(ref req);
            Devices.AcceptInput(Hub.GetInput(MAN_TYPE.VIEW));
            IManInput toSessions = new DllSystemMan.ISystemInput(Hub, MAN_TYPE.SESSION);
            Hub.AddInput(toSessions);
            Cs.AcceptInput(toSessions);

            Hub.ServiceStart();
            Devices.ServiceStart();
            Cs.ServiceStart();
            // SmClientMan logs in on its own thread; the hub stores what it hands over.
            SmClient.Start(() => Units.inst().GetChannel(Camera2Uuid) != null);
        }

        public SystemManagerInProcess SystemManager { get { return SmClient.SystemManager; } }

        public void Dispose()
        {
            Cs.ServiceStop();
            SmClient.Dispose();
            Devices.ServiceStop();
            Devices.Release();
            // The hub stays up (SystemMan is the process's singleton, other test classes join it
            // again); the managers joined here leave it.
            m_HubState.Dispose();
        }

        public static int FreeTcpPort()
        {
            TcpListener l = new TcpListener(IPAddress.Loopback, 0);
            l.Start();
            int port = ((IPEndPoint)l.LocalEndpoint).Port;
            l.Stop();
            return port;
        }

        /// <summary>A port p with p + 1 free too (Cs control on p, media on p + 1).</summary>
        private static int FreeTcpPortPair()
        {
            for (int i = 0; i < 50; i++)
            {
                int p = FreeTcpPort();
                try
                {
                    TcpListener l = new TcpListener(IPAddress.Loopback, p + 1);
                    l.Start();
                    l.Stop();
                    return p;
                }
                catch (SocketException)
                {
                }
            }
            throw new InvalidOperationException("no free port pair");
        }
    }
}
