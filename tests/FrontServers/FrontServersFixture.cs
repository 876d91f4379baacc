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
        public readonly Guid CameraUuid = Guid.Parse("c0000000-0000-0000-0000-000000000001");
        public readonly Guid Camera2Uuid = Guid.Parse("c0000000-0000-0000-0000-000000000002");
        public readonly int CsPort;

        public readonly SystemManagerInProcess SystemManager = new SystemManagerInProcess();
        public readonly SystemMan Hub;
        public readonly DeviceMan Devices;
        public readonly SmClientMan Sm;
        public readonly CsServerMan Cs;

        private readonly string m_ConfigPath;
        private readonly string m_ConfigBefore;
        private readonly MODEL_TYPE m_OldModelType;

        public FrontServersFixture()
        {
            CsPort = FreeTcpPortPair();

            m_OldModelType = CommUtil.GetModelType();
            CommUtil.SetModelType(MODEL_TYPE.MEDIA_SERVER);
            m_ConfigPath = Path.Combine(CommUtil.GetInstPathRegValue(), "config.ini");
            m_ConfigBefore = File.Exists(m_ConfigPath) ? File.ReadAllText(m_ConfigPath) : null;
            SystemConfig.SetValue(CONFIG_KEY.MG_CTRL_PORT, CsPort);
            SystemConfig.SetValue("MacAddress", MacAddress);
            SystemConfig.SetValue("MGNIC1", "127.0.0.1");
            SystemConfig.SetValue("SMAddress", "127.0.0.1");
            SystemConfig.SetValue("SMPort", SystemManager.Port);
            SystemConfig.SetValue("MediaGatewayUuid", GatewayProcess.GatewayUuid);
            SystemConfig.SetValue("MediaGatewayPassword", GatewayProcess.GatewaySecret);

            // Service1.Initialize's joins of the hub, the device layer, the System Manager client
            // and the Cs server.
            Hub = SystemMan.GetInstance();
            Devices = new DeviceMan();
            Sm = new SmClientMan();
            Cs = new CsServerMan();
            Hub.AcceptInput(Sm.GetInput(MAN_TYPE.MAN_TYPE_DATA_SERVICE));
            Hub.AcceptInput(Cs.GetInput(MAN_TYPE.MEDIA_SERVER_MAN_MAIN));
            Devices.AcceptInput(Hub.GetInput(MAN_TYPE.VIEW));
            Sm.AcceptInput(Hub.GetInput(MAN_TYPE.CMS));
            IManInput toSessions = new DllSystemMan.ISystemInput(Hub, MAN_TYPE.SESSION);
            Hub.AddInput(toSessions);
            Cs.AcceptInput(toSessions);

            Hub.ServiceStart();
            Devices.ServiceStart();
            Sm.ServiceStart();
            Cs.ServiceStart();

            // SmClientMan logs in on its own thread; the hub stores what it hands over.
            GatewayProcess.WaitFor(() => Sm.IsLoggedIn && Units.inst().GetChannel(Camera2Uuid) != null, 30);
        }

        public void Dispose()
        {
            Cs.ServiceStop();
            Sm.ServiceStop();
            SystemManager.Dispose();
            // The hub and the device layer stay up: SystemMan is the process's singleton and the
            // camera SDK service is shared, other test classes join them again (as Initialize
            // does once per process).
            if (m_ConfigBefore == null)
                File.Delete(m_ConfigPath);
            else
                File.WriteAllText(m_ConfigPath, m_ConfigBefore);
            CommUtil.SetModelType(m_OldModelType);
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
