using System;
using System.Collections.Generic;
using System.Threading;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

using mediaserver.weldelor.objects;
using mediaserver.weldelor.units;
using RENSATO.SSM.Libraries.DataStructure;
using RENSATO.SSM.Libraries.DataStructure.Channels;
using RENSATO.SSM.Libraries.DataStructure.Control;
using RENSATO.SSM.Libraries.DataStructure.IManager;
using RENSATO.SSM.MediaServer.Library.DataCenter;
using WebServiceStubDll;
using Services.DataService.WebService;
using mediaserver.weldelor.log;

namespace DllSmClientMan
{
    /// <summary>
    /// The gateway's client of the System Manager server (the main class of 018, written from its
    /// callers: 012 Service1, DdnsManager and the 018 models). It logs in with the gateway's own
    /// component id and secret (config.ini: MediaGatewayUuid, MediaGatewayPassword; server
    /// SMAddress/SMPort), loads the domain, the user groups and users (UserInfo, for Cs/RTSP/web
    /// logins) and the gateway's recorders and channels (Units), keeps the session alive, and owns
    /// the DDNS registration.
    /// </summary>
    public class SmClientMan : BaseMan
    {
        private static readonly Log log = Logs.GET(typeof(SmClientMan));

        private readonly JsonParser m_JsonParser = new JsonParser();
        private readonly JsonMaker m_JsonMaker = new JsonMaker();
        private DdnsManager m_DdnsManager;
        private WebServiceStub m_WebService;
        private Thread m_LoginThread;
        private volatile bool m_bRun;
        private readonly ManualResetEvent m_StopEvent = new ManualResetEvent(false);

        /// <summary>Set once a login has loaded the domain, users and channels.</summary>
        public bool IsLoggedIn { get; private set; }

        public SmClientMan()
        {
            m_nManType = MAN_TYPE.MAN_TYPE_SYSTEM_SINK;
            AddInput(new ISystemInput(this));
            m_DdnsManager = new DdnsManager(this);
        }

        public override int AcceptInput(IManInput Input)
        {
            ISystemInputSink sink = new ISystemInputSink(this);
            AddInputSink(sink);
            return sink.AcceptInput(Input);
        }

        public override int ServiceStart()
        {
            m_bRun = true;
            m_StopEvent.Reset();
            m_LoginThread = new Thread(LoginLoop) { IsBackground = true, Name = "SmClientMan" };
            m_LoginThread.Start();
            m_DdnsManager.ServiceStart();
            return 0;
        }

        public override int ServiceStop()
        {
            m_bRun = false;
            m_StopEvent.Set();
            if (m_LoginThread != null && !m_LoginThread.Join(5000)) log.error("SmClientMan: login thread did not stop");
            m_LoginThread = null;
            m_DdnsManager.ServiceStop();
            return 0;
        }

        public void Release()
        {
            ServiceStop();
            m_DdnsManager.Dispose();
            m_JsonParser.Dispose();
            m_JsonMaker.Dispose();
        }

        /// <summary>Requests of the hub to the System Manager: no SM call is joined to them yet.</summary>
        public override int Request(ref RequestObj ReqObj)
        {
            log.infof("SmClientMan.Request CMD({0}/{1}) not served", ReqObj.m_nCommand, ReqObj.m_nSubCommand);
            ReqObj.m_nResCode = RES_CODE.NOT_SUPPORT;
            return OnResponseEx(ReqObj);
        }

        public override int OnResponse(RequestObj ResObj)
        {
            log.debugf("SmClientMan.OnResponse CMD({0}/{1}) RES({2})", ResObj.m_nCommand, ResObj.m_nSubCommand, ResObj.m_nResCode);
            return 0;
        }

        public override int OnEvent(EventObj EvtObj)
        {
            return 0;
        }

        public void UpdateDdnsStatus(int nStatus, string strHostName)
        {
            log.infof("DDNS status {0} host({1})", nStatus, strHostName);
        }

        public void UpdateWanAddress(string strAddress)
        {
            log.infof("DDNS WAN address {0}", strAddress);
        }

        // ---- System Manager session ---------------------------------------------------------

        private void LoginLoop()
        {
            while (m_bRun)
            {
                try
                {
                    if (!IsLoggedIn)
                        IsLoggedIn = Login();
                    else if (m_WebService.PUT_SESSION() != HTTP_STATUS_CODE.HTTP_OK)
                        IsLoggedIn = false;   // session dropped: log in again
                }
                catch (Exception ex)
                {
                    log.exception("SmClientMan login", ex);
                    IsLoggedIn = false;
                }
                m_StopEvent.WaitOne(IsLoggedIn ? 20000 : 3000);
            }
        }

        private bool Login()
        {
            GlobalValue.MediaGatewayUuid = Guid.Parse(SystemConfig.GetValue("MediaGatewayUuid", Guid.Empty.ToString()));
            GlobalValue.MediaGatewayPassword = SystemConfig.GetValue("MediaGatewayPassword", "");

            m_WebService = new WebServiceStub(SystemConfig.GetValue("SMAddress", "127.0.0.1"), SystemConfig.GetValue("SMPort", 9999).ToString(), false);
            m_WebService.HTTP = "http://";

            uint nFail = 0, nLockTime = 0;
            string strRes = "";
            HTTP_STATUS_CODE res = m_WebService.POST_SESSION(false, GlobalValue.MediaGatewayUuid.ToString(), GlobalValue.MediaGatewayPassword,
                "127.0.0.1", (int)CHANNEL_TYPE.MEDIA_GATEWAY, "", ref nFail, ref nLockTime, ref strRes);
            if (res != HTTP_STATUS_CODE.HTTP_OK)
            {
                log.errorf("SmClientMan: login to {0}:{1} failed ({2})", m_WebService.ADDRESS, m_WebService.PORT, res);
                return false;
            }

            LoadDomain();
            LoadUsers();
            LoadChannels();
            log.infof("SmClientMan: logged in, {0} users", UserCount);
            return true;
        }

        public int UserCount { get; private set; }

        private string Get(string path)
        {
            string strRes = "";
            HTTP_STATUS_CODE res = m_WebService.GET($"{m_WebService.HTTP}{m_WebService.ADDRESS}:{m_WebService.PORT}{path}", ref strRes, false);
            return res == HTTP_STATUS_CODE.HTTP_OK ? strRes : null;
        }

        private void LoadDomain()
        {
            Domain domain = null;
            string json = Get("/V1/Domain?type=local");
            if (json != null)
            {
                // The server answers one domain object; the parser takes a list of them.
                JToken token = JToken.Parse(json);
                domain = m_JsonParser.ConvertManagementServer(token is JArray ? json : new JArray(token).ToString());
            }
            if (domain == null) return;
            GlobalValue.ManagementServerUuid = domain.Uuid;
            GlobalValue.ManagementServerVersion = domain.NetInfo?.m_strVersion ?? "";
            GlobalValue.ManagementServerReady = true;

            // The hub stores the domain and hands it on to the other managers (SystemMan
            // Req_AddObject SERVER_INFO -> 010 SUB_DOMAIN, 005 GET_SERVER_INFO).
            RequestObj req = new RequestObj(REQ_TYPE.ADD_OBJECT, SUB_REQ_TYPE.SERVER_INFO);
            req.m_nSeqID = GetNextSeqID();
            req.m_lstData.Add(domain);
            RequestEx(ref req, MAN_TYPE.MAN_TYPE_DATA_SERVICE);
        }

        private void LoadUsers()
        {
            UserGroupListStubModel groups = null;
            if (m_WebService.GET_USERGROUP_LIST(ref groups) != HTTP_STATUS_CODE.HTTP_OK || groups?.USERGROUP == null) return;

            Dictionary<Guid, ulong> groupCaps = new Dictionary<Guid, ulong>();
            Dictionary<string, UserAccountInfo.UserAccount> accounts = new Dictionary<string, UserAccountInfo.UserAccount>();
            StrongPW pw = new StrongPW();
            foreach (UserGroupStubModel group in groups.USERGROUP)
            {
                Guid groupUuid;
                if (!Guid.TryParse(group.UID, out groupUuid)) continue;
                groupCaps[groupUuid] = (ulong)group.Permission;

                UserListStubModel users = null;
                if (m_WebService.GET_USER_LIST(groupUuid, ref users) != HTTP_STATUS_CODE.HTTP_OK || users?.USER == null) continue;
                foreach (UserStubModel user in users.USER)
                {
                    // Names come in the server's StrongPW form; passwords stay in it (UserInfo decrypts them).
                    string name = pw.DecryptPW(pw.GetByte(user.Name));
                    UserAccountInfo.UserAccount account = new UserAccountInfo.UserAccount();
                    Guid.TryParse(user.UID, out account.Uuid);
                    account.Id = name;
                    account.Password = user.Password;
                    account.UserGroupUuid = groupUuid;
                    account.UserType = (USER_TYPE)user.UserType;
                    accounts[name] = account;
                }
            }
            UserInfo.UpdateUserGroupInfo(groupCaps);
            UserInfo.UpdateUserAccount(accounts);
            UserCount = accounts.Count;
        }

        private void LoadChannels()
        {
            if (GlobalValue.MediaGatewayUuid == Guid.Empty) return;
            string json = Get($"/v3/servers/{GlobalValue.MediaGatewayUuid}/components");
            if (json == null) return;

            MediaGateway gateway = new MediaGateway(GlobalValue.MediaGatewayUuid, GlobalValue.ManagementServerUuid);
            List<BaseComponent> components = m_JsonParser.ConvertComponents(json, gateway) ?? new List<BaseComponent>();
            List<BaseObject> added = new List<BaseObject>() { gateway };
            foreach (BaseComponent component in components)
            {
                added.Add(component);
                if (component is Recorder && ((Recorder)component).RecorderType == RECORDER_TYPE.BASIC_STANDALONE)
                    GlobalValue.RecordingServerUuid = component.Uuid;

                string channels = Get($"/v3/components/{component.Uuid}/channels");
                if (channels == null) continue;
                foreach (SmChannel ch in JsonConvert.DeserializeObject<List<SmChannel>>(channels) ?? new List<SmChannel>())
                {
                    CameraEx camera = m_JsonParser.ConvertCamera(ch, component.Uuid);
                    if (camera != null) added.Add(camera);
                }
            }

            // The hub stores the units in Units (SystemMan Req_AddObject OBJECT_INFO).
            RequestObj req = new RequestObj(REQ_TYPE.ADD_OBJECT, SUB_REQ_TYPE.OBJECT_INFO);
            req.m_nSeqID = GetNextSeqID();
            req.m_lstData.AddRange(added);
            RequestEx(ref req, MAN_TYPE.MAN_TYPE_DATA_SERVICE);
        }
    }
}
