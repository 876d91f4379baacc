using System;
using System.IO;
using DllSmClientMan;
using DllSystemMan;
using Newtonsoft.Json.Linq;
using RENSATO.SSM.Libraries.DataStructure;
using RENSATO.SSM.Libraries.DataStructure.IManager;

namespace SSM.Tests.GatewayService
{
    /// <summary>
    /// The gateway's System Manager client (018 SmClientMan) joined to the hub as
    /// Service1.Initialize joins it, with its settings in config.ini ([MEDIASERVER]: SMAddress,
    /// SMPort, MediaGatewayUuid, MediaGatewayPassword) pointing at the System Manager stand-in in
    /// this process (its data file, changed by edit). Start logs in and waits until the hub holds
    /// what the client loaded; Dispose stops the client and the stand-in and puts config.ini back.
    /// </summary>
    public sealed class SmClientJoin : IDisposable
    {
        public readonly SystemManagerInProcess SystemManager;
        public readonly SmClientMan Sm = new SmClientMan();
        private readonly string m_ConfigPath;
        private readonly string m_ConfigBefore;
        private readonly MODEL_TYPE m_OldModelType;

        public SmClientJoin(SystemMan hub, Action<JObject> edit = null)
        {
            SystemManager = new SystemManagerInProcess(edit);
            m_OldModelType = CommUtil.GetModelType();
            CommUtil.SetModelType(MODEL_TYPE.MEDIA_SERVER);
            m_ConfigPath = Path.Combine(CommUtil.GetInstPathRegValue(), "config.ini");
            m_ConfigBefore = File.Exists(m_ConfigPath) ? File.ReadAllText(m_ConfigPath) : null;
            SystemConfig.SetValue("SMAddress", "127.0.0.1");
            SystemConfig.SetValue("SMPort", SystemManager.Port);
            SystemConfig.SetValue("MediaGatewayUuid", GatewayProcess.GatewayUuid);
            SystemConfig.SetValue("MediaGatewayPassword", GatewayProcess.GatewaySecret);

            hub.AcceptInput(Sm.GetInput(MAN_TYPE.MAN_TYPE_DATA_SERVICE));
            Sm.AcceptInput(hub.GetInput(MAN_TYPE.CMS));
        }

        public void Start(Func<bool> loaded)
        {
            Sm.ServiceStart();
            GatewayProcess.WaitFor(() => Sm.IsLoggedIn && loaded(), 30);
        }

        public void Dispose()
        {
            Sm.ServiceStop();
            SystemManager.Dispose();
            if (m_ConfigBefore == null)
                File.Delete(m_ConfigPath);
            else
                File.WriteAllText(m_ConfigPath, m_ConfigBefore);
            CommUtil.SetModelType(m_OldModelType);
        }
    }
}
