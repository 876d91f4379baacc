using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Net.Sockets;
using DllCsServerMan;
using DllSystemMan;
using mediaserver.deviceold;
using mediaserver.weldelor.objects;
using mediaserver.weldelor.units;
using RENSATO.SSM.Libraries.DataStructure;
using RENSATO.SSM.Libraries.DataStructure.Channels;
using RENSATO.SSM.Libraries.DataStructure.Control;
using RENSATO.SSM.Libraries.DataStructure.IManager;
using RENSATO.SSM.MediaServer.Library.DataCenter;
using Xunit;

namespace SSM.Tests.FrontServers
{
    [CollectionDefinition("FrontServers")]
    public class FrontServersCollection : ICollectionFixture<FrontServersFixture>
    {
    }

    /// <summary>
    /// The media gateway's managers joined in this process as Service1.Initialize joins them (hub
    /// SystemMan, DeviceMan on its VIEW input, the Cs server both ways), on a free port of
    /// 127.0.0.1 given through config.ini. What the System Manager client
    /// (SmClientMan) hands over after its login is set here directly: the domain, the user
    /// accounts and groups, the recorder and camera units, "management server ready".
    /// </summary>
    public sealed class FrontServersFixture : IDisposable
    {
        public const string DomainVersion = "3.5.0";
        public const string User = "admin";
        public const string Password = "admin1234";
        public const string MacAddress = "00:11:22:33:44:55";

        public readonly Guid DomainUuid = Guid.NewGuid();
        public readonly Guid RecorderUuid = Guid.NewGuid();
        public readonly Guid CameraUuid = Guid.NewGuid();
        public readonly int CsPort;

        public readonly SystemMan Hub;
        public readonly DeviceMan Devices;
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

            // What SmClientMan passes on after logging in to the System Manager.
            GlobalValue.ManagementServerVersion = DomainVersion;
            GlobalValue.ManagementServerReady = true;
            Guid group = Guid.NewGuid();
            var accounts = new Dictionary<string, UserAccountInfo.UserAccount>();
            accounts[User] = new UserAccountInfo.UserAccount { Id = User, Password = StrongPW.EncryptPassword(Password), UserType = USER_TYPE.SSM, UserGroupUuid = group };
            UserInfo.UpdateUserAccount(accounts);
            UserInfo.UpdateUserGroupInfo(new Dictionary<Guid, ulong> { { group, (ulong)(USER_CAP.LIVE | USER_CAP.PLAYBACK) } });
            Recorder recorder = new Recorder(RecorderUuid, DomainUuid, RECORDER_TYPE.NONE);
            recorder.NetInfo.SetAddress(ADDRESS_TYPE.DEVICE_IPv4, "127.0.0.1");
            CameraEx camera = new CameraEx(CameraUuid, RecorderUuid);
            Units.inst().AddChannel(recorder);
            Units.inst().AddChannel(camera);

            // Service1.Initialize's joins of the front servers.
            Hub = SystemMan.GetInstance();
            Devices = new DeviceMan();
            Cs = new CsServerMan();
            Hub.AcceptInput(Cs.GetInput(MAN_TYPE.MEDIA_SERVER_MAN_MAIN));
            Devices.AcceptInput(Hub.GetInput(MAN_TYPE.VIEW));
            IManInput toSessions = new DllSystemMan.ISystemInput(Hub, MAN_TYPE.SESSION);
            Hub.AddInput(toSessions);
            Cs.AcceptInput(toSessions);

            Hub.ServiceStart();
            Devices.ServiceStart();
            Cs.ServiceStart();

            // The domain SmClientMan hands to the Cs server (its logins are checked against it).
            RequestObj domain = new RequestObj(REQ_TYPE.REQ_ADD_OBJECT, SUB_REQ_TYPE.SUB_DOMAIN);
            domain.m_lstData.Add(new Domain(DomainUuid, Guid.Empty));
            Cs.Request(ref domain);
        }

        public void Dispose()
        {
            Cs.ServiceStop();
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
