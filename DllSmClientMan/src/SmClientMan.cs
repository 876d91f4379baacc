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
    /// logins) and the gateway's recorders and channels (Units), reads the gateway's licence and
    /// hands it to the hub, hands each loaded device to the hub to connect (the hub's licence gate
    /// decides), keeps the session alive, serves the hub's requests to the System Manager and owns
    /// the DDNS registration.
    /// </summary>
    public partial class SmClientMan : BaseMan
    {
        private static readonly Log log = Logs.GET(typeof(SmClientMan));

        private readonly JsonParser m_JsonParser = new JsonParser();
        private readonly JsonMaker m_JsonMaker = new JsonMaker();
        private DdnsManager m_DdnsManager;
        private WebServiceStub m_WebService;
        private Thread m_LoginThread;
        private volatile bool m_bRun;
        private readonly ManualResetEvent m_StopEvent = new ManualResetEvent(false);
        private Domain m_Domain;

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

        /// <summary>
        /// Requests of the hub (its Management / DBMan / SXPMan / NOTIFY / LICENSE names of this
        /// manager). The ones that wait for an answer are answered here: camera delete (second stage
        /// of Res_CameraDelete, m_nParam 3: the channels are deleted at the System Manager), camera
        /// disconnect (second stage of Res_CameraDisconnect), device delete (Res_DeviceDisConnect:
        /// the component is deleted at the System Manager), device registration, DDNS registration,
        /// a console's recorder list, heartbeat and the domain notice; the others are notices and get
        /// no answer (the hub answers their requester itself).
        /// </summary>
        public override int Request(ref RequestObj ReqObj)
        {
            RequestObj req = ReqObj;
            switch (req.m_nCommand)
            {
                case REQ_TYPE.DELETE_OBJECT:     // = DEVICE_DELETE
                    if (req.m_nSubCommand == SUB_REQ_TYPE.CAMERA_REGIST)
                        return Serve(req, () => DeleteChannels(req));
                    if (req.m_nSubCommand == SUB_REQ_TYPE.DEVICE_REGIST)
                        return Serve(req, () => DeleteComponent(req));
                    break;
                case REQ_TYPE.CAMERA_DISCONNECT:
                    return OnResponseEx(req);
                case REQ_TYPE.ADD_OBJECT:
                    if (req.m_nSubCommand == SUB_REQ_TYPE.DEVICE_REGISTRATION)
                        return Serve(req, () => RegisterComponent(req));
                    if (req.m_nSubCommand == SUB_REQ_TYPE.SERVER_INFO)
                        return OnResponseEx(req);   // the domain this manager handed over itself
                    break;
                case REQ_TYPE.REQ_DDN_REGISTER_UPDATE:
                    return Serve(req, () => RegisterDdns(req));
                case REQ_TYPE.GET_OBJECT:
                    if (req.m_nSubCommand == SUB_REQ_TYPE.RECORDER)
                        return GetRecorders(req);
                    break;
                case REQ_TYPE.HEART_BEAT:
                    req.m_nResCode = RES_CODE.OK;
                    return OnResponseEx(req);
                case REQ_TYPE.UPDATE_OBJECT:
                    // The gateway's own component changed: its DDNS settings are taken again.
                    if (req.m_nSubCommand == SUB_REQ_TYPE.SUB_REQ_MEDIA_GATEWAY_UPDATE && req.m_lstData.Count > 0 && req.m_lstData[0] is BaseComponent)
                        SetDdnsInfo((BaseComponent)req.m_lstData[0]);
                    break;
            }
            log.infof("SmClientMan.Request CMD({0}/{1}) SEQ({2}): notice, no answer", req.m_nCommand, req.m_nSubCommand, req.m_nSeqID);
            return 0;
        }

        /// <summary>
        /// Runs a System Manager call off the hub's thread and answers the hub with its result
        /// (ERR_NOT_CONNECTED while there is no session).
        /// </summary>
        private int Serve(RequestObj req, Func<RES_CODE> call)
        {
            ThreadPool.QueueUserWorkItem(_ =>
            {
                try
                {
                    req.m_nResCode = IsLoggedIn ? call() : RES_CODE.ERR_NOT_CONNECTED;
                }
                catch (Exception ex)
                {
                    log.exception("SmClientMan.Request " + req.m_nCommand, ex);
                    req.m_nResCode = RES_CODE.FAIL;
                }
                log.infof("SmClientMan.Request CMD({0}/{1}) SEQ({2}) -> {3}", req.m_nCommand, req.m_nSubCommand, req.m_nSeqID, req.m_nResCode);
                OnResponseEx(req);
            });
            return 0;
        }

        private static RES_CODE ToResCode(HTTP_STATUS_CODE res)
        {
            return res == HTTP_STATUS_CODE.HTTP_OK ? RES_CODE.SUCCESS : RES_CODE.FAIL;
        }

        /// <summary>The deleted camera and the channels deleted with it go at the System Manager too.</summary>
        private RES_CODE DeleteChannels(RequestObj req)
        {
            RES_CODE res = RES_CODE.SUCCESS;
            foreach (BaseObject obj in req.m_lstData)
            {
                if (!(obj is Unit)) continue;
                HTTP_STATUS_CODE http = m_WebService.DELETE_CHANNEL(obj.Uuid);
                log.infof("SmClientMan: channel {0} deleted at the System Manager ({1})", obj.Uuid, http);
                if (http != HTTP_STATUS_CODE.HTTP_OK) res = ToResCode(http);
            }
            return res;
        }

        private RES_CODE DeleteComponent(RequestObj req)
        {
            if (req.m_lstData.Count == 0) return RES_CODE.INVALID_PARAM;
            HTTP_STATUS_CODE http = m_WebService.DELETE_COMPONENT(req.m_lstData[0].Uuid);
            log.infof("SmClientMan: component {0} deleted at the System Manager ({1})", req.m_lstData[0].Uuid, http);
            return ToResCode(http);
        }

        /// <summary>
        /// A device registers at the System Manager under this gateway: the server gives it its id,
        /// which the answer carries.
        /// </summary>
        private RES_CODE RegisterComponent(RequestObj req)
        {
            BaseComponent component = req.m_lstData.Count > 0 ? req.m_lstData[0] as BaseComponent : null;
            if (component == null) return RES_CODE.INVALID_PARAM;
            string strOID;
            component.m_lstTempParam.TryGetValue(TEMP_PARAM_KEY.OID, out strOID);

            ComponentStubModel query = JsonConvert.DeserializeObject<ComponentStubModel>(m_JsonMaker.ConvertComponentRegisterQuery(component.ChannelType, strOID));
            query.parentGuid = GlobalValue.MediaGatewayUuid.ToString();
            query.name = component.Name;
            RegisterResStubModel registered = null;
            HTTP_STATUS_CODE http = m_WebService.POST_COMPONENT(query, ref registered);
            Guid uuid = http == HTTP_STATUS_CODE.HTTP_OK ? m_JsonParser.ConvertComponentRegisterResult(JsonConvert.SerializeObject(registered)) : Guid.Empty;
            log.infof("SmClientMan: component {0} registered at the System Manager as {1} ({2})", component.Name, uuid, http);
            if (uuid == Guid.Empty) return http == HTTP_STATUS_CODE.HTTP_OK ? RES_CODE.FAIL : ToResCode(http);
            component.Uuid = uuid;
            component.ParentUuid = GlobalValue.MediaGatewayUuid;
            return RES_CODE.SUCCESS;
        }

        /// <summary>
        /// A console's (or SunapiServerWeb's MediaService's) recorder list after its login: the
        /// gateway with its recorders and their channels as loaded from the System Manager, or one
        /// recorder with its channels when the request names it.
        /// </summary>
        private int GetRecorders(RequestObj req)
        {
            Guid root = req.m_lstData.Count > 0 && req.m_lstData[0] is Recorder ? req.m_lstData[0].Uuid : GlobalValue.MediaGatewayUuid;
            List<Unit> units = Units.inst().GetChannelWithSubChannels(root);
            req.m_lstData.Clear();
            if (units != null) req.m_lstData.AddRange(units);
            req.m_nResCode = req.m_lstData.Count > 0 ? RES_CODE.SUCCESS : RES_CODE.E_NO_OBJECT;
            return OnResponseEx(req);
        }

        public override int OnResponse(RequestObj ResObj)
        {
            if (ResObj.m_nResCode == RES_CODE.SUCCESS)
                log.debugf("SmClientMan.OnResponse CMD({0}/{1}) RES({2})", ResObj.m_nCommand, ResObj.m_nSubCommand, ResObj.m_nResCode);
            else
                log.infof("SmClientMan.OnResponse CMD({0}/{1}) SEQ({2}) UUID({3}) RES({4})", ResObj.m_nCommand, ResObj.m_nSubCommand, ResObj.m_nSeqID,
                    ResObj.m_lstData.Count > 0 ? ResObj.m_lstData[0].Uuid : Guid.Empty, ResObj.m_nResCode);
            return 0;
        }

        public override int OnEvent(EventObj EvtObj)
        {
            return SendEventMessage(EvtObj);
        }

        /// <summary>DdnsManager's registration result: reported to the System Manager on the gateway's component.</summary>
        public void UpdateDdnsStatus(int nStatus, string strHostName)
        {
            log.infof("DDNS status {0} host({1})", nStatus, strHostName);
            PutDdns(new DDNSStubModel { DdnsId = strHostName, Activate = 1, Status = nStatus });
        }

        /// <summary>The WAN address the DDNS server sees for this gateway: reported to the System Manager.</summary>
        public void UpdateWanAddress(string strAddress)
        {
            log.infof("DDNS WAN address {0}", strAddress);
            DDNSInfo info = m_DdnsManager.GetDdnsInfo();
            PutDdns(new DDNSStubModel { Address = strAddress, Port = info.m_nHTTPPort, DdnsId = info.m_strHostName, Activate = 1, Status = 200 });
        }

        private void PutDdns(DDNSStubModel ddns)
        {
            if (m_WebService == null) return;
            DDNSStubModel response = null;
            HTTP_STATUS_CODE res = m_WebService.PUT_COMPONENT_DDNS(GlobalValue.MediaGatewayUuid, "status", ddns, ref response);
            if (res != HTTP_STATUS_CODE.HTTP_OK) log.errorf("SmClientMan: DDNS report to the System Manager failed ({0})", res);
        }

        /// <summary>
        /// The DDNS registration of the gateway's own component (NetInfo.m_bUseDdns, m_strDdnsID):
        /// DdnsManager registers it at the DDNS server (DDNS_URL setting) now and then every 3 min.
        /// </summary>
        private void SetDdnsInfo(BaseComponent gateway)
        {
            if (gateway?.NetInfo == null) return;
            DDNSInfo info = new DDNSInfo();
            info.m_nUseDDNS = gateway.NetInfo.m_bUseDdns ? 1 : 0;
            info.m_strHostName = gateway.NetInfo.m_strDdnsID ?? "";
            info.m_strPassword = gateway.NetInfo.m_strDdnsPassword ?? "";
            info.m_strMACAddress = SystemConfig.GetValue("MacAddress", gateway.NetInfo.m_strMacAddress ?? "");
            info.m_nControlPort = SystemConfig.GetValue(CONFIG_KEY.MG_CTRL_PORT, (int)CONFIG_DEFAULT_VALUE.MG_CTRL_PORT);
            info.m_nHTTPPort = SystemConfig.GetValue(CONFIG_KEY.MG_CGI_PORT, (int)CONFIG_DEFAULT_VALUE.MG_CGI_PORT);
            log.infof("SmClientMan: DDNS use({0}) id({1})", info.m_nUseDDNS, info.m_strHostName);
            m_DdnsManager.SetDdnsInfo(info);
            m_DdnsManager.SetConnectedDalbeRex(false);
            if (info.m_nUseDDNS != 0) m_DdnsManager.ServiceStart();
        }

        /// <summary>
        /// The hub's DDNS registration request (a changed DDNS id or use flag): registered at once;
        /// the answer carries the result (the hub reports it as DDNS_TEST).
        /// </summary>
        private RES_CODE RegisterDdns(RequestObj req)
        {
            DdnsRegister register = req.m_lstData.Count > 0 ? req.m_lstData[0] as DdnsRegister : null;
            if (register == null) return RES_CODE.INVALID_PARAM;
            DDNSInfo info = m_DdnsManager.GetDdnsInfo().Copy();
            info.m_nUseDDNS = (int)register.m_nActivate;
            info.m_strHostName = register.m_strDdnsID ?? "";
            m_DdnsManager.SetDdnsInfo(info);
            m_DdnsManager.SetConnectedDalbeRex(false);
            if (info.m_nUseDDNS == 0) return RES_CODE.SUCCESS;
            int nRet = m_DdnsManager.RegisterURL();
            register.m_nStatus = nRet == 0 ? 200u : 400u;
            register.m_strAddress = SystemConfig.GetValue("DDNS_URL", DEF_VALUE.DDNS_URL);
            register.m_nPort = (ushort)info.m_nHTTPPort;
            register.Uuid = GlobalValue.MediaGatewayUuid;
            return nRet == 0 ? RES_CODE.SUCCESS : RES_CODE.FAIL;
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

            log.infof("SmClientMan: logged in to {0}:{1}", m_WebService.ADDRESS, m_WebService.PORT);
            LoadDomain();
            LoadUsers();
            List<BaseComponent> devices = LoadChannels();
            LoadLicense();
            ConnectDevices(devices);
            StartMessageQueue();
            log.infof("SmClientMan: logged in, {0} users, {1} devices", UserCount, devices.Count);
            return true;
        }

        /// <summary>
        /// The gateway's licence as the System Manager lists it, handed to the hub
        /// (LICENSE_V2_UPDATE). A gateway the list names no licence for gets an empty (invalid)
        /// licence: the hub's gate then refuses connects, media and searches.
        /// </summary>
        private void LoadLicense()
        {
            List<LicenseStubModel> licenses = null;
            HTTP_STATUS_CODE res = m_WebService.GET_LICENSE_LIST(ref licenses);
            LicenseV2 license = new LicenseV2();
            LicenseStubModel mine = licenses?.Find(l => !l.deleted && l.activate &&
                string.Equals(l.serverGuid, GlobalValue.MediaGatewayUuid.ToString(), StringComparison.OrdinalIgnoreCase));
            Guid uuid;
            if (mine != null && Guid.TryParse(mine.guid, out uuid))
            {
                license.uuid = uuid;
                license.featureId = mine.featureId;
                int nChannel;
                if (int.TryParse(mine.licenseChannel, out nChannel)) license.licenseChannel = nChannel;
            }
            log.infof("SmClientMan: licence list ({0}, {1} entries): {2}", res, licenses?.Count ?? 0,
                license.isValidLicense() ? "licence " + license.uuid + " feature " + license.featureId : "no licence for this gateway");

            RequestObj req = new RequestObj(REQ_TYPE.LICENSE_V2_UPDATE);
            req.m_nSeqID = GetNextSeqID();
            req.m_lstData.Add(license);
            RequestEx(ref req, MAN_TYPE.MAN_TYPE_DATA_SERVICE);
        }

        /// <summary>
        /// Each loaded device is handed to the hub to connect (DEVICE_CONNECT: Req_DeviceConnect
        /// takes the stored unit); without a valid licence the hub's gate refuses it.
        /// </summary>
        private void ConnectDevices(List<BaseComponent> devices)
        {
            foreach (BaseComponent device in devices)
            {
                RequestObj req = new RequestObj(REQ_TYPE.DEVICE_CONNECT, SUB_REQ_TYPE.DEVICE_CONNECT);
                req.m_nSeqID = GetNextSeqID();
                req.m_lstData.Add(device);
                log.infof("SmClientMan: device {0} ({1}) handed to the hub to connect, SEQ({2})", device.Uuid, device.Name, req.m_nSeqID);
                RequestEx(ref req, MAN_TYPE.MAN_TYPE_DATA_SERVICE);
            }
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
            m_Domain = domain;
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

        /// <summary>
        /// The gateway's own component (its DDNS settings), its recorders and their channels,
        /// handed to the hub (OBJECT_INFO). A recorder of the recording-server kind is the gateway's
        /// recording server (GlobalValue.RecordingServerUuid: its cameras are deleted and licensed
        /// as its own). Returns the recorders.
        /// </summary>
        private List<BaseComponent> LoadChannels()
        {
            List<BaseComponent> components = new List<BaseComponent>();
            if (GlobalValue.MediaGatewayUuid == Guid.Empty) return components;
            string json = Get($"/v3/servers/{GlobalValue.MediaGatewayUuid}/components");
            if (json == null) return components;

            Unit domain = m_Domain ?? (Unit)new Domain(GlobalValue.ManagementServerUuid, Guid.Empty);
            string server = Get($"/v3/servers/{GlobalValue.MediaGatewayUuid}");
            BaseComponent gateway = server != null ? m_JsonParser.ConvertComponent(server, domain) : null;
            if (!(gateway is MediaGateway))
                gateway = new MediaGateway(GlobalValue.MediaGatewayUuid, GlobalValue.ManagementServerUuid);
            components = m_JsonParser.ConvertComponents(json, gateway) ?? components;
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

            SetDdnsInfo(gateway);
            return components;
        }
    }
}
