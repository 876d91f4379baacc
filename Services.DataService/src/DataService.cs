/*
 * Connects this component to a management server and turns what that server reports into EventObj
 * messages for the system-side input sink. Initialize resolves the server address, builds the
 * web-service and message-queue managers and arms a heartbeat timer. LoginRequest then runs a
 * fixed handshake and sets the status to START, the only state in which a heartbeat round does any
 * work. Database-change notices enter through NotifySMDBUpdate and fan out by operation and object
 * type to handlers that mostly reload the object over the web service, convert it and pass it to
 * OnEvent. Heartbeat failures lead to session recovery or a redirect to another gateway, and a
 * redirect that finds no gateway pauses the service and restarts the login timer. GetAllObject
 * builds the full snapshot, site tables included, that a GET_OBJECT ALL_NODE request returns.
 */
using RENSATO.SSM.Libraries;
using Library.Logger;
using Microsoft.Win32;
using Newtonsoft.Json;
using Services.DataService.WebService;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net;
using System.Security.Cryptography.X509Certificates;
using System.Text;
using System.Threading;
using static Services.DataService.WebService.WebServiceManager;

namespace Services.DataService
{
    /// <summary>
    /// Registers as an EXTERNAL manager. Nearly every outgoing event passes through the one system
    /// sink that AcceptInput stores, so events raised before that call are not delivered.
    /// </summary>
    public class DataService : DataStructure.IManager.BaseMan
    {
        private static readonly Logger logger = LogConfig.GET(typeof(DataService));
        /// <summary>
        /// Set by AcceptInput when a SYSTEM manager connects and read by OnEvent. While it is null,
        /// every event sent through OnEvent is refused with INVALID_SERVICE_OBJECT.
        /// </summary>
        private DataStructure.IManager.IManInputSink ISystemServiceSink = null;
        /// <summary>
        /// m_nParam of the System Manager's object events sent to the system service: 2, which its
        /// Evt_AddObject merges against the stored channels and its Evt_UpdateObject applies as a
        /// System Manager change (not RSP_CONTEXT_TYPE.NOTIFY 0 / ALARM 1, the media side's reports).
        /// </summary>
        private const int ServiceSinkConnected = 2;

        private string SSLCertificationName = string.Empty;
        private string SSLExpireDate = string.Empty;

        /// <summary>
        /// Exposes the DataCenter passed to Initialize. Several handlers below change its site
        /// tables and unit status in place before they raise the matching event, so local state
        /// changes even when no sink takes the event.
        /// </summary>
        public DataStructure.Channels.DataCenter DataCenter
        {
            get
            {
                return dataCenter;
            }
        }

        private DataStructure.Channels.DataCenter dataCenter = null;
        /// <summary>
        /// Cleared by Release. HeartBeatCheck tests it for null under domainLock at the start of
        /// each round.
        /// </summary>
        private WebServiceManager webServiceManager = null;
        /// <summary>
        /// Built with a reference back to this service. Release releases it and sets it to null
        /// after both timers have stopped.
        /// </summary>
        private MessageQueueManager messageQueueManager = null;

        /// <summary>
        /// Defaults only: LoadServerAddress replaces all four during Initialize. serverSSLPort is
        /// overwritten again by LoginRequest step 1, and that is the port the heartbeat uses.
        /// </summary>
        private string serverIP = "127.0.0.1";
        private UInt16 serverPort = 9999;
        private UInt16 serverSSLPort = 9991;
        private UInt16 mqPort = 61616;

        /// <summary>
        /// Serializes NotifyMOMReconnect's selector re-registration.
        /// </summary>
        private object messageQueueReconnectLock = new object();
        /// <summary>
        /// Held around the de-clustering Redirect in NotifyEventLog. The heartbeat's Redirect runs
        /// under domainLock instead.
        /// </summary>
        private object ServerInfoLock = new object();

        /// <summary>
        /// domainGuid and serverGuid are filled by LoginRequest steps 5 and 2. NotifyMOMReconnect
        /// reuses them to add the queue selector again, and the heartbeat and re-login send
        /// serverGuid.
        /// </summary>
        public string domainGuid = string.Empty;
        public string serverGuid = string.Empty;            // current server guid
        public string encryptedObjectId = string.Empty;     // SHA-256 hashed objectID
        /// <summary>
        /// Passed by ref into InitializeMessageQueue, so each setup of the queue replaces it, and
        /// ComponentLogIn sends whichever value is current.
        /// </summary>
        public string messageSessionID = string.Empty;      // Message Queue Session gUID

        /// <summary>
        /// Recorded by GetAllObject for the external component server that belongs to the local
        /// system.
        /// </summary>
        private Guid externalComponentGuid;

        /// <summary>
        /// One-shot timer with no period: each callback re-arms it at its own end, so rounds never
        /// overlap and start about 5 s after the previous round finishes.
        /// </summary>
        private System.Threading.Timer heartBeatTimer = null;
        /// <summary>
        /// Set at the end of every HeartBeatCheck run. StopHeartbeatTimer waits on it so the timer
        /// is not disposed in the middle of a round.
        /// </summary>
        private WaitHandle heartbeatExitWaitHandle;
        /// <summary>
        /// Counts consecutive COMMUNICATION_NOT_OPEN results against maxHeartbeatFailCount, which
        /// SetHeartBeatRule keeps between 5 and 24.
        /// </summary>
        private int heartBeatFailCount = 0;
        private int maxHeartbeatFailCount = 0;
        /// <summary>
        /// Counts consecutive timeout-class results. Once it is above maxHeartbeatTimeoutCount,
        /// every further one starts a Redirect until a clean round resets it.
        /// </summary>
        private int heartBeatTimeoutCount = 0;
        private int maxHeartbeatTimeoutCount = 0;
        /// <summary>
        /// When true, an HTTP_NOT_FOUND heartbeat reply first rebuilds the message-queue session
        /// and logs in again. It is set only when RECOVER_SESSION_TIME is positive.
        /// </summary>
        private bool recoverSession = false;

        /// <summary>
        /// Set first in Release, so a timer callback whose re-arm throws during shutdown does not
        /// create a new timer.
        /// </summary>
        private bool serviceStopped = false;

        /// <summary>
        /// Same one-shot pattern as the heartbeat timer, with a 5 s delay. It is created only after
        /// a failed login request or a Redirect that found no gateway.
        /// </summary>
        private System.Threading.Timer loginTimer = null;
        private WaitHandle loginExitWaitHandle;

        /// <summary>
        /// True when system config P2P_ENABLE is "Y". Federation site lists are then not fetched,
        /// and the flag is passed to SelectServerList.
        /// </summary>
        bool isLocalServerOnly = false;
        /// <summary>
        /// Delegates to Initialize, which also starts the heartbeat timer, so a new instance
        /// already has its first heartbeat due 10 s later.
        /// </summary>
        public DataService(DataStructure.Channels.DataCenter dataCenter)
        {
            Initialize(dataCenter);
        }

        /// <summary>
        /// Order matters: both managers exist before the heartbeat timer is created because the
        /// callback reads webServiceManager, and LoadServerAddress and SetHeartBeatRule run first
        /// so the first round, 10 s later, sees the final address and limits. Until login sets
        /// START, each round only re-arms the timer.
        /// </summary>
        public void Initialize(DataStructure.Channels.DataCenter dataCenter)
        {
            m_nManType = DataStructure.MAN_TYPE.EXTERNAL;
            this.dataCenter = dataCenter;

            // Read once here. Changing P2P_ENABLE later has no effect until Initialize runs again.
            isLocalServerOnly = DataStructure.SystemConfig.GetValue("P2P_ENABLE", "N") == "Y" ? true : false;

            webServiceManager = new WebServiceManager();
            messageQueueManager = new MessageQueueManager(this);

            SSLCertificationName = string.Empty;
            SSLExpireDate = string.Empty;

            LoadServerAddress();
            SetHeartBeatRule();
            StartHeartbeatTimer();
            ServicePointManager.ServerCertificateValidationCallback = new System.Net.Security.RemoteCertificateValidationCallback(AcceptAllCertifications);
        }

        //=========================================================================================
        // Service Functions

        public void Release()
        {
            // Flagged before the timers stop, so a callback that fails to re-arm sees the flag and
            // does not start a replacement timer.
            serviceStopped = true;

            this.ClearInputSink();

            // Each stop blocks until a callback signals its handle, so Release can wait until the
            // running or next timer callback finishes.
            StopHeartbeatTimer();
            StopLoginTimer();

            if (messageQueueManager != null)
            {
                // The queue manager is released only after both timers are stopped, because the
                // login and heartbeat paths both call into it.
                messageQueueManager.Release();
                messageQueueManager = null;
            }

            if (webServiceManager != null)
            {
                webServiceManager = null;
            }
        }

        /// <summary>
        /// Held for a whole heartbeat round, including any Redirect that the round starts.
        /// </summary>
        private object domainLock = new object();

        /// <summary>
        /// Reads SMPort from the registry key chosen by PROCESSOR_ARCHITECTURE, lower-cased: x64
        /// and amd64 take one path, anything else, an unset variable included, takes the
        /// Wow6432Node path. A missing key or value, or one not stored as a DWORD, throws on the
        /// (int) cast and ends in the catch, which returns 9999.
        /// </summary>
        public static int GetSmPort()
        {
            int port = 0;
            string processor_architecture = Environment.GetEnvironmentVariable("PROCESSOR_ARCHITECTURE");
            processor_architecture = !string.IsNullOrEmpty(processor_architecture) ? processor_architecture.ToLower() : processor_architecture;

            try
            {
                string cctv_reg_path = "";
                if (processor_architecture == "x64" || processor_architecture == "amd64")
                {
                    cctv_reg_path = Microsoft.Win32.Registry.LocalMachine.ToString() + "\\SOFTWARE\\Fensafen\\Velnelor\\TSM-2100\\Mgmt";
                }
                else
                {
                    cctv_reg_path = Microsoft.Win32.Registry.LocalMachine.ToString() + "\\SOFTWARE\\Wow6432Node\\Fensafen\\Velnelor\\TSM-2100\\Mgmt";
                }
                logger.Infof(">>>>>>>>>>>>>>>>>>>>>> regedit ({0})", cctv_reg_path);
                port = (int)Microsoft.Win32.Registry.GetValue(cctv_reg_path, "SMPort", "9999");
            }
            catch (Exception e)
            {
                logger.Exception("~~~~~~~~~~~~~~~~~~~~~~~~~ SM Port Loading Fail -----------", e);
                port = 9999;
            }
            return port;
        }

        /// <summary>
        /// Same lookup as GetSmPort for the SMSSLPort value. Every failure path, a missing value
        /// included, returns 9991.
        /// </summary>
        public static int GetSmSslPort()
        {
            int port = 0;
            string processor_architecture = Environment.GetEnvironmentVariable("PROCESSOR_ARCHITECTURE");
            processor_architecture = !string.IsNullOrEmpty(processor_architecture) ? processor_architecture.ToLower() : processor_architecture;

            try
            {
                string cctv_reg_path = "";
                if (processor_architecture == "x64" || processor_architecture == "amd64")
                {
                    cctv_reg_path = Microsoft.Win32.Registry.LocalMachine.ToString() + "\\SOFTWARE\\Fensafen\\Velnelor\\TSM-2100\\Mgmt";
                }
                else
                {
                    cctv_reg_path = Microsoft.Win32.Registry.LocalMachine.ToString() + "\\SOFTWARE\\Wow6432Node\\Fensafen\\Velnelor\\TSM-2100\\Mgmt";
                }
                logger.Infof(">>>>>>>>>>>>>>>>>>>>>> regedit ({0})", cctv_reg_path);
                port = (int)Microsoft.Win32.Registry.GetValue(cctv_reg_path, "SMSSLPort", "9999");
            }
            catch (Exception e)
            {
                logger.Exception("~~~~~~~~~~~~~~~~~~~~~~~~~ SM SSLPort Loading Fail -----------", e);
                port = 9991;
            }
            return port;
        }

        /// <summary>
        /// SMAddress and MQPort come from system config and the two SM ports from the registry. The
        /// address and plain port are written back, so system config holds what was actually used.
        /// Redirect later overwrites the same two keys with the gateway it switches to.
        /// </summary>
        private void LoadServerAddress()
        {
            serverIP = DataStructure.SystemConfig.GetValue("SMAddress", "127.0.0.1");
            serverPort = (UInt16)GetSmPort();
            serverSSLPort = (UInt16)GetSmSslPort();
            mqPort = (UInt16)DataStructure.SystemConfig.GetValue("MQPort", 61616);
            DataStructure.SystemConfig.SetValue("SMAddress", serverIP);
            DataStructure.SystemConfig.SetValue("SMPort", serverPort);
        }

        /// <summary>
        /// Resets both counters and recomputes the limits from INI_VALUE. With RECOVER_SESSION_TIME
        /// set, the fail limit is that value divided by 5000: 60000 gives 12, 10000 gives 2 and is
        /// raised to 5, 200000 gives 40 and is cut to 24. A positive TIMEOUT_IGNORE_COUNT replaces
        /// the timeout limit of 3 and is not clamped.
        /// </summary>
        public void SetHeartBeatRule()
        {
            heartBeatFailCount = 0;
            heartBeatTimeoutCount = 0;
            maxHeartbeatFailCount = 5;
            maxHeartbeatTimeoutCount = 3;
            recoverSession = false;

            if (DataStructure.INI_VALUE.RECOVER_SESSION_TIME > 0)
            {
                recoverSession = true;
                maxHeartbeatFailCount = DataStructure.INI_VALUE.RECOVER_SESSION_TIME / 5000;
            }

            if (DataStructure.INI_VALUE.TIMEOUT_IGNORE_COUNT > 0)
            {
                maxHeartbeatTimeoutCount = DataStructure.INI_VALUE.TIMEOUT_IGNORE_COUNT;
            }

            // The clamp also covers the default, so the effective fail limit is always between 5
            // and 24.
            if (maxHeartbeatFailCount < 5) maxHeartbeatFailCount = 5;
            if (maxHeartbeatFailCount > 24) maxHeartbeatFailCount = 24;
        }

        /// <summary>
        /// Creates a fresh handle and a one-shot timer due in 10 s. The handle is passed as the
        /// timer state so the callback can signal it, and HeartBeatCheck re-arms the timer for 5 s
        /// after each run.
        /// </summary>
        void StartHeartbeatTimer()
        {
            heartbeatExitWaitHandle = new AutoResetEvent(false);
            TimerCallback timerDelegate = new TimerCallback(HeartBeatCheck);
            heartBeatTimer = new System.Threading.Timer(timerDelegate, heartbeatExitWaitHandle, 10000, 0);
        }
        /// <summary>
        /// Waits for the handle that each callback sets at its end, so the timer is not torn down
        /// mid-round. Dispose(WaitHandle) then signals the same handle once queued callbacks are
        /// done, and only after that is the handle closed.
        /// </summary>
        void StopHeartbeatTimer()
        {
            if (heartBeatTimer != null)
            {
                heartbeatExitWaitHandle.WaitOne();
                heartBeatTimer.Dispose(heartbeatExitWaitHandle);
                heartbeatExitWaitHandle.Close();
                heartBeatTimer = null;
            }
        }

        /// <summary>
        /// First attempt 5 s after the call. LoginTimerFunction re-arms for another 5 s after each
        /// failure and stops re-arming once a login succeeds.
        /// </summary>
        void StartLoginTimer()
        {
            logger.Info("StartLoginTimer() - Login timer is started.");
            loginExitWaitHandle = new AutoResetEvent(false);
            TimerCallback timerDelegate = new TimerCallback(LoginTimerFunction);
            loginTimer = new System.Threading.Timer(timerDelegate, loginExitWaitHandle, 5000, 0);
        }

        /// <summary>
        /// Same wait-then-dispose order as StopHeartbeatTimer. It depends on LoginTimerFunction
        /// setting the handle on both success and failure.
        /// </summary>
        void StopLoginTimer()
        {
            if (loginTimer != null)
            {
                loginExitWaitHandle.WaitOne();
                loginTimer.Dispose(loginExitWaitHandle);
                loginExitWaitHandle.Close();
                loginTimer = null;
            }
        }

        /// <summary>
        /// Registers the queue selector again for the server and domain ids recorded at login.
        /// Errors, including a null queue manager after Release, are only logged.
        /// </summary>
        public void NotifyMOMReconnect()
        {
            try
            {
                lock (messageQueueReconnectLock)
                {
                    messageQueueManager.AddSelector(serverGuid, domainGuid);
                }
            }
            catch (Exception e)
            {
                logger.Error("[EXCEPTION] NotifyMOMReconnect : " + e.Message);
            }
        }

        /// <summary>
        /// Only the first call after the status leaves MOM_DISCONNECTED raises
        /// SERVER_CONNECTION_ERROR. The status is then not START, so heartbeat rounds do nothing
        /// and NotifyEventLog drops records until something sets the status again.
        /// </summary>
        public void NotifyMOMDisconnect()
        {
            if (Status == DataStructure.SERVICE_STATUS.MOM_DISCONNECTED)
                return;
            logger.Info("####[NotifyMOMDisconnect] ERR_CODE : MQ CONNECTION_BROKEN");
            Status = DataStructure.SERVICE_STATUS.MOM_DISCONNECTED;
            DataStructure.EventObj EvtObj = new DataStructure.EventObj();
            EvtObj.m_nCommand = DataStructure.EVENT_TYPE.SERVER_CONNECTION_ERROR;

            OnEvent(EvtObj);
        }

        /// <summary>
        /// Maps two status strings to events. Null and any other string are ignored, and SUCCESS is
        /// returned either way.
        /// </summary>
        public int NotifyServerStatus(string serverStatus)
        {
            if (serverStatus != null)
            {
                if (serverStatus == "UNSTABLE")
                {
                    DataStructure.EventObj EvtObj = new DataStructure.EventObj(DataStructure.EVENT_TYPE.SERVER_UNSTABLE);
                    OnEvent(EvtObj);
                }
                else if (serverStatus == "MsgExcessiveEvent")
                {
                    DataStructure.EventObj EvtObj = new DataStructure.EventObj(DataStructure.EVENT_TYPE.MSG_EXCESSIVE_EVENT);
                    OnEvent(EvtObj);
                }
            }

            return (int)DataStructure.RES_CODE.SUCCESS;
        }

        /// <summary>
        /// Takes a JSON object keyed by user-group guid and forwards the whole map as
        /// NOTICE_EXPIRE_INFO. Then, for each group, it sends a removal for camera assignments the
        /// server no longer lists. The map values go out only in the first event; the removal loop
        /// uses just the keys.
        /// </summary>
        public int NotifyChannelExpiration(string strMsg)
        {
            CameraExpirationEventStubModel stubModel = new CameraExpirationEventStubModel();
            // A malformed payload is logged, and processing continues with whatever the stub model
            // holds.
            try
            {
                stubModel.expirationMap = JsonConvert.DeserializeObject<Dictionary<string, string>>(strMsg);
            }
            catch (JsonException ex)
            {
                logger.Errorf("NotifyChannelExpiration() Message - {0}\n{1} ", ex.Message, strMsg);
            }


            // stubModel is never null at this point, so only the map's count decides whether
            // anything is sent.
            if (stubModel != null && stubModel.expirationMap.Count > 0)
            {
                DataStructure.Control.CameraExpirationEventInfo expirationMap = new DataStructure.Control.CameraExpirationEventInfo();
                // ToDictionary copies the entries, so the event does not share the deserialised
                // dictionary.
                expirationMap.cameraExpirationInfoDictionary = stubModel.expirationMap.ToDictionary(x => x.Key, x => x.Value);

                DataStructure.EventObj EvtObjSSM = new DataStructure.EventObj(DataStructure.EVENT_TYPE.NOTICE_EXPIRE_INFO);
                EvtObjSSM.m_lstData.Add(expirationMap);
                OnEvent(EvtObjSSM);

                foreach (var kv in expirationMap.cameraExpirationInfoDictionary)
                { 
                    // Keys must be guid strings; Guid.Parse throws otherwise.
                    Guid userGroupGuid = Guid.Parse(kv.Key);
                    List<AssignStubModel> siteAssginInfoList = new List<AssignStubModel>();
                    int ret = webServiceManager.SelectUserGroupAssignInfo(userGroupGuid, ref siteAssginInfoList);

                    // If the server cannot be reached, the remaining groups are skipped and the
                    // method still reports SUCCESS.
                    if (ret == (int)DataStructure.RES_CODE.COMMUNICATION_NOT_OPEN)
                        return (int)DataStructure.RES_CODE.SUCCESS;

                    // Tagged with m_nParam 2 like the other System Manager object changes sent to
                    // the system side.
                    DataStructure.EventObj EvtObj = new DataStructure.EventObj(DataStructure.EVENT_TYPE.UPDATE_OBJECT, DataStructure.SUB_EVENT_TYPE.USERGROUP_ASSIGN_TABLE);
                    EvtObj.m_nParam = ServiceSinkConnected;

                    DataStructure.Control.SiteTableInfo siteTableInfo = new DataStructure.Control.SiteTableInfo();
                    siteTableInfo.Uuid = userGroupGuid;
                    siteTableInfo.Operation = DataStructure.Control.SiteTableInfo.OPERATION.REMOVE_CHANNEL;

                    var siteTable = DataCenter.GetSiteTable(userGroupGuid);
                    // An empty server list removes every camera node in the group's local table;
                    // otherwise only cameras missing from the list are removed. Example: local
                    // cameras A, B and C with a server list of A gives REMOVE_CHANNEL for B and C,
                    // and an empty list removes all three.
                    if (siteAssginInfoList.Count == 0)
                    {
                        foreach (DataStructure.Channels.SiteTable.ChannelNode channelNode in siteTable.List)
                        {
                            if (channelNode.m_nChannelType == DataStructure.CHANNEL_TYPE.CAMERA)
                            {
                                DataStructure.Control.SiteTableInfo.ChannelAssignInfo assignInfo = new DataStructure.Control.SiteTableInfo.ChannelAssignInfo();
                                assignInfo.ChannelNodeGuid = channelNode.m_Uuid;
                                assignInfo.SiteGuid = channelNode.m_LParentUuid;
                                assignInfo.ChannelType = (DataStructure.CHANNEL_TYPE)channelNode.m_nChannelType;
                                siteTableInfo.ChannelNodeList.Add(assignInfo);
                            }
                        }
                    }
                    else
                    {
                        foreach (var channelNode in siteTable.List)
                        {
                            if (channelNode.m_nChannelType == DataStructure.CHANNEL_TYPE.CAMERA)
                            {
                                // Matched by string, so the server's channelGuid must be in
                                // Guid.ToString() form (lower-case, hyphenated) to count as
                                // present.
                                if (siteAssginInfoList.Find(item => item.channelGuid == channelNode.m_Uuid.ToString()) == null)
                                {
                                    DataStructure.Control.SiteTableInfo.ChannelAssignInfo assignInfo = new DataStructure.Control.SiteTableInfo.ChannelAssignInfo();
                                    assignInfo.ChannelNodeGuid = channelNode.m_Uuid;
                                    assignInfo.SiteGuid = channelNode.m_LParentUuid;
                                    assignInfo.ChannelType = (DataStructure.CHANNEL_TYPE)channelNode.m_nChannelType;
                                    siteTableInfo.ChannelNodeList.Add(assignInfo);
                                }
                            }
                        }
                    }
                    EvtObj.m_lstData.Add(siteTableInfo);

                    // One USERGROUP_ASSIGN_TABLE event per group is sent, even when no camera is
                    // removed.
                    OnEvent(EvtObj);
                }
            }

            return (int)DataStructure.RES_CODE.SUCCESS;
        }

        //=========================================================================================
        // Authentication

        public void LoginTimerFunction(object state)
        {
            // Runs on a thread-pool thread. The state is the AutoResetEvent that StopLoginTimer
            // waits on.
            AutoResetEvent autoEvent = (AutoResetEvent)state;

            logger.Info("Trying login.");

            // Runs the full handshake on every attempt.
            DataStructure.RES_CODE nRet = LoginRequest();
            if (nRet != DataStructure.RES_CODE.SUCCESS)
            {
                try
                {
                    // Re-arms for one more attempt in 5 s, then signals. If Change throws, for
                    // example on a disposed timer, a new timer is started unless Release has set
                    // serviceStopped.
                    if (loginTimer != null) loginTimer.Change(5000, 0);
                    autoEvent.Set();
                }
                catch (Exception e)
                {
                    logger.Error("[EXCEPTION] LoginTimerFunction : " + e.Message);
                    if (!serviceStopped)
                    {
                        StartLoginTimer();
                    }
                }
            }
            else
            {
                // Signalled here too, or StopLoginTimer (Release) waits for it forever.
                autoEvent.Set();
                // LOGIN_COMPLETE goes through OnEvent, so it is lost if no system sink is attached
                // yet.
                DataStructure.EventObj EvtObj = new DataStructure.EventObj(DataStructure.EVENT_TYPE.LOGIN_COMPLETE);
                OnEvent(EvtObj);
            }
        }



        //=========================================================================================
        // Heartbeat

        public void HeartBeatCheck(object state)
        {
            // The timer state is the handle StopHeartbeatTimer waits on. The finally block sets it
            // on every path, the early returns included.
            AutoResetEvent autoEvent = (AutoResetEvent)state;
            try
            {
                lock (domainLock)
                {
                    // After Release clears the manager, or while the status is not START, the
                    // round ends here and the finally block only re-arms the timer.
                    if (webServiceManager == null)
                    {
                        return;
                    }

                    if (m_nStatus != DataStructure.SERVICE_STATUS.START)
                        return;

                    int nRet = 0;

                    // HeartBeat tries session recovery itself and reduces its result to one of
                    // four codes: NO_ERROR, HTTP_NOT_FOUND, COMM_INVALID_HANDLE or
                    // COMMUNICATION_NOT_OPEN.
                    nRet = HeartBeat(serverIP, serverSSLPort);
                    bool isMediagatewayChanged = false;
                    if (nRet == (int)DataStructure.RES_CODE.COMMUNICATION_NOT_OPEN)
                    {
                        // Example with the default limit of 5: failures 1 to 5 only log, and the
                        // 6th makes the count exceed the limit, so it starts again from zero.
                        heartBeatFailCount++;

                        logger.Error("MESSAGE : Heartbeat fail...!!! CurFailCnt = " + heartBeatFailCount);
                        if (heartBeatFailCount > maxHeartbeatFailCount)
                        {
                            heartBeatFailCount = 0;
                            if (m_nStatus == DataStructure.SERVICE_STATUS.START)
                                isMediagatewayChanged = true;
                        }
                    }
                    else if (nRet == (int)HTTP_STATUS_CODE.HTTP_NOT_FOUND)
                    {
                        // Reached only when recoverSession is off, since HeartBeat otherwise turns
                        // HTTP_NOT_FOUND into NO_ERROR or COMMUNICATION_NOT_OPEN.
                        heartBeatFailCount = 0;
                        if (m_nStatus == DataStructure.SERVICE_STATUS.START)
                            isMediagatewayChanged = true;
                    }
                    else if (nRet == (int)DataStructure.RES_CODE.COMM_INVALID_HANDLE || nRet == (int)DataStructure.RES_CODE.COMM_REQUEST_DATA_USER_TIMEOUT)
                    {
                        // The timeout count is not reset by a redirect: with a limit of 3, the 4th
                        // consecutive timeout redirects, and so does each one after it until a
                        // clean round. A Redirect that finds no gateway pauses the service, so
                        // later rounds stop before this point.
                        heartBeatTimeoutCount++;

                        logger.Error("MESSAGE : Heartbeat TIMEOUT...!!! TimeoutCount = " + heartBeatTimeoutCount);
                        if (heartBeatTimeoutCount > maxHeartbeatTimeoutCount)
                        {
                            logger.Info("MESSAGE : Redirect()");
                            // Redirect probes the other gateways. When none passes, it pauses the
                            // service and starts the login timer itself.
                            bool bRedirect = Redirect(false, Guid.Empty);
                            if (bRedirect)
                            {
                                // modelType is read here, but the comparison below does not use
                                // it.
                                DataStructure.MODEL_TYPE modelType = DataStructure.CommUtil.GetModelType();
                                bool thisServerFailoverStatusChanged = false;
                               
                                List<BaseObj> lstBaseObj = new List<BaseObj>();
                                List<ServerStubModel> serverStubModelList = new List<ServerStubModel>();
                                // After a successful redirect, reload the server list from the new
                                // target and compare each media gateway's failover status with the
                                // copy in DataCenter.
                                nRet= (int)webServiceManager.SelectServerList(isLocalServerOnly, ref serverStubModelList, 0);
                                if (nRet == (int)HTTP_STATUS_CODE.HTTP_OK )
                                {
                                    foreach (ServerStubModel serverStubModel in serverStubModelList)
                                    {
                                        // mediagateway process
                                        if (serverStubModel.type == (long)DataStructure.UNIT_TYPE.MEDIA_GATEWAY)
                                        {
                                            // The comparison expects every listed gateway to
                                            // already exist in DataCenter under the same uuid.
                                            DataStructure.Channels.MediaGateway mediaGateway = ObjectConverter.convert(serverStubModel);
                                            BaseUnit comparedBaseUnit = DataCenter.GetChannel(mediaGateway.Uuid);

                                            logger.Infof("***** Server failover status IP({0}) Name({1}) FailoverStatus(before : {2}, after : {3})", 
                                                 mediaGateway.NetInfo.GetAddress(DataStructure.ADDRESS_TYPE.ADDRESS),
                                                 mediaGateway.Name,
                                                 comparedBaseUnit.FailoverStatus,
                                                 mediaGateway.FailoverStatus
                                                 );

                                            // Only a change into ACTIVE counts; a gateway that
                                            // leaves ACTIVE does not cause a restart.
                                            if (mediaGateway.FailoverStatus != comparedBaseUnit.FailoverStatus &&
                                                mediaGateway.FailoverStatus == DataStructure.FAILOVER_STATUS.ACTIVE)
                                            {
                                                thisServerFailoverStatusChanged = true;
                                            }
                                        }
                                    }
                                    
                                    if (thisServerFailoverStatusChanged)
                                    {
                                        logger.Info("The failover status has changed");
                                        // Asks the system side for a forced restart. The return
                                        // still runs the finally block, so the timer is re-armed.
                                        NotifyForceRestart("The failover status has changed");
                                        return;
                                    }
                                }
                            }
                        }
                    }
                    else
                    {
                        // Any other result, in practice NO_ERROR, clears both streaks, so both
                        // limits count consecutive rounds only.
                        heartBeatTimeoutCount = 0;
                        heartBeatFailCount = 0;                  
                    }
                }
            }
            catch (Exception e)
            {
                logger.Error("[EXCEPTION] HeartBeatCheck : " + e.Message);
            }
            finally
            {
                try
                {
                    // Next round in 5 s, counted from the end of this one. If Change throws, the
                    // counters reset and a new 10 s timer is created unless the service is
                    // stopping.
                    if (heartBeatTimer != null) heartBeatTimer.Change(5000, 0);
                    autoEvent.Set();
                }
                catch (Exception e)
                {
                    logger.Error("[EXCEPTION] HeartBeatCheck : " + e.Message);
                    if (!serviceStopped)
                    {
                        heartBeatFailCount = 0;
                        heartBeatTimeoutCount = 0;
                        StartHeartbeatTimer();
                    }
                }
            }
        }
        /// <summary>
        /// Sends one monitoring record (status "1", this server's guid, type "server") as UTF-8
        /// JSON and maps the reply. COMM_INVALID_HANDLE passes through; HTTP_NOT_FOUND with
        /// recoverSession rebuilds the queue session and logs in; HTTP_INVALID_SESSION logs in
        /// again with the stored session; other HTTP_NOT_FOUND passes through; anything else
        /// becomes COMMUNICATION_NOT_OPEN. Redirect also uses it to probe other gateways with a
        /// timeout.
        /// </summary>
        public int HeartBeat(string address, UInt16 port, int timeOutMsec = 0)
        {
            string systemType = null;
            List<MonitoringData> monitorigDataList = new List<MonitoringData>();
            MonitoringData monitoringData = new MonitoringData();
            monitoringData.data.Add("status", "1");
            // serverGuid stays empty until LoginRequest step 2 fills it.
            monitoringData.data.Add("guid", serverGuid.ToString());
            monitoringData.monitorType = "server";
            monitorigDataList.Add(monitoringData);

            string json_string = JsonConvert.SerializeObject(monitorigDataList);
            byte[] json_bytes = Encoding.UTF8.GetBytes(json_string);

            // The systemType that the request returns by ref is not used after the call.
            int nReturn = webServiceManager.HeartbeatRequest(address, port, ref systemType, json_bytes, timeOutMsec);
            if (nReturn == (int)DataStructure.RES_CODE.COMM_INVALID_HANDLE)
            {
                return nReturn;
            }
            else if (nReturn != (int)DataStructure.RES_CODE.NO_ERROR)
            {
                // recover session with mq
                if (recoverSession == true && nReturn == (int)HTTP_STATUS_CODE.HTTP_NOT_FOUND)
                {
                    // A recovery result other than NO_ERROR is reported as COMMUNICATION_NOT_OPEN,
                    // so it counts as an ordinary heartbeat failure.
                    nReturn = RecoverSessionWithMessageQueue();

                    if (nReturn != (int)DataStructure.RES_CODE.NO_ERROR)
                        return (int)DataStructure.RES_CODE.COMMUNICATION_NOT_OPEN;
                    else
                        return nReturn;
                }
                // recover session
                else if (nReturn == (int)HTTP_STATUS_CODE.HTTP_INVALID_SESSION)
                {
                    nReturn = RecoverSession();

                    if (nReturn != (int)DataStructure.RES_CODE.NO_ERROR)
                        return (int)DataStructure.RES_CODE.COMMUNICATION_NOT_OPEN;
                    else
                        return nReturn;
                }
                else if (nReturn == (int)HTTP_STATUS_CODE.HTTP_NOT_FOUND)
                {
                    return (int)HTTP_STATUS_CODE.HTTP_NOT_FOUND;
                }
                else
                    return (int)DataStructure.RES_CODE.COMMUNICATION_NOT_OPEN;
            }
            return (int)DataStructure.RES_CODE.NO_ERROR;
        }

        /// <summary>
        /// Rebuilds the queue connection to serverIP, which replaces messageSessionID, then logs in
        /// with the stored server guid and encrypted object id. With no queue manager, the login is
        /// tried with the old session id. Returns the login code, or COMMUNICATION_NOT_OPEN if the
        /// queue cannot be set up.
        /// </summary>
        public int RecoverSessionWithMessageQueue()
        {
            bool bSuccess = false;
            UInt32 nErrCode = 0;
            if (messageQueueManager != null)
            {
                bSuccess = messageQueueManager.InitializeMessageQueue(serverIP, mqPort, ref messageSessionID, ref nErrCode);

                if (!bSuccess) return (int)DataStructure.RES_CODE.COMMUNICATION_NOT_OPEN;
            }

            int nReturn = webServiceManager.ComponentLogIn(serverGuid.ToString(), encryptedObjectId, messageSessionID, 4100u);
            return nReturn;
        }

        /// <summary>
        /// Logs in again with the identifiers stored by the last LoginRequest, without touching the
        /// queue session.
        /// </summary>
        public int RecoverSession()
        {
            int nReturn = webServiceManager.ComponentLogIn(serverGuid.ToString(), encryptedObjectId, messageSessionID, 4100u);
            return nReturn;
        }


        /// <summary>
        /// Tries to move this service to another media gateway under the management unit. Each
        /// gateway except the one at serverIP, and when de-clustering the one being removed, is
        /// probed with a heartbeat. A passing gateway gets the web-service target, a new queue
        /// session and selector, and is saved as SMAddress and SMPort. The loop does not stop at
        /// the first pass, so the last gateway to pass is the one left in use.
        /// </summary>
        bool Redirect(bool isDeclustering, Guid declusteringGuid)
        {
            logger.Infof("[{0}] Redirect() execute - isDeclustering({1}) Guid({2})", DataCenter.ModelType, isDeclustering, declusteringGuid);

            bool bResult = false;

            string strHostAddress = serverIP;

            // Units directly under the management uuid; only MediaGateway units among them are
            // considered.
            List<BaseUnit> lstBaseUnit = dataCenter.GetChannelsByParentUuid(DataStructure.DEF_VALUE.DEFAULT_MGMT_UID);
            // With at most one unit there is nowhere to go. This returns false before the fallback
            // below, so the service is neither paused nor sent back to login.
            if (lstBaseUnit.Count <= 1)
                return false;

            foreach (var unit in lstBaseUnit)
            {
                if (unit is DataStructure.Channels.MediaGateway)
                {
                    DataStructure.Channels.MediaGateway serverInfo = unit as DataStructure.Channels.MediaGateway;
                    string server_ip = serverInfo.NetInfo.GetAddress(DataStructure.ADDRESS_TYPE.ADDRESS);
                    UInt16 server_port = (UInt16)serverInfo.ServerSslPort;

                    // 자기가 보낸건 block
                    if (server_ip == strHostAddress)
                        continue;


                    // Check if the current server is the one being declustered
                    if (isDeclustering && serverInfo.Uuid == declusteringGuid)
                        continue;

                    // Probe timeout comes from RedirectTimeoutMsec, 100000 when unset; a
                    // configured 0 means 120000.
                    int redirectTimeoutMsec = DataStructure.SystemConfig.GetValue("RedirectTimeoutMsec", 100000);
                    int ret = 0;
                    if (redirectTimeoutMsec != 0)
                        ret = HeartBeat(server_ip, server_port, redirectTimeoutMsec);
                    else
                        ret = HeartBeat(server_ip, server_port, 120000);

                    // A gateway passes unless the probe returns COMM_INVALID_HANDLE, so
                    // HTTP_NOT_FOUND or COMMUNICATION_NOT_OPEN from the probe still count as
                    // reachable.
                    if (ret != (int)DataStructure.RES_CODE.COMM_INVALID_HANDLE)
                    {
                        logger.Infof("[{0}] Redirect - IP({1}) Port({2}) PUT Session success ret({3})", DataCenter.ModelType, server_ip, server_port, ret);

                        // In de-clustering, only a probe that returns NO_ERROR is good enough.
                        if (isDeclustering && ret != (int)DataStructure.RES_CODE.NO_ERROR)
                            continue;

                        webServiceManager.SetWebServerInfo(server_ip, server_port);
                        string sessionID = "";
                        UInt32 errCode = 0;

                        // A new session id is created for this gateway. If that fails, the loop
                        // moves on to the next gateway and SetWebServerInfo is left pointing here.
                        bool isInitializeSuccess = messageQueueManager.InitializeMessageQueue(server_ip, mqPort, ref sessionID, ref errCode);
                        if (!isInitializeSuccess)
                        {
                            continue;
                        }

                        messageQueueManager.SetSessionID(sessionID, serverInfo.Uuid, serverInfo.ParentUuid);
                        messageQueueManager.AddSelector(serverInfo.Uuid.ToString(), serverInfo.ParentUuid.ToString());

                        bResult = true;
                        DataStructure.SystemConfig.SetValue("SMAddress", server_ip);
                        // SMPort is saved from the gateway's plain ServerPort, while the probe
                        // used ServerSslPort.
                        DataStructure.SystemConfig.SetValue("SMPort", serverInfo.ServerPort.ToString());
                    }
                }
            }

            // No gateway passed: the queue selector is dropped, the service pauses, and a full
            // login is retried every 5 s. Heartbeat rounds do nothing while the service is paused.
            if (!bResult)
            {
                if (messageQueueManager != null)
                {
                    messageQueueManager.DeleteSelector();
                }

                m_nStatus = DataStructure.SERVICE_STATUS.PAUSE;
                logger.Info("MESSAGE : Mgmt Heartbeat fail...!!! [Log Out]");
                StartLoginTimer();
            }

            return bResult;
        }

        /// <summary>
        /// Forwards an event-log record as NOTICE_EVENT_LOG directly to the SYSTEM input sink from
        /// the base class, not through OnEvent. Records are dropped while the service is paused or
        /// the queue is disconnected. Video event start and end records and records whose status is
        /// CLOSE_READ are dropped as well.
        /// </summary>
        public int NotifyEventLog(DataStructure.Control.Log log)
        {
            // MOM_DISCONNECTED is set by NotifyMOMDisconnect. PAUSE is set by a Redirect that
            // finds no gateway, by database initialise and import, and by federation changes.
            if (m_nStatus == DataStructure.SERVICE_STATUS.PAUSE || m_nStatus == DataStructure.SERVICE_STATUS.MOM_DISCONNECTED)
            {
                return (int)DataStructure.RES_CODE.NO_ERROR;
            }

            DataStructure.EventObj EvtObj = new DataStructure.EventObj();

            // A critical-error record is a control signal and is never shown. With user
            // "de-clustering" it starts a Redirect that skips the gateway named by log.Uuid; any
            // other such record is discarded.
            if (log.m_nType == (DataStructure.LOG_TYPE.SERVICE_CRITICAL) && log.m_nStatus == (DataStructure.Control.CONFIRM_STATUS.OPEN_SUCCESS) && log.m_nResCode == (DataStructure.RES_CODE.COMPONENT_CRITICAL_ERROR)) // Communication Process halted due to critical error".
            {
                if (log.m_strUser == "de-clustering")
                {
                    try
                    {
                        lock (ServerInfoLock)
                        {
                            // Exceptions from the redirect are logged, and the record is still
                            // swallowed.
                            Redirect(true, log.Uuid);
                        }
                    }
                    catch (Exception e)
                    {
                        logger.Errorf("de-clustering redirect : " + e.Message);
                    }
                    return 0;
                }
                return 0;
            }

            if (log.m_nType == DataStructure.LOG_TYPE.VIDEO_EVENT || log.m_nType == DataStructure.LOG_TYPE.VIDEO_EVENT_END)
            {
                return 0;
            }

            EvtObj.m_nCommand = DataStructure.EVENT_TYPE.NOTICE_EVENT_LOG;
            // m_nParam carries the log type here, not the value 2 used for object changes.
            EvtObj.m_nParam = (Int32)log.m_nType;
            EvtObj.m_Uuid = log.Uuid;
            EvtObj.m_ParentUuid = log.m_DeviceUuid;
            EvtObj.m_nLogID = log.m_nLogID;
            EvtObj.m_nStatus = log.m_nStatus;
            EvtObj.m_tEvent = log.m_tTime;
            EvtObj.m_tLocalEvent = log.m_tLocalTime;
            EvtObj.m_lstData.Add(log);

            // Checked after the event is built, using the status copied from the log.
            if (EvtObj.m_nStatus == DataStructure.Control.CONFIRM_STATUS.CLOSE_READ)
            {
                // close-read 상태의 event 의 경우 실시간 UI 에는 표출되지 않는다.
                return 0;
            }

            // If no SYSTEM sink is registered, the event is dropped without error.
            DataStructure.IManager.IManInputSink InterfaceSink = GetInputSink(DataStructure.MAN_TYPE.SYSTEM);
            if (InterfaceSink != null) InterfaceSink.OnEvent(EvtObj);

            return 0;
        }

        /// <summary>
        /// Returns the uuid of the BACKUP-type parent channel that DataCenter.FindParentChannel
        /// finds for the given unit, or Guid.Empty if there is none.
        /// </summary>
        public Guid FindSMKey(Guid nUID)
        {
            Guid nSMKey = Guid.Empty;

            BaseUnit pNode = dataCenter.FindParentChannel(nUID, DataStructure.CHANNEL_TYPE.BACKUP);
            if (pNode != null)
            {
                nSMKey = pNode.Uuid;
            }

            return nSMKey;
        }

        public bool AcceptAllCertifications(object sender, X509Certificate certification, X509Chain chain,
                                            System.Net.Security.SslPolicyErrors sslPolicyErrors)
        {
            SSLCertificationName = certification.GetIssuerName();
            SSLExpireDate = certification.GetExpirationDateString();
            return true;
        }

        //=========================================================================================
        // System I/F

        public override int AcceptInput(DataStructure.IManager.IManInput Input)
        {
            DataStructure.MAN_TYPE nManagerType = Input.ManType;

            // Only a SYSTEM manager is accepted. Each such call builds a new ISystemInputSink
            // around this service, registers it and replaces ISystemServiceSink, so the latest
            // SYSTEM input gets all events sent through OnEvent. Other manager types get -1.
            switch (nManagerType)
            {
                case DataStructure.MAN_TYPE.SYSTEM:
                    ISystemServiceSink = new ISystemInputSink(this);
                    AddInputSink(ISystemServiceSink);
                    ISystemServiceSink.AcceptInput(Input);
                    break;
                default:
                    return -1;
            }

            return (int)DataStructure.RES_CODE.SUCCESS;
        }

        public override int OnEvent(DataStructure.EventObj EvtObj)
        {
            // Reads the field once, so the null check and the call use the same sink.
            DataStructure.IManager.IManInputSink Interface = ISystemServiceSink;

            if (Interface == null) return (int)BaseObj.ERR_CODE.INVALID_SERVICE_OBJECT;

            return Interface.OnEvent(EvtObj);
        }

        public override int OnResponse(RequestObj ResObj)
        {
            return OnResponseEx(ResObj);
        }

        public override int Request(ref RequestObj ReqObj)
        {
            // Dispatches by command. GET is handled only for the USER_GROUP sub-command, and every
            // unhandled request returns -1 without a response.
            switch (ReqObj.m_nCommand)
            {
                case DataStructure.REQ_TYPE.SERVICE_START:
                    return Req_ServiceStart(ReqObj);

                case DataStructure.REQ_TYPE.SERVICE_STOP:
                    return Req_ServiceStop(ReqObj);

                case DataStructure.REQ_TYPE.LOG_IN:
                    return Req_LogIn(ReqObj);

                case DataStructure.REQ_TYPE.GET_OBJECT:
                    return Req_GetObject(ReqObj);

                case DataStructure.REQ_TYPE.GET:
                    if (ReqObj.m_nSubCommand == DataStructure.SUB_REQ_TYPE.USER_GROUP)
                        return Req_UpdateUserGroup(ReqObj);
                    break;
            }
            return -1;
        }

        /// <summary>A user group whose rights the web server changed (025 security.cgi authority set), to the System Manager.</summary>
        public int Req_UpdateUserGroup(RequestObj ReqObj)
        {
            // Only the first data item is used. A missing or non-UserGroup item is answered with
            // ERR_INVALID_VALUE and the server is not called.
            DataStructure.Channels.UserGroup userGroup = ReqObj.m_lstData.Count > 0 ? ReqObj.m_lstData[0] as DataStructure.Channels.UserGroup : null;
            ReqObj.m_nResCode = userGroup == null ? DataStructure.RES_CODE.ERR_INVALID_VALUE : webServiceManager.UpdateUserGroup(userGroup);
            return OnResponse(ReqObj);
        }

        public override int ServiceStart()
        {
            // INITIALIZE, not START: heartbeat rounds stay idle until LoginRequest completes and
            // sets START. Calling this on a logged-in service therefore also idles the heartbeat.
            m_nStatus = DataStructure.SERVICE_STATUS.INITIALIZE;

            return (int)DataStructure.RES_CODE.SUCCESS;
        }

        public override int ServiceStop()
        {
            // STOP also makes every heartbeat round end early.
            m_nStatus = DataStructure.SERVICE_STATUS.STOP;

            return (int)DataStructure.RES_CODE.SUCCESS;
        }

        //=========================================================================================
        // Interface of receiving event

        public int NotifySMDBUpdate(ALREDOR_CMS_DB_UPDATE pDBUpdateInfo)
        {
            if (pDBUpdateInfo == null)
            {
                logger.Info("NotifySMDBUpdate exception : pDBUpdateInfo is null");
                return (int)DataStructure.RES_CODE.NO_ERROR;
            }

            logger.Infof("[INFO][{0}] NotifySMDBUpdate : Operation({1}), Guid({2}), UnitType({3})", dataCenter.ModelType, (CMS_DB_UPDATE_OPERATION_TYPE)pDBUpdateInfo.operation, pDBUpdateInfo.uid, pDBUpdateInfo.uid_type);

            // Create and external-add share a handler, as do patch and external-update, and delete
            // and external-delete. Unknown operations fall through to NO_ERROR. Handlers generally
            // answer NO_ERROR when they cannot load the object, so the caller does not see fetch
            // failures.
            switch ((CMS_DB_UPDATE_OPERATION_TYPE)pDBUpdateInfo.operation)
            {
                case CMS_DB_UPDATE_OPERATION_TYPE.DB_CREATE:
                case CMS_DB_UPDATE_OPERATION_TYPE.DB_EXTERNAL_DEVICE_ADD:
                    return NotifyDbCreate(pDBUpdateInfo);
                case CMS_DB_UPDATE_OPERATION_TYPE.DB_PATCH:
                case CMS_DB_UPDATE_OPERATION_TYPE.DB_EXTERNAL_DEVICE_UPDATE:
                    return NotifyDbPatch(pDBUpdateInfo);
                case CMS_DB_UPDATE_OPERATION_TYPE.DB_UPDATE:
                    return NotifyDbUpdate(pDBUpdateInfo);
                case CMS_DB_UPDATE_OPERATION_TYPE.DB_DELETE:
                case CMS_DB_UPDATE_OPERATION_TYPE.DB_EXTERNAL_DEVICE_DELETE:
                    return NotifyDbDelete(pDBUpdateInfo);
                case CMS_DB_UPDATE_OPERATION_TYPE.DB_INITIALIZE:
                    return NotifyDbInitialize(pDBUpdateInfo);
                case CMS_DB_UPDATE_OPERATION_TYPE.DB_IMPORT:
                    return NotifyDbImport(pDBUpdateInfo);
                case CMS_DB_UPDATE_OPERATION_TYPE.DB_DEVICE_ACTIVE:
                    return NotifyDeviceActive(pDBUpdateInfo);
                case CMS_DB_UPDATE_OPERATION_TYPE.DB_DEVICE_INACTIVE:
                    return NotifyDeviceInactive(pDBUpdateInfo);
                case CMS_DB_UPDATE_OPERATION_TYPE.DB_MG_CHANGED:
                    return NotifyMediagatewayChanged(pDBUpdateInfo);
                case CMS_DB_UPDATE_OPERATION_TYPE.DB_SSL_CONFIG_CHANGE:
                    return NotifyDbSslChange(pDBUpdateInfo);
                case CMS_DB_UPDATE_OPERATION_TYPE.DB_FEDERATION_CHANGE:
                    return NotifyFederationChange(pDBUpdateInfo);
                case CMS_DB_UPDATE_OPERATION_TYPE.DB_FEDERATION_CONNECT:
                    return NotifyFederationConnect(pDBUpdateInfo);
                case CMS_DB_UPDATE_OPERATION_TYPE.DB_FEDERATION_DISCONNECT:
                    return NotifyFederationDisconnect(pDBUpdateInfo);
                default:
                    break;
            }

            return (int)DataStructure.RES_CODE.NO_ERROR;
        }

        /// <summary>
        /// Fills the event's uuid and, when parent_uid is present, its parent uuid. Guid.TryParse
        /// does not throw on bad text; it stores Guid.Empty, and this method still returns true, so
        /// a malformed uid reaches the handlers as an empty uuid. With parent_uid null, the event
        /// keeps the parent uuid it already had.
        /// </summary>
        public bool ParseGuid(ALREDOR_CMS_DB_UPDATE pDBUpdateInfo, ref DataStructure.EventObj EvtObj)
        {
            try
            {
                Guid.TryParse(pDBUpdateInfo.uid, out EvtObj.m_Uuid);

                if (pDBUpdateInfo.parent_uid != null)
                    Guid.TryParse(pDBUpdateInfo.parent_uid, out EvtObj.m_ParentUuid);
            }
            catch (Exception e)
            {
                logger.Errorf("[EXCEPTION] NotifySMDBUpdate Guid exception :  operation({0}), parent_uid({1}), uid({2}), request_uid({3}), uid_type({4}) {5}", pDBUpdateInfo.operation, pDBUpdateInfo.parent_uid, pDBUpdateInfo.uid, pDBUpdateInfo.request_uid, pDBUpdateInfo.uid_type, e.Message);
                return false;
            }
            return true;
        }

        /// <summary>
        /// Builds a CREATE_OBJECT event tagged with m_nParam 2, then routes it by object type.
        /// RECORD_SCHEDULE is routed only here, and CAMERA_PRIVACY_MASK uses one handler for
        /// create, patch and delete.
        /// </summary>
        public int NotifyDbCreate(ALREDOR_CMS_DB_UPDATE pDBUpdateInfo)
        {
            DataStructure.EventObj EvtObj = new DataStructure.EventObj(DataStructure.EVENT_TYPE.CREATE_OBJECT);
            // The notice is dropped only when ParseGuid returns false, which happens only after it
            // catches an exception.
            if (!ParseGuid(pDBUpdateInfo, ref EvtObj)) return (int)DataStructure.RES_CODE.NO_ERROR;

            EvtObj.m_nParam = ServiceSinkConnected;

            switch ((CMS_DB_UPDATE_OBJECT_TYPE)pDBUpdateInfo.uid_type)
            {
                case CMS_DB_UPDATE_OBJECT_TYPE.SITE:
                    return NotifySiteCreate(EvtObj, pDBUpdateInfo);
                case CMS_DB_UPDATE_OBJECT_TYPE.MEDIA_GATEWAY:
                    return NotifyMediaGatewayCreate(EvtObj, pDBUpdateInfo);
                case CMS_DB_UPDATE_OBJECT_TYPE.TRANSACTION_SERVER:
                    return NotifyTransactionServerCreate(EvtObj, pDBUpdateInfo);
                case CMS_DB_UPDATE_OBJECT_TYPE.DOMAIN:
                    return NotifyDomainCreateUpdate(EvtObj, pDBUpdateInfo);
                case CMS_DB_UPDATE_OBJECT_TYPE.RECORDER:
                    return NotifyRecorderCreate(EvtObj, pDBUpdateInfo);
                case CMS_DB_UPDATE_OBJECT_TYPE.CAMERA:
                    return NotifyCameraCreate(EvtObj, pDBUpdateInfo);
                case CMS_DB_UPDATE_OBJECT_TYPE.SENSOR:
                    return NotifySensorCreate(EvtObj, pDBUpdateInfo);
                case CMS_DB_UPDATE_OBJECT_TYPE.RELAY:
                    return NotifyRelayCreate(EvtObj, pDBUpdateInfo);
                case CMS_DB_UPDATE_OBJECT_TYPE.EPOS:
                    return NotifyPosCreate(EvtObj, pDBUpdateInfo);
                case CMS_DB_UPDATE_OBJECT_TYPE.USER_GROUP:
                    return NotifyUserGroupCreate(EvtObj, pDBUpdateInfo);
                case CMS_DB_UPDATE_OBJECT_TYPE.USER:
                    return NotifyUserCreate(EvtObj, pDBUpdateInfo);
                case CMS_DB_UPDATE_OBJECT_TYPE.CAMERA_PRIVACY_MASK:
                    return NotifyCameraMask(EvtObj, pDBUpdateInfo);
                case CMS_DB_UPDATE_OBJECT_TYPE.RECORD_SCHEDULE:
                    return NotifyRecordSchedule(EvtObj, pDBUpdateInfo);
            }

            return (int)DataStructure.RES_CODE.NO_ERROR;
        }

        /// <summary>
        /// Same routing as NotifyDbCreate, but with an UPDATE_OBJECT event. DOMAIN uses the same
        /// handler for create and patch, and RECORD_SCHEDULE is not routed here.
        /// </summary>
        public int NotifyDbPatch(ALREDOR_CMS_DB_UPDATE pDBUpdateInfo)
        {
            DataStructure.EventObj EvtObj = new DataStructure.EventObj(DataStructure.EVENT_TYPE.UPDATE_OBJECT);
            if (!ParseGuid(pDBUpdateInfo, ref EvtObj)) return (int)DataStructure.RES_CODE.NO_ERROR;

            EvtObj.m_nParam = ServiceSinkConnected;

            switch ((CMS_DB_UPDATE_OBJECT_TYPE)pDBUpdateInfo.uid_type)
            {
                case CMS_DB_UPDATE_OBJECT_TYPE.SITE:
                    return NotifySiteUpdate(EvtObj, pDBUpdateInfo);
                case CMS_DB_UPDATE_OBJECT_TYPE.MEDIA_GATEWAY:
                    return NotifyMediaGatewayUpdate(EvtObj, pDBUpdateInfo);
                case CMS_DB_UPDATE_OBJECT_TYPE.TRANSACTION_SERVER:
                    return NotifyTransactionServerUpdate(EvtObj, pDBUpdateInfo);
                case CMS_DB_UPDATE_OBJECT_TYPE.DOMAIN:
                    return NotifyDomainCreateUpdate(EvtObj, pDBUpdateInfo);
                case CMS_DB_UPDATE_OBJECT_TYPE.RECORDER:
                    return NotifyRecorderUpdate(EvtObj, pDBUpdateInfo);
                case CMS_DB_UPDATE_OBJECT_TYPE.CAMERA:
                    return NotifyCameraUpdate(EvtObj, pDBUpdateInfo);
                case CMS_DB_UPDATE_OBJECT_TYPE.SENSOR:
                    return NotifySensorUpdate(EvtObj, pDBUpdateInfo);
                case CMS_DB_UPDATE_OBJECT_TYPE.RELAY:
                    return NotifyRelayUpdate(EvtObj, pDBUpdateInfo);
                case CMS_DB_UPDATE_OBJECT_TYPE.EPOS:
                    return NotifyPosUpdate(EvtObj, pDBUpdateInfo);
                case CMS_DB_UPDATE_OBJECT_TYPE.USER_GROUP:
                    return NotifyUserGroupUpdate(EvtObj, pDBUpdateInfo);
                case CMS_DB_UPDATE_OBJECT_TYPE.USER:
                    return NotifyUserUpdate(EvtObj, pDBUpdateInfo);
                case CMS_DB_UPDATE_OBJECT_TYPE.CAMERA_PRIVACY_MASK:
                    return NotifyCameraMask(EvtObj, pDBUpdateInfo);
                default:
                    break;
            }

            return (int)DataStructure.RES_CODE.NO_ERROR;
        }

        /// <summary>
        /// Only SITE is routed; other object types are acknowledged without an event.
        /// </summary>
        public int NotifyDbUpdate(ALREDOR_CMS_DB_UPDATE pDBUpdateInfo)
        {
            DataStructure.EventObj EvtObj = new DataStructure.EventObj();
            if (!ParseGuid(pDBUpdateInfo, ref EvtObj)) return (int)DataStructure.RES_CODE.NO_ERROR;

            EvtObj.m_nParam = ServiceSinkConnected;

            switch ((CMS_DB_UPDATE_OBJECT_TYPE)pDBUpdateInfo.uid_type)
            {
                case CMS_DB_UPDATE_OBJECT_TYPE.SITE:
                    return NotifySiteHierarchicalUpdate(EvtObj, pDBUpdateInfo);

                default:
                    break;
            }

            return (int)DataStructure.RES_CODE.NO_ERROR;
        }

        public int NotifySiteHierarchicalUpdate(DataStructure.EventObj EvtObj3, ALREDOR_CMS_DB_UPDATE pDBUpdateInfo)
        {
            logger.Info("[CLUSTERING] NotifySiteHierarchicalUpdate Site Guid : " + pDBUpdateInfo.uid);
            return (int)DataStructure.RES_CODE.NO_ERROR;
        }

        /// <summary>
        /// Reloads one site's assignment list from the server and sends it as a
        /// REMOVE_CHANNEL_CHILD operation on the default site table, with the site as
        /// ParentNodeGuid and one entry per assigned channel. If the server returns nothing, the
        /// list is empty but the event is still sent.
        /// </summary>
        public void RefreshSiteAssign(Guid guid)
        {
            List<AssignStubModel> siteAssginInfoList = new List<AssignStubModel>();
            webServiceManager.SelectSiteAssignInfo(guid, ref siteAssginInfoList);

            DataStructure.Channels.SiteTable table = dataCenter.GetSiteTable(DataStructure.DEF_VALUE.DEFAULT_SITE_UID);
            DataStructure.Control.SiteTableInfo siteTableInfo = new DataStructure.Control.SiteTableInfo();
            siteTableInfo.Uuid = DataStructure.DEF_VALUE.DEFAULT_SITE_UID;
            siteTableInfo.ParentNodeGuid = guid;
            siteTableInfo.Operation = DataStructure.Control.SiteTableInfo.OPERATION.REMOVE_CHANNEL_CHILD;
            if (siteAssginInfoList != null)
            {
                foreach (AssignStubModel assignStub in siteAssginInfoList)
                {
                    DataStructure.Control.SiteTableInfo.ChannelAssignInfo assignInfo = new DataStructure.Control.SiteTableInfo.ChannelAssignInfo();
                    // channelGuid must be a valid guid string; new Guid throws otherwise.
                    assignInfo.ChannelNodeGuid = new Guid(assignStub.channelGuid);
                    assignInfo.ChannelType = ObjectConverter.ConvertChannelType(assignStub.channelType);
                    siteTableInfo.ChannelNodeList.Add(assignInfo);
                }
            }

            DataStructure.EventObj EvtObj = new DataStructure.EventObj(DataStructure.EVENT_TYPE.UPDATE_OBJECT, DataStructure.SUB_EVENT_TYPE.SITE_HIERARCHICAL_PATH);
            EvtObj.m_nParam = ServiceSinkConnected;
            EvtObj.m_lstData.Add(siteTableInfo);
            OnEvent(EvtObj);

        }

        /// <summary>
        /// Builds a DELETE_OBJECT event and routes it by type. Most delete handlers only set the
        /// sub-command and pass the bare uuid; site and recorder deletes first clean up every user
        /// group's tables.
        /// </summary>
        public int NotifyDbDelete(ALREDOR_CMS_DB_UPDATE pDBUpdateInfo)
        {
            DataStructure.EventObj EvtObj = new DataStructure.EventObj(DataStructure.EVENT_TYPE.DELETE_OBJECT);
            if (!ParseGuid(pDBUpdateInfo, ref EvtObj)) return (int)DataStructure.RES_CODE.NO_ERROR;

            EvtObj.m_nParam = ServiceSinkConnected;

            switch ((CMS_DB_UPDATE_OBJECT_TYPE)pDBUpdateInfo.uid_type)
            {
                case CMS_DB_UPDATE_OBJECT_TYPE.SITE:
                    return NotifySiteDelete(EvtObj, pDBUpdateInfo);
                case CMS_DB_UPDATE_OBJECT_TYPE.MEDIA_GATEWAY:
                    return NotifyMediaGatewayDelete(EvtObj, pDBUpdateInfo);
                case CMS_DB_UPDATE_OBJECT_TYPE.TRANSACTION_SERVER:
                    return NotifyTransactionServerDelete(EvtObj, pDBUpdateInfo);
                case CMS_DB_UPDATE_OBJECT_TYPE.DOMAIN:
                    return NotifyDomainDelete(EvtObj, pDBUpdateInfo);
                case CMS_DB_UPDATE_OBJECT_TYPE.RECORDER:
                    return NotifyRecorderDelete(EvtObj, pDBUpdateInfo);
                case CMS_DB_UPDATE_OBJECT_TYPE.CAMERA:
                    return NotifyCameraDelete(EvtObj, pDBUpdateInfo);
                case CMS_DB_UPDATE_OBJECT_TYPE.SENSOR:
                    return NotifySensorDelete(EvtObj, pDBUpdateInfo);
                case CMS_DB_UPDATE_OBJECT_TYPE.RELAY:
                    return NotifyRelayDelete(EvtObj, pDBUpdateInfo);
                case CMS_DB_UPDATE_OBJECT_TYPE.EPOS:
                    return NotifyPosDelete(EvtObj, pDBUpdateInfo);
                case CMS_DB_UPDATE_OBJECT_TYPE.USER_GROUP:
                    return NotifyUserGroupDelete(EvtObj, pDBUpdateInfo);
                case CMS_DB_UPDATE_OBJECT_TYPE.USER:
                    return NotifyUserDelete(EvtObj, pDBUpdateInfo);
                case CMS_DB_UPDATE_OBJECT_TYPE.CAMERA_PRIVACY_MASK:
                    return NotifyCameraMask(EvtObj, pDBUpdateInfo);
                default:
                    break;
            }

            return (int)DataStructure.RES_CODE.NO_ERROR;
        }

        // CHANNEL_TYPE.UNDEFINED
        public int NotifySiteCreate(DataStructure.EventObj EvtObj, ALREDOR_CMS_DB_UPDATE pDBUpdateInfo)
        {
            // Two events go out in a fixed order: first the site is added under its parent in the
            // default site table (SITE_HIERARCHICAL_PATH), then the SITE_CONFIG create carrying
            // the site object. Only the second event's result is returned.
            EvtObj.m_nSubCommand = DataStructure.SUB_EVENT_TYPE.SITE_CONFIG;

            // A null result means the fetch failed, and the notice is dropped.
            DataStructure.Site site = (DataStructure.Site)webServiceManager.SelectUnit(new Guid(pDBUpdateInfo.uid), typeof(DataStructure.Site));
            if (site == null)
            {
                logger.Info("MESSAGE : Site Info Loading fail...!!!");
                return (int)DataStructure.RES_CODE.NO_ERROR;
            }

            EvtObj.m_lstData.Add(site);

            DataStructure.Control.SiteTableInfo siteTableInfo = new DataStructure.Control.SiteTableInfo();
            siteTableInfo.Uuid = DataStructure.DEF_VALUE.DEFAULT_SITE_UID;
            siteTableInfo.ParentNodeGuid = site.ParentUuid;
            siteTableInfo.Operation = DataStructure.Control.SiteTableInfo.OPERATION.ADD_CHANNEL;
            DataStructure.Control.SiteTableInfo.ChannelAssignInfo assignInfo = new DataStructure.Control.SiteTableInfo.ChannelAssignInfo();
            assignInfo.ChannelNodeGuid = site.Uuid;
            assignInfo.ChannelType = site.ChannelType;
            siteTableInfo.ChannelNodeList.Add(assignInfo);

            DataStructure.EventObj EvtObj2 = new DataStructure.EventObj(DataStructure.EVENT_TYPE.UPDATE_OBJECT, DataStructure.SUB_EVENT_TYPE.SITE_HIERARCHICAL_PATH);
            EvtObj2.m_nParam = ServiceSinkConnected;
            EvtObj2.m_lstData.Add(siteTableInfo);
            OnEvent(EvtObj2);

            return OnEvent(EvtObj);
        }
        /// <summary>
        /// Site updates are ignored in MULTI_MGMT; elsewhere the site is reloaded and sent as
        /// SITE_CONFIG.
        /// </summary>
        public int NotifySiteUpdate(DataStructure.EventObj EvtObj, ALREDOR_CMS_DB_UPDATE pDBUpdateInfo)
        {
            if (dataCenter.ModelType == DataStructure.MODEL_TYPE.MULTI_MGMT)
            {
                return (int)DataStructure.RES_CODE.NO_ERROR;
            }

            EvtObj.m_nSubCommand = DataStructure.SUB_EVENT_TYPE.SITE_CONFIG;
            DataStructure.Site channel = (DataStructure.Site)webServiceManager.SelectUnit(new Guid(pDBUpdateInfo.uid), typeof(DataStructure.Site));
            if (channel == null)
            {
                logger.Info("MESSAGE : Site Info Loading fail...!!!");
                return (int)DataStructure.RES_CODE.NO_ERROR;
            }

            EvtObj.m_lstData.Add(channel);

            return OnEvent(EvtObj);
        }
        /// <summary>
        /// Runs DeleteSiteNotify once per configured user group, each run sending its own table and
        /// tree events, then sends the SITE_CONFIG delete itself.
        /// </summary>
        public int NotifySiteDelete(DataStructure.EventObj EvtObj, ALREDOR_CMS_DB_UPDATE pDBUpdateInfo)
        {
            EvtObj.m_nSubCommand = DataStructure.SUB_EVENT_TYPE.SITE_CONFIG;

            List<DataStructure.Channels.BaseConfig> lstUserGroup = dataCenter.GetConfigList(DataStructure.Channels.CONFIGURATION_TYPE.USER_GROUP);

            foreach (DataStructure.Channels.BaseConfig userGroup in lstUserGroup)
            {
                DeleteSiteNotify(new Guid(pDBUpdateInfo.uid), userGroup.Uuid);
            }

            return OnEvent(EvtObj);
        }

        /// <summary>
        /// Loads the new gateway and forces its parent to the management uuid. For a gateway of the
        /// local system, it also refreshes the default site's assignments, adds to each user group
        /// the assigned channels its table lacks, and appends the gateway's recorders and their
        /// channels to the create event. Order: assignment events, then the SERVER_LIST create,
        /// then DRAW_SITE_TREE. Returns NO_ERROR whatever OnEvent reports.
        /// </summary>
        public int NotifyMediaGatewayCreate(DataStructure.EventObj EvtObj, ALREDOR_CMS_DB_UPDATE pDBUpdateInfo)
        {
            EvtObj.m_nSubCommand = DataStructure.SUB_EVENT_TYPE.SERVER_LIST;
            DataStructure.Channels.MediaGateway mediaGateway = null;
            ServerStubModel serverStubModel = new ServerStubModel();
            int nReturn = webServiceManager.SelectServer(new Guid(pDBUpdateInfo.uid), ref serverStubModel);
            if (nReturn != (int)HTTP_STATUS_CODE.HTTP_OK)
            {
                logger.Info("MESSAGE : Media Gateway Info Loading fail...!!!");
                return (int)DataStructure.RES_CODE.NO_ERROR;
            }
            mediaGateway = ObjectConverter.convert(serverStubModel);
            // Reparented whatever the server reports, so the gateway always sits under
            // DEFAULT_MGMT_UID locally.
            if (mediaGateway.ParentUuid != DataStructure.DEF_VALUE.DEFAULT_MGMT_UID)
            {
                mediaGateway.ParentUuid = DataStructure.DEF_VALUE.DEFAULT_MGMT_UID;
            }
            EvtObj.m_lstData.Add(mediaGateway);


            // LOCAL_SYSTEM_GUID is set by GetAllObject from the federation site that has no
            // parent.
            if (mediaGateway.SystemUuid == DataStructure.DEF_VALUE.LOCAL_SYSTEM_GUID)
            {
                {

                    logger.Info(String.Format("[CLUSTERING][{0}] -- Start ", dataCenter.ModelType));
                    Guid siteGuid = DataStructure.DEF_VALUE.DEFAULT_SITE_UID;
                    logger.Info(String.Format("[CLUSTERING][{0}] -- Site table update ", dataCenter.ModelType));
                    RefreshSiteAssign(siteGuid);

                    DataStructure.Site topSite = dataCenter.GetChannel(siteGuid) as DataStructure.Site;

                    logger.Info(String.Format("[CLUSTERING][{0}] -- Usergroup assign update", dataCenter.ModelType));
                    List<DataStructure.Channels.BaseConfig> lstUserGroup = dataCenter.GetConfigList(DataStructure.Channels.CONFIGURATION_TYPE.USER_GROUP);
                    // The foreach casts each item of the USER_GROUP config list to UserGroup.
                    foreach (DataStructure.Channels.UserGroup userGroup in lstUserGroup)
                    {
                        List<AssignStubModel> siteAssginInfoList = new List<AssignStubModel>();
                        webServiceManager.SelectUserGroupAssignInfo(userGroup.Uuid, ref siteAssginInfoList);

                        if (siteAssginInfoList != null)
                        {
                            DataStructure.EventObj EvtObj2 = new DataStructure.EventObj(DataStructure.EVENT_TYPE.UPDATE_OBJECT, DataStructure.SUB_EVENT_TYPE.USERGROUP_ASSIGN_TABLE);
                            EvtObj2.m_nParam = ServiceSinkConnected;

                            DataStructure.Control.SiteTableInfo siteTableInfo = new DataStructure.Control.SiteTableInfo();
                            siteTableInfo.Uuid = userGroup.Uuid;
                            siteTableInfo.Operation = DataStructure.Control.SiteTableInfo.OPERATION.ADD_CHANNEL;
                            var siteTable = DataCenter.GetSiteTable(userGroup.Uuid);
                            foreach (AssignStubModel assignStub in siteAssginInfoList)
                            {
                                Guid channelGuid = new Guid(assignStub.channelGuid);

                                // Only channels missing from this group's table are added, so a
                                // channel already present is not sent again.
                                if (siteTable.GetNode(channelGuid) == null)
                                {
                                    DataStructure.Control.SiteTableInfo.ChannelAssignInfo assignInfo = new DataStructure.Control.SiteTableInfo.ChannelAssignInfo();

                                    assignInfo.ChannelNodeGuid = channelGuid;
                                    assignInfo.SiteGuid = new Guid(assignStub.siteGuid);
                                    assignInfo.ChannelType = ObjectConverter.ConvertChannelType(assignStub.channelType);
                                    siteTableInfo.ChannelNodeList.Add(assignInfo);
                                }
                            }

                            EvtObj2.m_lstData.Add(siteTableInfo);

                            OnEvent(EvtObj2);
                        }
                    }

                    logger.Infof("[CLUSTERING] GetChildrenComponentWithChannel SSM Server GUID : {0}, ModelType : {1} ", pDBUpdateInfo.uid, dataCenter.ModelType);
                    // Appends the recorders and channels to the same create event, after the
                    // gateway itself.
                    GetChildrenComponentWithChannel(EvtObj, mediaGateway.Uuid, pDBUpdateInfo);
                }

            }

            OnEvent(EvtObj);

            if (mediaGateway.SystemUuid == DataStructure.DEF_VALUE.LOCAL_SYSTEM_GUID)
            {
                logger.Info(String.Format("[CLUSTERING][{0}] -- Draw site tree", dataCenter.ModelType));

                DataStructure.EventObj EvtObj2 = new DataStructure.EventObj(DataStructure.EVENT_TYPE.DRAW_SITE_TREE);
                EvtObj2.m_nParam = ServiceSinkConnected;
                OnEvent(EvtObj2);

            }
            return (int)DataStructure.RES_CODE.NO_ERROR;
        }

        /// <summary>
        /// Appends to EvtObj, for each recorder under the given gateway, the recorder followed by
        /// its cameras, sensors, relays and EPOS channels, each reparented to the recorder. Other
        /// component types add nothing. If listing components fails, nothing is appended; if
        /// listing one recorder's channels fails, that recorder is still added without channels.
        /// Always returns NO_ERROR, and the guid strings built along the way only feed the log
        /// line.
        /// </summary>
        public int GetChildrenComponentWithChannel(DataStructure.EventObj EvtObj, Guid ssmServerGuid, ALREDOR_CMS_DB_UPDATE pDBUpdateInfo)
        {
            logger.Info("[CLUSTERING] GetChildrenComponentWithChannel SSM Server GUID : " + pDBUpdateInfo.uid);
            string component_str = "";
            string channel_str = "";
            DataStructure.Channels.Recorder recorder = null;

            List<BaseObj> lstBaseObj = new List<BaseObj>();
            List<ComponentStubModel> componentStubModelList = new List<ComponentStubModel>();
            int nReturn = (int)webServiceManager.SelectRecorderListWithServerGuid(ssmServerGuid, ref componentStubModelList);
            if (nReturn == (int)HTTP_STATUS_CODE.HTTP_OK)
            {
                foreach (ComponentStubModel componentStubModel in componentStubModelList)
                {
                    List<BaseObj> lstBaseObjTemp = new List<BaseObj>();
                    if (componentStubModel.type == (long)DataStructure.UNIT_TYPE.RECORDER)
                    {
                        recorder = ObjectConverter.ConvertRecorder(componentStubModel);
                        lstBaseObjTemp.Add(recorder);
                        component_str += recorder.Uuid + ", ";
                        DataStructure.Channels.BaseChannel baseChannel = null;
                        List<BaseObj> lstCamera = new List<BaseObj>();
                        List<BaseObj> lstAlarm = new List<BaseObj>();

                        List<ChannelStubModel> subChannelStubModelList = new List<ChannelStubModel>();
                        // Channels are looked up by the recorder's parent together with the
                        // recorder itself.
                        nReturn = (int)webServiceManager.SelectSubChannels(recorder.ParentUuid, recorder.Uuid, ref subChannelStubModelList);

                        if (nReturn == (int)HTTP_STATUS_CODE.HTTP_OK)
                        {
                            foreach (var subChannelStub in subChannelStubModelList)
                            {
                                if (subChannelStub.type == (long)DataStructure.UNIT_TYPE.CAMERA)
                                {
                                    baseChannel = ObjectConverter.convertCamera(subChannelStub);
                                    baseChannel.ParentUuid = recorder.Uuid;
                                    lstCamera.Add(baseChannel);
                                }
                                else if (subChannelStub.type == (long)DataStructure.UNIT_TYPE.SENSOR)
                                {
                                    baseChannel = ObjectConverter.convertSensor(subChannelStub);
                                    baseChannel.ParentUuid = recorder.Uuid;
                                    lstCamera.Add(baseChannel);
                                }
                                else if (subChannelStub.type == (long)DataStructure.UNIT_TYPE.RELAY)
                                {
                                    baseChannel = ObjectConverter.convertRelay(subChannelStub);
                                    baseChannel.ParentUuid = recorder.Uuid;
                                    lstCamera.Add(baseChannel);
                                }
                                else if (subChannelStub.type == (long)DataStructure.UNIT_TYPE.EPOS)
                                {
                                    baseChannel = ObjectConverter.convertEpos(subChannelStub);
                                    baseChannel.ParentUuid = recorder.Uuid;
                                    lstCamera.Add(baseChannel);
                                }

                                if (baseChannel != null) channel_str += baseChannel.Uuid + ". ";
                            }

                            // All converted channels share one list; the alarm list stays empty,
                            // so the recorder is followed only by the channels found here.
                            lstBaseObjTemp.AddRange(lstCamera);
                            lstBaseObjTemp.AddRange(lstAlarm);
                        }

                    }
                    EvtObj.m_lstData.AddRange(lstBaseObjTemp);
                }
            }
            logger.Info(String.Format("[CLUSTERING] GetChildrenComponentWithChannel Added Guid List\n*** Component : {0}\n*** Channel : {1}", component_str, channel_str));

            return (int)DataStructure.RES_CODE.NO_ERROR;
        }

        /// <summary>
        /// Reloads the gateway and sends it as SERVER_LIST with the same forced management parent
        /// as on create, without the local-system site and channel work.
        /// </summary>
        public int NotifyMediaGatewayUpdate(DataStructure.EventObj EvtObj, ALREDOR_CMS_DB_UPDATE pDBUpdateInfo)
        {
            EvtObj.m_nSubCommand = DataStructure.SUB_EVENT_TYPE.SERVER_LIST;
            DataStructure.Channels.MediaGateway mediaGateway = null;

            ServerStubModel serverStubModel = new ServerStubModel();
            int nReturn = webServiceManager.SelectServer(new Guid(pDBUpdateInfo.uid), ref serverStubModel);
            if (nReturn != (int)HTTP_STATUS_CODE.HTTP_OK)
            {

                logger.Info("MESSAGE : Media Gateway Info Loading fail...!!!");
                return (int)DataStructure.RES_CODE.NO_ERROR;
            }

            if (serverStubModel != null) mediaGateway = ObjectConverter.convert(serverStubModel);
            else
            {
                logger.Info("MESSAGE : Media Gateway Info Loading fail...!!!");
                return (int)DataStructure.RES_CODE.NO_ERROR;
            }
            if (mediaGateway.ParentUuid != DataStructure.DEF_VALUE.DEFAULT_MGMT_UID)
            {
                mediaGateway.ParentUuid = DataStructure.DEF_VALUE.DEFAULT_MGMT_UID;
            }
            EvtObj.m_lstData.Add(mediaGateway);

            return OnEvent(EvtObj);
        }
        public int NotifyMediaGatewayDelete(DataStructure.EventObj EvtObj, ALREDOR_CMS_DB_UPDATE pDBUpdateInfo)
        {
            EvtObj.m_nSubCommand = DataStructure.SUB_EVENT_TYPE.SERVER_LIST;
            return OnEvent(EvtObj);
        }

        /// <summary>
        /// Transaction servers travel under the POS_LIST sub-command, here and in the device active
        /// and inactive notices.
        /// </summary>
        public int NotifyTransactionServerCreate(DataStructure.EventObj EvtObj, ALREDOR_CMS_DB_UPDATE pDBUpdateInfo)
        {
            EvtObj.m_nSubCommand = DataStructure.SUB_EVENT_TYPE.POS_LIST;
            DataStructure.Channels.TransactionServer transactionServer = null;
            ServerStubModel serverStubModel = new ServerStubModel();
            int nReturn = webServiceManager.SelectServer(new Guid(pDBUpdateInfo.uid), ref serverStubModel);
            if (nReturn != (int)HTTP_STATUS_CODE.HTTP_OK)
            {

                logger.Info("MESSAGE : TransactionServer Info Loading fail...!!!");
                return (int)DataStructure.RES_CODE.NO_ERROR;
            }
            transactionServer = ObjectConverter.convertTS(serverStubModel);

            EvtObj.m_lstData.Add(transactionServer);
            return OnEvent(EvtObj);
        }
        public int NotifyTransactionServerUpdate(DataStructure.EventObj EvtObj, ALREDOR_CMS_DB_UPDATE pDBUpdateInfo)
        {
            EvtObj.m_nSubCommand = DataStructure.SUB_EVENT_TYPE.POS_LIST;
            DataStructure.Channels.TransactionServer transactionServer = null;
            ServerStubModel serverStubModel = new ServerStubModel();
            int nReturn = webServiceManager.SelectServer(new Guid(pDBUpdateInfo.uid), ref serverStubModel);

            if (nReturn != (int)HTTP_STATUS_CODE.HTTP_OK)
            {
                logger.Info("MESSAGE : TransactionServer Info Loading fail...!!!");
                return (int)DataStructure.RES_CODE.NO_ERROR;
            }

            transactionServer = ObjectConverter.convertTS(serverStubModel);

            EvtObj.m_lstData.Add(transactionServer);
            return OnEvent(EvtObj);
        }
        public int NotifyTransactionServerDelete(DataStructure.EventObj EvtObj, ALREDOR_CMS_DB_UPDATE pDBUpdateInfo)
        {
            EvtObj.m_nSubCommand = DataStructure.SUB_EVENT_TYPE.POS_LIST;
            return OnEvent(EvtObj);
        }


        /// <summary>
        /// Rebuilds management info: the domain is converted into the management object, client
        /// config and GIS info; the latter two get fixed guids under the management uuid; and DDNS
        /// details go into the management network info. The three objects go out in one
        /// MANAGEMENTINFO event in that order. The SelectDomain result is not checked, so only a
        /// null management object after conversion stops the send.
        /// </summary>
        public int NotifyDomainCreateUpdate(DataStructure.EventObj EvtObj, ALREDOR_CMS_DB_UPDATE pDBUpdateInfo)
        {
            EvtObj.m_nSubCommand = DataStructure.SUB_EVENT_TYPE.MANAGEMENTINFO;

            DataStructure.Channels.Domain mgmt = new DataStructure.Channels.Domain(Guid.Empty, Guid.Empty);
            DataStructure.Channels.ClientConfig clientConfig = new DataStructure.Channels.ClientConfig(Guid.Empty, Guid.Empty);
            DataStructure.Channels.GISServerInfo gisServerInfo = new DataStructure.Channels.GISServerInfo();

            DomainStubModel domainStubModel = new DomainStubModel();
            int ret = webServiceManager.SelectDomain(ref domainStubModel);
            ObjectConverter.converterManagementServer(domainStubModel, ref mgmt, ref clientConfig, ref gisServerInfo);
            if (mgmt == null)
            {
                logger.Info("MESSAGE : Mgmt Info Loading fail...!!!");
                return (int)DataStructure.RES_CODE.NO_ERROR;
            }

            clientConfig.Uuid = DataStructure.DEF_VALUE.DEFAULT_CLIENTCONFIG_GUID;
            clientConfig.ParentUuid = mgmt.Uuid;
            gisServerInfo.Uuid = DataStructure.DEF_VALUE.DEFAULT_GISSERVER_GUID;
            gisServerInfo.ParentUuid = mgmt.Uuid;

            string strDDnsInfo = "";
            bool m_bDdnsResult = false;
            bool m_bAutorunDdnsReg = false;
            webServiceManager.SelectDDNS(ref strDDnsInfo, ref m_bDdnsResult, ref m_bAutorunDdnsReg);
            mgmt.NetInfo.m_strDdnsID = strDDnsInfo;
            // m_bUseDdns takes the autorun-registration flag from SelectDDNS; the DDNS result flag
            // is not used.
            mgmt.NetInfo.m_bUseDdns = m_bAutorunDdnsReg;

            EvtObj.m_lstData.Add(mgmt);
            EvtObj.m_lstData.Add(clientConfig);
            EvtObj.m_lstData.Add(gisServerInfo);


            return OnEvent(EvtObj);
        }
        public int NotifyDomainDelete(DataStructure.EventObj EvtObj, ALREDOR_CMS_DB_UPDATE pDBUpdateInfo)
        {
            EvtObj.m_nSubCommand = DataStructure.SUB_EVENT_TYPE.MANAGEMENTINFO;
            return OnEvent(EvtObj);
        }

        /// <summary>
        /// SelectRecorderWithSubChannels returns the recorder together with its channels. When the
        /// first item is a Recorder, its parent is taken from the notice's parent_uid, and the
        /// whole list is sent as RECORDER_CONFIG.
        /// </summary>
        public int NotifyRecorderCreate(DataStructure.EventObj EvtObj, ALREDOR_CMS_DB_UPDATE pDBUpdateInfo)
        {
            EvtObj.m_nSubCommand = DataStructure.SUB_EVENT_TYPE.RECORDER_CONFIG;

            List<BaseObj> lstDevice = null;
            lstDevice = webServiceManager.SelectRecorderWithSubChannels(new Guid(pDBUpdateInfo.uid));
            if (lstDevice == null)
            {
                logger.Info("MESSAGE : Device + Camera + Alarm Info Loading fail!!!");
                return (int)DataStructure.RES_CODE.NO_ERROR;
            }

            if (lstDevice[0] is DataStructure.Channels.Recorder)
            {
                var device = lstDevice[0] as DataStructure.Channels.Recorder;
                device.ParentUuid = new Guid(pDBUpdateInfo.parent_uid);
            }


            if (lstDevice != null)
            {
                EvtObj.m_lstData.AddRange(lstDevice.Cast<BaseObj>().ToList());
            }

            return OnEvent(EvtObj);
        }
        /// <summary>
        /// Unlike create, the parent reported by the server is kept.
        /// </summary>
        public int NotifyRecorderUpdate(DataStructure.EventObj EvtObj, ALREDOR_CMS_DB_UPDATE pDBUpdateInfo)
        {
            EvtObj.m_nSubCommand = DataStructure.SUB_EVENT_TYPE.RECORDER_CONFIG;

            List<BaseObj> lstDevice = null;
            lstDevice = webServiceManager.SelectRecorderWithSubChannels(new Guid(pDBUpdateInfo.uid));


            if (lstDevice == null)
            {
                logger.Info("MESSAGE : Device + Camera + Alarm Info Loading fail!!!");
                return (int)DataStructure.RES_CODE.NO_ERROR;
            }
            if (lstDevice != null)
            {
                EvtObj.m_lstData.AddRange(lstDevice.Cast<BaseObj>().ToList());
            }
            return OnEvent(EvtObj);
        }
        /// <summary>
        /// DeleteRecorderNotify runs once per user group, so its recorder delete and DRAW_SITE_TREE
        /// events repeat for each group before this RECORDER_CONFIG delete goes out.
        /// </summary>
        public int NotifyRecorderDelete(DataStructure.EventObj EvtObj, ALREDOR_CMS_DB_UPDATE pDBUpdateInfo)
        {
            EvtObj.m_nSubCommand = DataStructure.SUB_EVENT_TYPE.RECORDER_CONFIG;


            List<DataStructure.Channels.BaseConfig> lstUserGroup = dataCenter.GetConfigList(DataStructure.Channels.CONFIGURATION_TYPE.USER_GROUP);

            foreach (DataStructure.Channels.BaseConfig userGroup in lstUserGroup)
            {
                DeleteRecorderNotify(new Guid(pDBUpdateInfo.uid), userGroup.Uuid);
            }


            return OnEvent(EvtObj);
        }

        /// <summary>
        /// A channel notice names a recorder as parent. GetParentUuid of that recorder gives the
        /// server to query, and Guid.Empty there drops the notice. After the fetch, the camera's
        /// parent is set from the notice.
        /// </summary>
        public int NotifyCameraCreate(DataStructure.EventObj EvtObj, ALREDOR_CMS_DB_UPDATE pDBUpdateInfo)
        {
            EvtObj.m_nSubCommand = DataStructure.SUB_EVENT_TYPE.CAMERA_CONFIG;

            DataStructure.Channels.Camera camera = null;
            ChannelStubModel channelStubModel = new ChannelStubModel();
            Guid channelGuid = new Guid(pDBUpdateInfo.uid);
            Guid parentChannelGuid = new Guid(pDBUpdateInfo.parent_uid);
            Guid serverGuid = dataCenter.GetParentUuid(parentChannelGuid);
            if (serverGuid == Guid.Empty)
            {
                logger.Info("MESSAGE : NotifyCameraCreate : serverGuid is empty.");
                return (int)DataStructure.RES_CODE.NO_ERROR;
            }
            int nReturn = webServiceManager.SelectChannel(serverGuid, channelGuid, ref channelStubModel);
            if (nReturn != (int)HTTP_STATUS_CODE.HTTP_OK)
            {
                logger.Info("MESSAGE : Camera Info Loading fail...!!!");
                return (int)DataStructure.RES_CODE.NO_ERROR;
            }
            camera = ObjectConverter.convertCamera(channelStubModel);
            camera.ParentUuid = new Guid(pDBUpdateInfo.parent_uid);
            EvtObj.m_lstData.Add(camera);

            // When the capability has all SITECONTENTS bits set, the camera is removed from every
            // local site table at once, before the event is sent.
            if ((camera.Capability & DataStructure.DEF_VALUE.SITECONTENTS) == DataStructure.DEF_VALUE.SITECONTENTS)
            {
                IList<DataStructure.Channels.SiteTable> tables = dataCenter.GetAllSiteTable();
                foreach (var table in tables)
                {
                    table.DeleteNode(camera.Uuid);
                }
            }

            return OnEvent(EvtObj);
        }
        /// <summary>
        /// Same fetch as create. The site-table removal for SITECONTENTS cameras happens only in
        /// MULTI_MGMT.
        /// </summary>
        public int NotifyCameraUpdate(DataStructure.EventObj EvtObj, ALREDOR_CMS_DB_UPDATE pDBUpdateInfo)
        {
            EvtObj.m_nSubCommand = DataStructure.SUB_EVENT_TYPE.CAMERA_CONFIG;

            DataStructure.Channels.Camera camera = null;
            ChannelStubModel channelStubModel = new ChannelStubModel();
            Guid channelGuid = new Guid(pDBUpdateInfo.uid);
            Guid parentChannelGuid = new Guid(pDBUpdateInfo.parent_uid);
            Guid serverGuid = dataCenter.GetParentUuid(parentChannelGuid);
            if (serverGuid == Guid.Empty)
            {
                logger.Info("MESSAGE : NotifyCameraUpdate : serverGuid is empty.");
                return (int)DataStructure.RES_CODE.NO_ERROR;
            }
            int nReturn = webServiceManager.SelectChannel(serverGuid, channelGuid, ref channelStubModel);
            if (nReturn != (int)HTTP_STATUS_CODE.HTTP_OK)
            {

                logger.Info("MESSAGE : Camera Info Loading fail...!!!");
                return (int)DataStructure.RES_CODE.NO_ERROR;
            }
            camera = ObjectConverter.convertCamera(channelStubModel);
            camera.ParentUuid = new Guid(pDBUpdateInfo.parent_uid);
            EvtObj.m_lstData.Add(camera);

            // if in UM, When the camera's capability changes, the site tree information related to that camera is deleted.
            if (dataCenter.ModelType == DataStructure.MODEL_TYPE.MULTI_MGMT)
            {
                if ((camera.Capability & DataStructure.DEF_VALUE.SITECONTENTS) == DataStructure.DEF_VALUE.SITECONTENTS)
                {
                    IList<DataStructure.Channels.SiteTable> tables = dataCenter.GetAllSiteTable();
                    foreach (var table in tables)
                    {
                        table.DeleteNode(camera.Uuid);
                    }
                }
            }
            return OnEvent(EvtObj);

        }
        public int NotifyCameraDelete(DataStructure.EventObj EvtObj, ALREDOR_CMS_DB_UPDATE pDBUpdateInfo)
        {
            EvtObj.m_nSubCommand = DataStructure.SUB_EVENT_TYPE.CAMERA_CONFIG;
            return OnEvent(EvtObj);
        }

        /// <summary>
        /// The request_uid lookup only logs when the requester is a transaction server and does not
        /// change the path. request_uid must parse as a guid.
        /// </summary>
        public int NotifySensorCreate(DataStructure.EventObj EvtObj, ALREDOR_CMS_DB_UPDATE pDBUpdateInfo)
        {
            EvtObj.m_nSubCommand = DataStructure.SUB_EVENT_TYPE.ALARM_CONFIG;

            BaseUnit tempUnit = dataCenter.GetChannel(new Guid(pDBUpdateInfo.request_uid));

            if (tempUnit != null && tempUnit is DataStructure.Channels.TransactionServer)
            {
                logger.Info(String.Format("TS channel added ({0})", pDBUpdateInfo.uid));
            }

            DataStructure.Channels.Sensor sensor = null;
            ChannelStubModel channelStubModel = new ChannelStubModel();

            Guid channelGuid = new Guid(pDBUpdateInfo.uid);
            Guid parentChannelGuid = new Guid(pDBUpdateInfo.parent_uid);
            Guid serverGuid = dataCenter.GetParentUuid(parentChannelGuid);
            if (serverGuid == Guid.Empty)
            {
                logger.Info("MESSAGE : NotifySensorCreate : serverGuid is empty.");
                return (int)DataStructure.RES_CODE.NO_ERROR;
            }
            int nReturn = webServiceManager.SelectChannel(serverGuid, channelGuid, ref channelStubModel);
            if (nReturn != (int)HTTP_STATUS_CODE.HTTP_OK)
            {

                logger.Info("MESSAGE : Sensor Info Loading fail...!!!");
                return (int)DataStructure.RES_CODE.NO_ERROR;
            }
            sensor = ObjectConverter.convertSensor(channelStubModel);
            sensor.ParentUuid = new Guid(pDBUpdateInfo.parent_uid);
            EvtObj.m_lstData.Add(sensor);
            return OnEvent(EvtObj);
        }
        /// <summary>
        /// Same server lookup and fetch as NotifySensorCreate, with no request_uid check.
        /// </summary>
        public int NotifySensorUpdate(DataStructure.EventObj EvtObj, ALREDOR_CMS_DB_UPDATE pDBUpdateInfo)
        {
            EvtObj.m_nSubCommand = DataStructure.SUB_EVENT_TYPE.ALARM_CONFIG;
            DataStructure.Channels.Sensor sensor = null;
            ChannelStubModel channelStubModel = new ChannelStubModel();
            Guid channelGuid = new Guid(pDBUpdateInfo.uid);
            Guid parentChannelGuid = new Guid(pDBUpdateInfo.parent_uid);
            Guid serverGuid = dataCenter.GetParentUuid(parentChannelGuid);
            if (serverGuid == Guid.Empty)
            {
                logger.Info("MESSAGE : NotifySensorUpdate : serverGuid is empty.");
                return (int)DataStructure.RES_CODE.NO_ERROR;
            }
            int nReturn = webServiceManager.SelectChannel(serverGuid, channelGuid, ref channelStubModel);
            if (nReturn != (int)HTTP_STATUS_CODE.HTTP_OK)
            {

                logger.Info("MESSAGE : Sensor Info Loading fail...!!!");
                return (int)DataStructure.RES_CODE.NO_ERROR;
            }
            sensor = ObjectConverter.convertSensor(channelStubModel);
            sensor.ParentUuid = new Guid(pDBUpdateInfo.parent_uid);
            EvtObj.m_lstData.Add(sensor);
            return OnEvent(EvtObj);
        }
        public int NotifySensorDelete(DataStructure.EventObj EvtObj, ALREDOR_CMS_DB_UPDATE pDBUpdateInfo)
        {
            EvtObj.m_nSubCommand = DataStructure.SUB_EVENT_TYPE.ALARM_CONFIG;
            return OnEvent(EvtObj);
        }

        /// <summary>
        /// Unlike cameras and sensors, a missing parent_uid is allowed: the server lookup starts
        /// from Guid.Empty, and the relay keeps the parent it got from conversion.
        /// </summary>
        public int NotifyRelayCreate(DataStructure.EventObj EvtObj, ALREDOR_CMS_DB_UPDATE pDBUpdateInfo)
        {
            EvtObj.m_nSubCommand = DataStructure.SUB_EVENT_TYPE.RELAY_CONFIG;

            BaseUnit tempUnit = dataCenter.GetChannel(new Guid(pDBUpdateInfo.request_uid));
            if (tempUnit != null && tempUnit is DataStructure.Channels.TransactionServer)
            {
                logger.Info(String.Format("TS channel added ({0})", pDBUpdateInfo.uid));
            }

            DataStructure.Channels.Relay relay = null;
            ChannelStubModel channelStubModel = new ChannelStubModel();
            Guid channelGuid = new Guid(pDBUpdateInfo.uid);
            Guid parentChannelGuid = (pDBUpdateInfo.parent_uid != null ? new Guid(pDBUpdateInfo.parent_uid) : Guid.Empty);
            Guid serverGuid = dataCenter.GetParentUuid(parentChannelGuid);
            if (serverGuid == Guid.Empty)
            {
                logger.Info("MESSAGE : NotifyRelayCreate : serverGuid is empty.");
                return (int)DataStructure.RES_CODE.NO_ERROR;
            }
            int nReturn = webServiceManager.SelectChannel(serverGuid, channelGuid, ref channelStubModel);
            if (nReturn != (int)HTTP_STATUS_CODE.HTTP_OK)
            {
                logger.Info("MESSAGE : Relay Info Loading fail...!!!");
                return (int)DataStructure.RES_CODE.NO_ERROR;
            }
            relay = ObjectConverter.convertRelay(channelStubModel);
            if (pDBUpdateInfo.parent_uid != null) relay.ParentUuid = new Guid(pDBUpdateInfo.parent_uid);
            EvtObj.m_lstData.Add(relay);
            return OnEvent(EvtObj);
        }
        public int NotifyRelayUpdate(DataStructure.EventObj EvtObj, ALREDOR_CMS_DB_UPDATE pDBUpdateInfo)
        {
            EvtObj.m_nSubCommand = DataStructure.SUB_EVENT_TYPE.RELAY_CONFIG;
            DataStructure.Channels.Relay relay = null;
            ChannelStubModel channelStubModel = new ChannelStubModel();
            Guid channelGuid = new Guid(pDBUpdateInfo.uid);
            Guid parentChannelGuid = (pDBUpdateInfo.parent_uid != null ? new Guid(pDBUpdateInfo.parent_uid) : Guid.Empty);
            Guid serverGuid = dataCenter.GetParentUuid(parentChannelGuid);
            if (serverGuid == Guid.Empty)
            {
                logger.Info("MESSAGE : NotifyRelayUpdate : serverGuid is empty.");
                return (int)DataStructure.RES_CODE.NO_ERROR;
            }
            int nReturn = webServiceManager.SelectChannel(serverGuid, channelGuid, ref channelStubModel);
            if (nReturn != (int)HTTP_STATUS_CODE.HTTP_OK)
            {
                logger.Info("MESSAGE : Relay Info Loading fail...!!!");
                return (int)DataStructure.RES_CODE.NO_ERROR;
            }
            relay = ObjectConverter.convertRelay(channelStubModel);
            if (pDBUpdateInfo.parent_uid != null) relay.ParentUuid = new Guid(pDBUpdateInfo.parent_uid);
            EvtObj.m_lstData.Add(relay);
            return OnEvent(EvtObj);
        }
        public int NotifyRelayDelete(DataStructure.EventObj EvtObj, ALREDOR_CMS_DB_UPDATE pDBUpdateInfo)
        {
            EvtObj.m_nSubCommand = DataStructure.SUB_EVENT_TYPE.RELAY_CONFIG;
            return OnEvent(EvtObj);
        }

        /// <summary>
        /// EPOS channels with SITECONTENTS set leave every site table on both create and update,
        /// whatever the model.
        /// </summary>
        public int NotifyPosCreate(DataStructure.EventObj EvtObj, ALREDOR_CMS_DB_UPDATE pDBUpdateInfo)
        {
            EvtObj.m_nSubCommand = DataStructure.SUB_EVENT_TYPE.POS_CONFIG;

            BaseUnit tempUnit = dataCenter.GetChannel(new Guid(pDBUpdateInfo.request_uid));
            if (tempUnit != null && tempUnit is DataStructure.Channels.TransactionServer)
            {
                logger.Info(String.Format("TS channel added ({0})", pDBUpdateInfo.uid));
            }

            DataStructure.Channels.Epos epos = null;
            ChannelStubModel channelStubModel = new ChannelStubModel();
            Guid channelGuid = new Guid(pDBUpdateInfo.uid);
            Guid parentChannelGuid = new Guid(pDBUpdateInfo.parent_uid);
            Guid serverGuid = dataCenter.GetParentUuid(parentChannelGuid);
            if (serverGuid == Guid.Empty)
            {
                logger.Info("MESSAGE : NotifyPosCreate : serverGuid is empty.");
                return (int)DataStructure.RES_CODE.NO_ERROR;
            }
            int nReturn = webServiceManager.SelectChannel(serverGuid, channelGuid, ref channelStubModel);
            if (nReturn != (int)HTTP_STATUS_CODE.HTTP_OK)
            {
                logger.Info("MESSAGE : Epos Info Loading fail...!!!");
                return (int)DataStructure.RES_CODE.NO_ERROR;
            }
            epos = ObjectConverter.convertEpos(channelStubModel);
            epos.ParentUuid = new Guid(pDBUpdateInfo.parent_uid);
            EvtObj.m_lstData.Add(epos);

            if ((epos.Capability & DataStructure.DEF_VALUE.SITECONTENTS) == DataStructure.DEF_VALUE.SITECONTENTS)
            {
                IList<DataStructure.Channels.SiteTable> tables = dataCenter.GetAllSiteTable();
                foreach (var table in tables)
                {
                    table.DeleteNode(epos.Uuid);
                }
            }

            return OnEvent(EvtObj);
        }
        public int NotifyPosUpdate(DataStructure.EventObj EvtObj, ALREDOR_CMS_DB_UPDATE pDBUpdateInfo)
        {
            EvtObj.m_nSubCommand = DataStructure.SUB_EVENT_TYPE.POS_CONFIG;
            DataStructure.Channels.Epos epos = null;
            ChannelStubModel channelStubModel = new ChannelStubModel();
            Guid channelGuid = new Guid(pDBUpdateInfo.uid);
            Guid parentChannelGuid = new Guid(pDBUpdateInfo.parent_uid);
            Guid serverGuid = dataCenter.GetParentUuid(parentChannelGuid);
            if (serverGuid == Guid.Empty)
            {
                logger.Info("MESSAGE : NotifyPosUpdate : serverGuid is empty.");
                return (int)DataStructure.RES_CODE.NO_ERROR;
            }
            int nReturn = webServiceManager.SelectChannel(serverGuid, channelGuid, ref channelStubModel);
            if (nReturn != (int)HTTP_STATUS_CODE.HTTP_OK)
            {

                logger.Info("MESSAGE : Epos Info Loading fail...!!!");
                return (int)DataStructure.RES_CODE.NO_ERROR;
            }
            epos = ObjectConverter.convertEpos(channelStubModel);
            epos.ParentUuid = new Guid(pDBUpdateInfo.parent_uid);
            EvtObj.m_lstData.Add(epos);

            // When the epos's capability changes, the site tree information related to that epos is deleted.
            if ((epos.Capability & DataStructure.DEF_VALUE.SITECONTENTS) == DataStructure.DEF_VALUE.SITECONTENTS)
            {
                IList<DataStructure.Channels.SiteTable> tables = dataCenter.GetAllSiteTable();
                foreach (var table in tables)
                {
                    table.DeleteNode(epos.Uuid);
                }
            }
            return OnEvent(EvtObj);
        }
        public int NotifyPosDelete(DataStructure.EventObj EvtObj, ALREDOR_CMS_DB_UPDATE pDBUpdateInfo)
        {
            EvtObj.m_nSubCommand = DataStructure.SUB_EVENT_TYPE.POS_CONFIG;
            return OnEvent(EvtObj);
        }

        /// <summary>
        /// User groups are loaded with SelectUnit and sent as USERGROUP_CONFIG; a failed load drops
        /// the notice.
        /// </summary>
        public int NotifyUserGroupCreate(DataStructure.EventObj EvtObj, ALREDOR_CMS_DB_UPDATE pDBUpdateInfo)
        {
            EvtObj.m_nSubCommand = DataStructure.SUB_EVENT_TYPE.USERGROUP_CONFIG;

            DataStructure.Channels.UserGroup userGroup = (DataStructure.Channels.UserGroup)webServiceManager.SelectUnit(new Guid(pDBUpdateInfo.uid), typeof(DataStructure.Channels.UserGroup));

            if (userGroup == null)
            {
                logger.Info("MESSAGE : UserGroup Info Loading fail...!!!");
                return (int)DataStructure.RES_CODE.NO_ERROR;
            }


            EvtObj.m_lstData.Add(userGroup);

            return OnEvent(EvtObj);
        }
        public int NotifyUserGroupUpdate(DataStructure.EventObj EvtObj, ALREDOR_CMS_DB_UPDATE pDBUpdateInfo)
        {
            EvtObj.m_nSubCommand = DataStructure.SUB_EVENT_TYPE.USERGROUP_CONFIG;

            DataStructure.Channels.UserGroup userGroup = (DataStructure.Channels.UserGroup)webServiceManager.SelectUnit(new Guid(pDBUpdateInfo.uid), typeof(DataStructure.Channels.UserGroup));

            if (userGroup == null)
            {
                logger.Info("MESSAGE : UserGroup Info Loading fail...!!!");
                return (int)DataStructure.RES_CODE.NO_ERROR;
            }
            EvtObj.m_lstData.Add(userGroup);
            return OnEvent(EvtObj);
        }
        public int NotifyUserGroupDelete(DataStructure.EventObj EvtObj, ALREDOR_CMS_DB_UPDATE pDBUpdateInfo)
        {
            EvtObj.m_nSubCommand = DataStructure.SUB_EVENT_TYPE.USERGROUP_CONFIG;
            return OnEvent(EvtObj);
        }

        /// <summary>
        /// Service-administrator accounts are not announced on create, but updates to them still go
        /// through NotifyUserUpdate.
        /// </summary>
        public int NotifyUserCreate(DataStructure.EventObj EvtObj, ALREDOR_CMS_DB_UPDATE pDBUpdateInfo)
        {
            EvtObj.m_nSubCommand = DataStructure.SUB_EVENT_TYPE.USER_CONFIG;

            DataStructure.Channels.User user = (DataStructure.Channels.User)webServiceManager.SelectUnit(new Guid(pDBUpdateInfo.uid), typeof(DataStructure.Channels.User));
            if (user == null)
            {
                logger.Info("MESSAGE : User Info Loading fail...!!!");
                return (int)DataStructure.RES_CODE.NO_ERROR;
            }
            if (user.m_userType == DataStructure.USER_TYPE.SERVICE_ADMINISTRATOR)
                return (int)DataStructure.RES_CODE.NO_ERROR;
            EvtObj.m_lstData.Add(user);

            return OnEvent(EvtObj);

        }
        public int NotifyUserUpdate(DataStructure.EventObj EvtObj, ALREDOR_CMS_DB_UPDATE pDBUpdateInfo)
        {
            EvtObj.m_nSubCommand = DataStructure.SUB_EVENT_TYPE.USER_CONFIG;

            DataStructure.Channels.User user = (DataStructure.Channels.User)webServiceManager.SelectUnit(new Guid(pDBUpdateInfo.uid), typeof(DataStructure.Channels.User));
            if (user == null)
            {
                logger.Info("MESSAGE : User Info Loading fail...!!!");
                return (int)DataStructure.RES_CODE.NO_ERROR;
            }

            EvtObj.m_lstData.Add(user);

            return OnEvent(EvtObj);
        }
        public int NotifyUserDelete(DataStructure.EventObj EvtObj, ALREDOR_CMS_DB_UPDATE pDBUpdateInfo)
        {
            EvtObj.m_nSubCommand = DataStructure.SUB_EVENT_TYPE.USER_CONFIG;
            return OnEvent(EvtObj);
        }


        /// <summary>
        /// Mask create, patch and delete are handled alike: the command becomes NOTICE_PRIVACY_MASK
        /// and the current mask is fetched from the server that owns the camera's recorder. Any
        /// fetch result other than NO_ERROR drops the notice without a log.
        /// </summary>
        public int NotifyCameraMask(DataStructure.EventObj EvtObj, ALREDOR_CMS_DB_UPDATE pDBUpdateInfo)
        {
            EvtObj.m_nCommand = DataStructure.EVENT_TYPE.NOTICE_PRIVACY_MASK;

            DataStructure.Control.CameraMask mask = new DataStructure.Control.CameraMask();
            mask.Uuid = new Guid(pDBUpdateInfo.uid);
            mask.ParentUuid = new Guid(pDBUpdateInfo.parent_uid);

            Guid serverGuid = dataCenter.GetParentUuid(mask.ParentUuid);
            int nReturn = webServiceManager.GetCameraMask(serverGuid, ref mask);
            if (nReturn != (int)DataStructure.RES_CODE.NO_ERROR)
            {
                return (int)DataStructure.RES_CODE.NO_ERROR;
            }
            EvtObj.m_lstData.Add(mask);

            return OnEvent(EvtObj);
        }

        /// <summary>
        /// An unparsable uid yields Guid.Empty and stops here. Otherwise every schedule object
        /// returned for the device goes into one RECORD_SCHEDULE_CONFIG event.
        /// </summary>
        public int NotifyRecordSchedule(DataStructure.EventObj EvtObj, ALREDOR_CMS_DB_UPDATE pDBUpdateInfo)
        {
            Guid deviceGuid = Guid.Empty;
            Guid.TryParse(pDBUpdateInfo.uid, out deviceGuid);

            if (deviceGuid == Guid.Empty)
            {
                logger.Info("MESSAGE : RecordSchedule Loading fail...!!! (uid parse error)");
                return (int)DataStructure.RES_CODE.NO_ERROR;
            }

            List<BaseObj> lstBaseObj = webServiceManager.SelectRecordSchedule(deviceGuid);
            if (lstBaseObj == null)
            {
                logger.Info("MESSAGE : RecordSchedule Loading fail...!!! (webservice error)");
                return (int)DataStructure.RES_CODE.NO_ERROR;
            }

            EvtObj.m_nSubCommand = DataStructure.SUB_EVENT_TYPE.RECORD_SCHEDULE_CONFIG;
            EvtObj.m_lstData.AddRange(lstBaseObj);

            return OnEvent(EvtObj);
        }

        public int NotifyDbInitialize(ALREDOR_CMS_DB_UPDATE pDBUpdateInfo)
        {
            DataStructure.EventObj EvtObj = new DataStructure.EventObj();
            if (!ParseGuid(pDBUpdateInfo, ref EvtObj)) return (int)DataStructure.RES_CODE.NO_ERROR;

            EvtObj.m_nParam = ServiceSinkConnected;
            EvtObj.m_nCommand = DataStructure.EVENT_TYPE.INITIALIZE_DB;
            EvtObj.m_nSubCommand = DataStructure.SUB_EVENT_TYPE.INITIALIZE_COMPLETE;

            // Pausing idles heartbeat rounds and makes NotifyEventLog drop records until a new
            // login sets START. The INITIALIZE_COMPLETE event still goes out through OnEvent.
            m_nStatus = DataStructure.SERVICE_STATUS.PAUSE;
            return OnEvent(EvtObj);
        }

        public int NotifyDbImport(ALREDOR_CMS_DB_UPDATE pDBUpdateInfo)
        {
            DataStructure.EventObj EvtObj = new DataStructure.EventObj();
            if (!ParseGuid(pDBUpdateInfo, ref EvtObj)) return (int)DataStructure.RES_CODE.NO_ERROR;

            EvtObj.m_nParam = ServiceSinkConnected;
            EvtObj.m_nCommand = DataStructure.EVENT_TYPE.INITIALIZE_DB;
            EvtObj.m_nSubCommand = DataStructure.SUB_EVENT_TYPE.IMPORT_COMPLOETE;

            // Same as NotifyDbInitialize, with the import sub-command.
            m_nStatus = DataStructure.SERVICE_STATUS.PAUSE;
            return OnEvent(EvtObj);
        }


        /// <summary>
        /// Handles only transaction servers, with uid_type compared as UNIT_TYPE. The server and
        /// its sub-channels already in DataCenter are marked DEVICE_CONNECTED in place, then those
        /// same objects go out as a POS_LIST update. Unknown servers and other types are
        /// acknowledged without an event.
        /// </summary>
        public int NotifyDeviceActive(ALREDOR_CMS_DB_UPDATE pDBUpdateInfo)
        {
            if (pDBUpdateInfo.uid_type == (int)DataStructure.UNIT_TYPE.TRANSACTION_SERVER)
            {
                // Explicit cast: a null lookup passes through, while another unit type with this
                // guid would throw.
                var tempDevice = (DataStructure.Channels.TransactionServer)dataCenter.GetChannel(new System.Guid(pDBUpdateInfo.uid));
                if (tempDevice != null)
                {
                    var oldServerEvent = new DataStructure.EventObj();

                    if (!ParseGuid(pDBUpdateInfo, ref oldServerEvent)) return (int)DataStructure.RES_CODE.NO_ERROR;

                    oldServerEvent.m_nParam = ServiceSinkConnected;

                    var tsSubChannels = new List<BaseUnit>();
                    dataCenter.GetSubChannels(tempDevice.Uuid, ref tsSubChannels);

                    tempDevice.Status = DataStructure.ENTITY_STATUS.DEVICE_CONNECTED;
                    oldServerEvent.m_nCommand = DataStructure.EVENT_TYPE.UPDATE_OBJECT;
                    oldServerEvent.m_nSubCommand = DataStructure.SUB_EVENT_TYPE.POS_LIST;
                    oldServerEvent.m_lstData.Add(tempDevice);

                    if (tsSubChannels != null && tsSubChannels.Count > 0)
                    {
                        foreach (var tsChannel in tsSubChannels)
                        {
                            tsChannel.Status = DataStructure.ENTITY_STATUS.DEVICE_CONNECTED;
                        }
                    }

                    oldServerEvent.m_lstData.AddRange(tsSubChannels.Cast<BaseObj>().ToList());

                    return OnEvent(oldServerEvent);
                }
            }
            return (int)DataStructure.RES_CODE.NO_ERROR;
        }
        /// <summary>
        /// Mirror of NotifyDeviceActive that sets ENTITY_STATUS.NONE on the server and its
        /// sub-channels.
        /// </summary>
        public int NotifyDeviceInactive(ALREDOR_CMS_DB_UPDATE pDBUpdateInfo)
        {
            if (pDBUpdateInfo.uid_type == (int)DataStructure.UNIT_TYPE.TRANSACTION_SERVER)
            {
                var tempDevice = (DataStructure.Channels.TransactionServer)dataCenter.GetChannel(new System.Guid(pDBUpdateInfo.uid));
                if (tempDevice != null)
                {
                    var oldServerEvent = new DataStructure.EventObj();
                    if (!ParseGuid(pDBUpdateInfo, ref oldServerEvent)) return (int)DataStructure.RES_CODE.NO_ERROR;

                    oldServerEvent.m_nParam = ServiceSinkConnected;

                    var tsSubChannels = new List<BaseUnit>();
                    dataCenter.GetSubChannels(tempDevice.Uuid, ref tsSubChannels);

                    tempDevice.Status = DataStructure.ENTITY_STATUS.NONE;
                    oldServerEvent.m_nCommand = DataStructure.EVENT_TYPE.UPDATE_OBJECT;
                    oldServerEvent.m_nSubCommand = DataStructure.SUB_EVENT_TYPE.POS_LIST;
                    oldServerEvent.m_lstData.Add(tempDevice);


                    if (tsSubChannels != null && tsSubChannels.Count > 0)
                    {
                        for (int i = 0; i < tsSubChannels.Count; i++)
                        {
                            var tempDeviceChannel = tsSubChannels[i];
                            tempDeviceChannel.Status = DataStructure.ENTITY_STATUS.NONE;
                        }
                    }

                    oldServerEvent.m_lstData.AddRange(tsSubChannels.Cast<BaseObj>().ToList());

                    return OnEvent(oldServerEvent);
                }
            }
            return (int)DataStructure.RES_CODE.NO_ERROR;
        }
        public int NotifyMediagatewayChanged(ALREDOR_CMS_DB_UPDATE pDBUpdateInfo)
        {
            // Failover 를 지원하는 모델에서만 실행.
            if (dataCenter.ModelType == DataStructure.MODEL_TYPE.MULTI_MGMT)
            {
                // Runs in MULTI_MGMT only: reloads the recorder and reports that it now belongs to
                // the gateway that is its parent, with the old gateway sent as Guid.Empty.
                List<BaseObj> lstDevice = webServiceManager.SelectRecorderWithSubChannels(new Guid(pDBUpdateInfo.uid));
                if (lstDevice == null)
                {
                    logger.Info("MESSAGE DB_NOTI_MG_CHANGED : Device + Camera + Alarm + EPOS Info Loading fail!!!");
                    return (int)DataStructure.RES_CODE.NO_ERROR;
                }

                // Used if the list has no item of exact type Recorder, in which case the device
                // and the new gateway are both Guid.Empty.
                DataStructure.Channels.Recorder mainDevice = new DataStructure.Channels.Recorder(default(Guid), default(Guid), default(DataStructure.Channels.RECORDER_TYPE));

                foreach (BaseObj temp in lstDevice)
                {
                    // GetType equality skips subclasses of Recorder.
                    if (temp.GetType() == typeof(DataStructure.Channels.Recorder))
                    {
                        mainDevice = (DataStructure.Channels.Recorder)temp;
                        break;
                    }
                }

                Guid RecorderUUid = mainDevice.Uuid;
                DataStructure.EventObj EvtObj = new DataStructure.EventObj();


                if (!ParseGuid(pDBUpdateInfo, ref EvtObj)) return (int)DataStructure.RES_CODE.NO_ERROR;

                EvtObj.m_nParam = ServiceSinkConnected;
                EvtObj.m_nCommand = DataStructure.EVENT_TYPE.NOTICE_DEVICE_MG_CHANGED;

                DataStructure.Control.ChangeMediagatewayInfo MciInfo = new DataStructure.Control.ChangeMediagatewayInfo();
                DataStructure.Control.ChangeMediagatewayInfo.DeviceInfo DeviceInfo = new DataStructure.Control.ChangeMediagatewayInfo.DeviceInfo();
                DeviceInfo.m_OldMediagatewayUuid = Guid.Empty;
                DeviceInfo.m_DeviceUuid = RecorderUUid;
                MciInfo.ltDevice.Add(DeviceInfo);

                MciInfo.m_NewMediagatewayUuid = mainDevice.ParentUuid;

                EvtObj.m_lstData.Add(MciInfo);

                return OnEvent(EvtObj);
            }
            return (int)DataStructure.RES_CODE.NO_ERROR;
        }

        /// <summary>
        /// Queries the system manager status on the startup address and plain port.
        /// COMMUNICATION_NOT_OPEN drops the notice; any other code is carried in m_nResCode of a
        /// MANAGEMENTINFO update that holds only the management object. The SSL port read here goes
        /// into a local, not into serverSSLPort.
        /// </summary>
        public int NotifyDbSslChange(ALREDOR_CMS_DB_UPDATE pDBUpdateInfo)
        {
            uint retcode = 0;
            ushort ssl_port_temp = 0;
            string systemVersion_temp = "";
            string langValue = "";
            retcode = (uint)webServiceManager.GetSystemManagerStatus(serverIP, serverPort, ref ssl_port_temp, ref systemVersion_temp, ref langValue);
            if (retcode == (uint)DataStructure.RES_CODE.COMMUNICATION_NOT_OPEN)
            {
                return (int)DataStructure.RES_CODE.NO_ERROR;
            }


            DataStructure.EventObj EvtObj = new DataStructure.EventObj();
            DataStructure.Channels.Domain mgmt = new DataStructure.Channels.Domain(Guid.Empty, Guid.Empty);
            DataStructure.Channels.ClientConfig clientConfig = new DataStructure.Channels.ClientConfig(Guid.Empty, Guid.Empty);
            DataStructure.Channels.GISServerInfo gisServerInfo = new DataStructure.Channels.GISServerInfo();

            DomainStubModel domainStubModel = new DomainStubModel();
            int ret = webServiceManager.SelectDomain(ref domainStubModel);
            ObjectConverter.converterManagementServer(domainStubModel, ref mgmt, ref clientConfig, ref gisServerInfo);

            EvtObj.m_nResCode = (DataStructure.RES_CODE)(int)retcode;
            EvtObj.m_lstData.Add(mgmt);
            EvtObj.m_nCommand = DataStructure.EVENT_TYPE.UPDATE_OBJECT;
            EvtObj.m_nSubCommand = DataStructure.SUB_EVENT_TYPE.MANAGEMENTINFO;
            OnEvent(EvtObj);

            return (int)DataStructure.RES_CODE.NO_ERROR;
        }

        public int NotifyFederationChange(ALREDOR_CMS_DB_UPDATE pDBUpdateInfo)
        {
            // Failover 를 지원하는 모델에서만 실행.
            if (dataCenter.ModelType == DataStructure.MODEL_TYPE.MULTI_MGMT || DataStructure.CommUtil.GetModelType() == DataStructure.MODEL_TYPE.CLOUD)
            {
                // For MULTI_MGMT data centers or a CLOUD install, the first notice while not
                // paused sends INITIALIZE_DB with NEED_SRB_UPDATE and pauses. Later notices while
                // paused are ignored, so only one reinitialise request goes out.
                if (DataStructure.SERVICE_STATUS.PAUSE != m_nStatus)
                {
                    DataStructure.EventObj EvtObj = new DataStructure.EventObj();

                    EvtObj.m_nCommand = DataStructure.EVENT_TYPE.INITIALIZE_DB;
                    EvtObj.m_Uuid = new Guid(pDBUpdateInfo.uid);

                    EvtObj.m_nParam = ServiceSinkConnected;
                    EvtObj.m_nResCode = DataStructure.RES_CODE.NEED_SRB_UPDATE;
                    m_nStatus = DataStructure.SERVICE_STATUS.PAUSE;
                    return OnEvent(EvtObj);
                }
            }

            return (int)DataStructure.RES_CODE.NO_ERROR;
        }

        public int NotifyFederationConnect(ALREDOR_CMS_DB_UPDATE pDBUpdateInfo)
        {
            // CLOUD only. Sends ADD_OBJECT FEDERATION_SITE_LIST with every federation site except
            // the management uuid. With isLocalServerOnly, no list is fetched and the event goes
            // out empty.
            if (dataCenter.ModelType == DataStructure.MODEL_TYPE.CLOUD)
            {
                DataStructure.EventObj EvtObj = new DataStructure.EventObj();
                if (!ParseGuid(pDBUpdateInfo, ref EvtObj)) return (int)DataStructure.RES_CODE.NO_ERROR;

                EvtObj.m_nParam = ServiceSinkConnected;
                EvtObj.m_nCommand = DataStructure.EVENT_TYPE.ADD_OBJECT;
                EvtObj.m_nSubCommand = DataStructure.SUB_EVENT_TYPE.FEDERATION_SITE_LIST;

                Guid siteGuid = new Guid(pDBUpdateInfo.uid);


                List<BaseObj> lstBaseObj = new List<BaseObj>();

                List<BaseObj> siteList = !isLocalServerOnly ? webServiceManager.GetFederationSiteList() : null;

                // 관리서버는 add하지 않음.
                if (siteList != null)
                {
                    foreach (BaseObj site in siteList)
                    {
                        if (site.Uuid != DataStructure.DEF_VALUE.DEFAULT_MGMT_UID)
                        {
                            EvtObj.m_lstData.Add(site);
                        }
                    }
                }

                return OnEvent(EvtObj);
            }

            return (int)DataStructure.RES_CODE.NO_ERROR;
        }

        public int NotifyFederationDisconnect(ALREDOR_CMS_DB_UPDATE pDBUpdateInfo)
        {
            // CLOUD only; the event names the federation site to remove by the notice's uid.
            if (dataCenter.ModelType == DataStructure.MODEL_TYPE.CLOUD)
            {
                DataStructure.EventObj EvtObj = new DataStructure.EventObj();
                if (!ParseGuid(pDBUpdateInfo, ref EvtObj)) return (int)DataStructure.RES_CODE.NO_ERROR;

                EvtObj.m_nParam = ServiceSinkConnected;
                EvtObj.m_nCommand = DataStructure.EVENT_TYPE.DELETE_OBJECT;
                EvtObj.m_nSubCommand = DataStructure.SUB_EVENT_TYPE.FEDERATION_SITE_LIST;
                EvtObj.m_Uuid = new Guid(pDBUpdateInfo.uid);

                return OnEvent(EvtObj);
            }

            return (int)DataStructure.RES_CODE.NO_ERROR;
        }


        /// <summary>
        /// Copies each unit's failover status and failover parent onto the objects already in
        /// DataCenter, then sends those objects, plus every channel under each recorder, in one
        /// UPDATE_OBJECT. The sub-command is FAILOVER_RESTORE when the overall status is ACTIVE and
        /// FAILOVER_ACTIVATE for any other value. Units with a null guid or unknown to DataCenter
        /// are skipped, and no event goes out if nothing matched.
        /// </summary>
        public int NotifyFailOverAction(DataStructure.FAILOVER_STATUS failOverStatus, List<FailUnit> ltFailUnit)
        {
            DataStructure.EventObj EvtObj = new DataStructure.EventObj(DataStructure.EVENT_TYPE.UPDATE_OBJECT);

            foreach (FailUnit oneUnit in ltFailUnit)
            {
                if (oneUnit.unitGuid == null)
                {
                    continue;
                }

                // unitGuid must be a valid guid string; Guid.Parse throws otherwise.
                BaseUnit BaseUnit = dataCenter.GetChannel(Guid.Parse(oneUnit.unitGuid));

                if (BaseUnit != null)
                {
                    BaseUnit.FailoverStatus = (DataStructure.FAILOVER_STATUS)oneUnit.failOver;

                    if (oneUnit.failOverParentGuid == null || oneUnit.failOverParentGuid == "") // 메시지 스펙에 parent가 null인 경우 빈값으로 오는 것으로 확인됨
                    {
                        BaseUnit.FailOverParentGuid = Guid.Empty;
                    }
                    else
                    {
                        BaseUnit.FailOverParentGuid = Guid.Parse(oneUnit.failOverParentGuid);
                    }
                    
                    EvtObj.m_lstData.Add(BaseUnit);

                    // Failover 발생 시 UM,CM 에서 device > component > unit Info 처리.
                    if (BaseUnit is DataStructure.Channels.Recorder)
                    {
                        List<BaseUnit> chList = dataCenter.GetChannelsByParentUuid(BaseUnit.Uuid);
                        EvtObj.m_lstData.AddRange(chList.Cast<BaseObj>().ToList());
                    }
                }
            }

            if (failOverStatus == DataStructure.FAILOVER_STATUS.ACTIVE)
            {
                EvtObj.m_nSubCommand = DataStructure.SUB_EVENT_TYPE.FAILOVER_RESTORE;
            }
            else
            {
                EvtObj.m_nSubCommand = DataStructure.SUB_EVENT_TYPE.FAILOVER_ACTIVATE;
            }


            if (EvtObj.m_lstData.Count == 0)
                return (int)DataStructure.RES_CODE.NO_ERROR;

            return OnEvent(EvtObj);
        }

        #region Message queue rework (new)
        /// <summary>
        /// In MULTI_MGMT, every non-null message, whatever its operation, becomes a reinitialise
        /// request with NEED_SRB_UPDATE. Otherwise only DELETE_FEDERATION_UPLINK_PROGRESS produces
        /// an event, which removes the federation site named first in siteUidList.
        /// </summary>
        public int NotifyChildFederationAssginUpdate(MessageQueueManager.AlredorChildFederationAssignUpdateMsg pDBUpdateInfo)
        {
            if (pDBUpdateInfo == null) return (int)DataStructure.RES_CODE.NO_ERROR;

            DataStructure.EventObj EvtObj = new DataStructure.EventObj();
            EvtObj.m_nParam = ServiceSinkConnected;
            if (dataCenter.ModelType == DataStructure.MODEL_TYPE.MULTI_MGMT)
            {
                EvtObj.m_nCommand = DataStructure.EVENT_TYPE.INITIALIZE_DB;
                EvtObj.m_Uuid = new Guid();
                EvtObj.m_nResCode = DataStructure.RES_CODE.NEED_SRB_UPDATE;
                return OnEvent(EvtObj);
            }

            int operation = pDBUpdateInfo.operation;
            if (pDBUpdateInfo.operation == (int)CMS_DB_UPDATE_OPERATION_TYPE.DB_FEDERATION_ASSIGN_UPDATE)
            {
                // New server channel mapping
                if (pDBUpdateInfo.parentUidList.Count == 0 && pDBUpdateInfo.externalParentUudList.Count == 0) return (int)DataStructure.RES_CODE.NO_ERROR;
                List<Guid> parentUidList = new List<Guid>();
                for (int i = 0; i < pDBUpdateInfo.parentUidList.Count; i++)
                {
                    parentUidList.Add(new Guid(pDBUpdateInfo.parentUidList[i]));
                }

                List<Guid> externalParentUidList = new List<Guid>();
                for (int i = 0; i < pDBUpdateInfo.externalParentUudList.Count; i++)
                {
                    externalParentUidList.Add(new Guid(pDBUpdateInfo.externalParentUudList[i]));
                }
            }
            else if (pDBUpdateInfo.operation == (int)CMS_DB_UPDATE_OPERATION_TYPE.DB_DELETE_FEDERATION_UPLINK_PROGRESS)
            {
                // for mgmt server
                if (pDBUpdateInfo.siteUidList != null && pDBUpdateInfo.siteUidList.Count > 0)
                {
                    Guid siteGuid = new Guid(pDBUpdateInfo.siteUidList[0]);
                    EvtObj.m_nCommand = DataStructure.EVENT_TYPE.DELETE_OBJECT;
                    EvtObj.m_nSubCommand = DataStructure.SUB_EVENT_TYPE.FEDERATION_SITE_LIST;
                    EvtObj.m_Uuid = siteGuid;
                    return OnEvent(EvtObj);
                }
            }

            return (int)DataStructure.RES_CODE.NO_ERROR;
        }

        /// <summary>
        /// Raises FORCE_RESTART with the SRB-update sub-command and returns NO_ERROR whatever
        /// OnEvent reports.
        /// </summary>
        public int NotifyForceRestart(string strMsg)
        {

            DataStructure.EventObj EvtObj = new DataStructure.EventObj(DataStructure.EVENT_TYPE.FORCE_RESTART,
                DataStructure.SUB_EVENT_TYPE.FORCE_RESTART_SRB_UPDATE);

            OnEvent(EvtObj);

            return (int)DataStructure.RES_CODE.NO_ERROR;
        }

        /// <summary>
        /// Replaces in place the ordering list of the site named by the first entry, treating every
        /// entry as part of that site. An empty list or an unknown site changes nothing. The
        /// SITE_ORDERING update carries the changed site object and no m_nParam.
        /// </summary>
        [Obsolete]
        public void NotifyOrdering(List<DataStructure.ordering> orderingList)
        {
            if (orderingList.Count == 0)
                return;

            DataStructure.Site siteUnit = (DataStructure.Site)dataCenter.GetChannel(new Guid(orderingList[0].site_id));

            if (siteUnit == null)
            {
                return;
            }

            List<DataStructure.Site.Ordering> lstOrdering = new List<DataStructure.Site.Ordering>();

            for (int i = 0; i < orderingList.Count; i++)
            {
                DataStructure.Site.Ordering item = new DataStructure.Site.Ordering();
                item.m_nDeviceID = new Guid(orderingList[i].component_id);
                item.m_nOrderingNumber = (uint)orderingList[i].ordering_num;

                lstOrdering.Add(item);
            }

            siteUnit.m_lstOrdering.Clear();
            siteUnit.m_lstOrdering.AddRange(lstOrdering);

            DataStructure.EventObj EvtObj1 = new DataStructure.EventObj(DataStructure.EVENT_TYPE.UPDATE_OBJECT, DataStructure.SUB_EVENT_TYPE.SITE_ORDERING);
            EvtObj1.m_lstData.Add(siteUnit);
            OnEvent(EvtObj1);
        }

        /// <summary>
        /// An empty assignment list is logged and ignored. CREATE and DELETE are handled; other
        /// CRUD values are only logged, and the handlers' return values are not passed on.
        /// </summary>
        public int NotifyUserGroupAssignUpdate(DataStructure.UserGroupAssignMessage userGroupAssign)
        {
            int nCrudTypeValue = userGroupAssign.crudOperation;
            logger.Infof("[{0}] NotifyUserGroupAssignUpdate  : Type({1})", dataCenter.ModelType, (ASSIGN_NOTIFICATION_TYPE)userGroupAssign.crudOperation);

            if(userGroupAssign.assignMessageList.Count == 0)
            {
                logger.Infof("[{0}] NotifyUserGroupAssignUpdate  : Type({1}) userGroupAssign.assignMessageList.Count == 0 return", dataCenter.ModelType, (ASSIGN_NOTIFICATION_TYPE)userGroupAssign.crudOperation);
                return (int)DataStructure.RES_CODE.NO_ERROR;
            }

            if (userGroupAssign.crudOperation == (int)ASSIGN_NOTIFICATION_TYPE.CREATE)
            {
                AddNotifyUserGroupChannelMapping(userGroupAssign);
            }
            else if (userGroupAssign.crudOperation == (int)ASSIGN_NOTIFICATION_TYPE.DELETE)
            {
                DeleteNotifyUserGroupChannelMapping(userGroupAssign);
            }

            return (int)DataStructure.RES_CODE.NO_ERROR;
        }


        /// <summary>
        /// Collects the distinct recorder guids and a channel-to-recorder map, fetches those
        /// recorders and their listed channels, and keeps only units DataCenter does not have yet.
        /// The group's assignment-table update goes out first, then the new objects, then
        /// DRAW_SITE_TREE. The user group comes from the first message only, so a message is
        /// expected to cover a single group.
        /// </summary>
        public int AddNotifyUserGroupChannelMapping(DataStructure.UserGroupAssignMessage userGroupAssign)
        {
            logger.Infof("[{0}] AddNotifyUserGroupChannelMapping() ", DataCenter.ModelType);
            SortedSet<Guid> recorderSet = new SortedSet<Guid>();
            Dictionary<Guid, Guid> channelComponenetMapping = new Dictionary<Guid, Guid>();
            // Example: entries (A under R1), (B under R1) and (C under R2) give recorderSet {R1,
            // R2} and map A to R1, B to R1 and C to R2. A channel listed twice keeps its first
            // recorder.
            foreach (var info in userGroupAssign.assignMessageList)
            {
                Guid channelGuid = new Guid(info.channelGuid);
                Guid componentGuid = new Guid(info.parentGuid);
                if (!recorderSet.Contains(componentGuid))
                {
                    recorderSet.Add(componentGuid);
                }

                if (!channelComponenetMapping.ContainsKey(channelGuid))
                    channelComponenetMapping.Add(channelGuid, componentGuid);
            }

            DataStructure.EventObj EvtObjR = new DataStructure.EventObj(DataStructure.EVENT_TYPE.ADD_OBJECT, DataStructure.SUB_EVENT_TYPE.RECORDER_CONFIG);
            EvtObjR.m_nParam = ServiceSinkConnected;
            DataStructure.EventObj EvtObjC = new DataStructure.EventObj(DataStructure.EVENT_TYPE.ADD_OBJECT, DataStructure.SUB_EVENT_TYPE.CAMERA_CONFIG);
            EvtObjC.m_nParam = ServiceSinkConnected;

            if (recorderSet.Count > 0)
            {
                // send new component and channel infomation
                List<BaseObj> ltUnit = GetUnitsByRecorderGuidList(channelComponenetMapping, recorderSet.ToList());
                if (ltUnit != null)
                {
                    foreach (var unit in ltUnit)
                    {
                        // Units already in DataCenter are not announced again; they still appear
                        // in the assignment table below.
                        if (dataCenter.GetChannel(unit.Uuid) == null)
                        {
                            // New recorders go to the RECORDER_CONFIG event and every other new
                            // unit to the CAMERA_CONFIG event.
                            if (unit is BaseUnit && ((BaseUnit)unit).ChannelType == DataStructure.CHANNEL_TYPE.RECORDER)
                            {
                                EvtObjR.m_lstData.Add(unit);
                            }
                            else
                            {
                                EvtObjC.m_lstData.Add(unit);
                            }
                        }
                    }
                }
                else
                {
                    logger.Error("MESSAGE : Device + Camera + Alarm Info Loading fail!!!");
                }
            }

            // update site/user channel table
            DataStructure.EventObj EvtObj = new DataStructure.EventObj(DataStructure.EVENT_TYPE.UPDATE_OBJECT, DataStructure.SUB_EVENT_TYPE.USERGROUP_ASSIGN_TABLE);
            EvtObj.m_nParam = ServiceSinkConnected;
            DataStructure.Control.SiteTableInfo siteTableInfo = new DataStructure.Control.SiteTableInfo();
            Guid userGroupGuid = Guid.Empty;
            Guid.TryParse(userGroupAssign.assignMessageList[0].userGroupGuid, out userGroupGuid);
            siteTableInfo.Uuid = userGroupGuid;
            siteTableInfo.Operation = DataStructure.Control.SiteTableInfo.OPERATION.ADD_CHANNEL;

            foreach (var info in userGroupAssign.assignMessageList)
            {
                DataStructure.Control.SiteTableInfo.ChannelAssignInfo assignInfo = new DataStructure.Control.SiteTableInfo.ChannelAssignInfo();
                assignInfo.ChannelNodeGuid = new Guid(info.channelGuid);
                assignInfo.SiteGuid = new Guid(info.siteGuid);
                // The channel type comes from DataCenter, or else from the channel just fetched
                // into the CAMERA_CONFIG list.
                var tempBaseUnit = dataCenter.GetChannel(assignInfo.ChannelNodeGuid);
                if (tempBaseUnit != null)
                {
                    assignInfo.ChannelType = tempBaseUnit.ChannelType;
                }
                else
                {
                    assignInfo.ChannelType = ((BaseUnit)EvtObjC.m_lstData.Find(new Predicate<BaseObj>(c => c.Uuid == assignInfo.ChannelNodeGuid))).ChannelType;
                }
                siteTableInfo.ChannelNodeList.Add(assignInfo);
            }

            EvtObj.m_lstData.Add(siteTableInfo);
            logger.Infof("[{0}] AddNotifyUserGroupChannelMapping() - Send UPDATE_OBJECT,USERGROUP_ASSIGN_TABLE ", DataCenter.ModelType);

            OnEvent(EvtObj);

            // If there is any new recorder, recorders and channels go out together in one
            // RECORDER_CONFIG add, recorders first. Otherwise the CAMERA_CONFIG add is sent, even
            // when its list is empty.
            if (EvtObjR.m_lstData.Count > 0)
            {
                EvtObjR.m_lstData.AddRange(EvtObjC.m_lstData);
                OnEvent(EvtObjR);
            }
            else
            {
                OnEvent(EvtObjC);
            }
           
            logger.Infof("[{0}] AddNotifyUserGroupChannelMapping() - Send DRAW_SITE_TREE", DataCenter.ModelType);

            DataStructure.EventObj EvtObj2 = new DataStructure.EventObj(DataStructure.EVENT_TYPE.DRAW_SITE_TREE);
            EvtObj2.m_nParam = ServiceSinkConnected;
            OnEvent(EvtObj2);

            return (int)DataStructure.RES_CODE.NO_ERROR;
        }

        /// <summary>
        /// Removes the listed channels from the group's assignment table, taking the group from the
        /// first message. Outside MULTI_MGMT it also deletes the channels and any recorder left
        /// with no channel. Deleted recorders go out in one RECORDER_CONFIG delete and their
        /// channels are taken out of the channel delete, so only the remaining channels are deleted
        /// one by one. DRAW_SITE_TREE follows.
        /// </summary>
        public int DeleteNotifyUserGroupChannelMapping(DataStructure.UserGroupAssignMessage userGroupAssign)
        {
            logger.Infof("[{0}] DeleteNotifyUserGroupChannelMapping() ", DataCenter.ModelType);
            if (userGroupAssign.assignMessageList == null)
            {
                logger.Error("[ERROR] DeleteNotifyUserGroupChannelMapping() userGroupAssign.assignMessageList == null");
                return (int)DataStructure.RES_CODE.NO_ERROR;
            }

            SortedSet<Guid> recorderSet = new SortedSet<Guid>();

            foreach (var info in userGroupAssign.assignMessageList)
            {
                Guid channelGuid = new Guid(info.channelGuid);
                Guid componentGuid = new Guid(info.parentGuid);
                if (!recorderSet.Contains(componentGuid))
                {
                    recorderSet.Add(componentGuid);
                }
            }

            DataStructure.EventObj EvtObj = new DataStructure.EventObj(DataStructure.EVENT_TYPE.UPDATE_OBJECT, DataStructure.SUB_EVENT_TYPE.USERGROUP_ASSIGN_TABLE);
            DataStructure.Control.SiteTableInfo siteTableInfo = new DataStructure.Control.SiteTableInfo();
            Guid userGroupGuid = Guid.Empty;
            Guid.TryParse(userGroupAssign.assignMessageList[0].userGroupGuid, out userGroupGuid);
            siteTableInfo.Uuid = userGroupGuid;
            siteTableInfo.Operation = DataStructure.Control.SiteTableInfo.OPERATION.REMOVE_CHANNEL;

            foreach (var info in userGroupAssign.assignMessageList)
            {
                DataStructure.Control.SiteTableInfo.ChannelAssignInfo assignInfo = new DataStructure.Control.SiteTableInfo.ChannelAssignInfo();
                Guid channelGuid = new Guid(info.channelGuid);
                assignInfo.ChannelNodeGuid = channelGuid;
                siteTableInfo.ChannelNodeList.Add(assignInfo);
            }

            logger.Infof("[{0}] DeleteNotifyUserGroupChannelMapping() - Send UPDATE_OBJECT, USERGROUP_ASSIGN_TABLE", DataCenter.ModelType);
            EvtObj.m_lstData.Add(siteTableInfo);

            EvtObj.m_nParam = ServiceSinkConnected;
            OnEvent(EvtObj);


            // In MULTI_MGMT only the assignment table changes; no objects are deleted and the tree
            // is not redrawn.
            if (dataCenter.ModelType == DataStructure.MODEL_TYPE.MULTI_MGMT)
            {
                return (int)DataStructure.RES_CODE.NO_ERROR;
            }
            // find delete compoent, and send DeleteNotify
            DataStructure.EventObj EvtObj2 = new DataStructure.EventObj(DataStructure.EVENT_TYPE.DELETE_OBJECT, DataStructure.SUB_EVENT_TYPE.CAMERA_CONFIG);
            EvtObj2.m_nParam = ServiceSinkConnected;
            foreach (var info in userGroupAssign.assignMessageList)
            {
                Guid channelGuid = new Guid(info.channelGuid);
                // Delete entries carry only the uuid, with type UNDEFINED and parent Guid.Empty.
                EvtObj2.m_lstData.Add(new DataStructure.Channels.BaseChannel(channelGuid, Guid.Empty, DataStructure.CHANNEL_TYPE.UNDEFINED));
            }

            // delete component from site/userGroup/channel table
            var deleteComponentSet = new SortedSet<Guid>();
            foreach (Guid component in recorderSet)
            {
                List<BaseUnit> lst = new List<BaseUnit>();
                // Remaining channels are compared as strings, so the message's channelGuid must be
                // in Guid.ToString() form to be removed. Example: R1 has A and B; removing A and B
                // empties the set and R1 is deleted, while removing only A leaves B and R1 stays.
                SortedSet<string> channels = new SortedSet<string>();
                dataCenter.GetSubChannels(component, ref lst);
                foreach (var temp in lst)
                {
                    channels.Add(temp.Uuid.ToString());
                }
                foreach (var changedChannel in userGroupAssign.assignMessageList)
                {
                    channels.Remove(changedChannel.channelGuid);
                }

                if (channels.Count == 0)
                {
                    deleteComponentSet.Add(component);
                }
            }
            if (deleteComponentSet != null && deleteComponentSet.Count > 0)
            {
                DataStructure.EventObj EvtObj3 = new DataStructure.EventObj(DataStructure.EVENT_TYPE.DELETE_OBJECT, DataStructure.SUB_EVENT_TYPE.RECORDER_CONFIG);
                EvtObj3.m_nParam = ServiceSinkConnected;
                for (int i = 0; i < deleteComponentSet.Count; i++)
                {
                    BaseUnit tempUnit = DataCenter.GetChannel(deleteComponentSet.ElementAt(i));
                    // VIRTUAL_MULTI_MEDIA recorders are never deleted here, and their channels
                    // stay in the channel delete.
                    if (tempUnit != null && tempUnit is DataStructure.Channels.Recorder && ((DataStructure.Channels.Recorder)tempUnit).RecorderType == DataStructure.Channels.RECORDER_TYPE.VIRTUAL_MULTI_MEDIA)
                    {
                        continue;
                    }

                    DataStructure.Channels.Recorder responseDevice = new DataStructure.Channels.Recorder(deleteComponentSet.ElementAt(i), Guid.Empty, default(DataStructure.Channels.RECORDER_TYPE));
                    EvtObj3.m_lstData.Add(responseDevice);

                    List<BaseUnit> subUnits = new List<BaseUnit>();
                    dataCenter.GetSubChannels(deleteComponentSet.ElementAt(i), ref subUnits);

                    if (subUnits != null && subUnits.Count > 0)
                    {
                        // Channels of a recorder being deleted are dropped from the channel
                        // delete, leaving them to the recorder delete.
                        EvtObj2.m_lstData.RemoveAll(
                              item => subUnits.Find(
                              subunit => subunit.Uuid == item.Uuid) != null);
                    }
                }
                // The event uuid is the smallest guid in the sorted set, even when that recorder
                // was skipped above.
                EvtObj3.m_Uuid = deleteComponentSet.ElementAt(0);
                if (EvtObj3.m_lstData.Count > 0)
                {
                    logger.Infof("[{0}] DeleteNotifyUserGroupChannelMapping() - Send DELETE_OBJECT, DEVICE", DataCenter.ModelType);
                    OnEvent(EvtObj3);
                }
            }
            if (EvtObj2.m_lstData.Count > 0)
            {
                // The channel delete is keyed by its first remaining entry.
                EvtObj2.m_Uuid = EvtObj2.m_lstData[0].Uuid;
                OnEvent(EvtObj2);
            }

            logger.Infof("[{0}] DeleteNotifyUserGroupChannelMapping() - Send DRAW_SITE_TREE", DataCenter.ModelType);

            DataStructure.EventObj EvtObj4 = new DataStructure.EventObj(DataStructure.EVENT_TYPE.DRAW_SITE_TREE);
            EvtObj4.m_nParam = ServiceSinkConnected;
            OnEvent(EvtObj4);

            return (int)DataStructure.RES_CODE.NO_ERROR;
        }

        /// <summary>
        /// Called once per user group. If the group's table has no node for the site, only the
        /// default site table is told to remove it and nothing else is sent. Otherwise the site's
        /// direct children drive the rest: the site is removed from the group's table and the
        /// default table, recorders left with no channel are deleted, and the tree is redrawn.
        /// </summary>
        public int DeleteSiteNotify(Guid removeSiteGuid, Guid userGroupGuid)
        {
            DataStructure.Channels.SiteTable userGroupSiteTable = dataCenter.GetSiteTable(userGroupGuid);
            DataStructure.Channels.SiteTable.ChannelNode removeSite = userGroupSiteTable.GetNode(removeSiteGuid);
            if (removeSite == null)
            {
                DataStructure.EventObj EvtObjSite = new DataStructure.EventObj(DataStructure.EVENT_TYPE.UPDATE_OBJECT, DataStructure.SUB_EVENT_TYPE.SITE_HIERARCHICAL_PATH);
                EvtObjSite.m_nParam = ServiceSinkConnected;
                DataStructure.Control.SiteTableInfo siteTableInfo = new DataStructure.Control.SiteTableInfo();
                siteTableInfo.Uuid = DataStructure.DEF_VALUE.DEFAULT_SITE_UID;
                siteTableInfo.Operation = DataStructure.Control.SiteTableInfo.OPERATION.REMOVE_CHANNEL;
                DataStructure.Control.SiteTableInfo.ChannelAssignInfo assignInfo = new DataStructure.Control.SiteTableInfo.ChannelAssignInfo();
                assignInfo.ChannelNodeGuid = removeSiteGuid;
                siteTableInfo.ChannelNodeList.Add(assignInfo);
                EvtObjSite.m_lstData.Add(siteTableInfo);
                OnEvent(EvtObjSite);
                return (int)DataStructure.RES_CODE.NO_ERROR;
            }

            List<DataStructure.Channels.SiteTable.ChannelNode> children = removeSite.m_lstChild;

            var deletedNodeSet = new SortedSet<Guid>();

            foreach (var node in children)
            {
                deletedNodeSet.Add(node.m_Uuid);
            }

            Dictionary<Guid, SortedSet<Guid>> usergroupChannels = new Dictionary<Guid, SortedSet<Guid>>();
            // Each parent is evaluated once. Example: a site holding channels A and B of recorder
            // R, which also has C, leaves R with {C}, so R stays; if R had only A and B, its set
            // is empty and R is deleted.
            foreach (var deletedNode in deletedNodeSet)
            {
                BaseUnit parentNode = dataCenter.GetParentChannel(deletedNode);
                if (parentNode != null)
                {
                    if (!usergroupChannels.ContainsKey(parentNode.Uuid))
                    {
                        SortedSet<Guid> sortedSet = new SortedSet<Guid>();
                        List<BaseUnit> lst = new List<BaseUnit>();
                        dataCenter.GetSubChannels(parentNode.Uuid, ref lst);
                        foreach (var unit in lst)
                        {
                            if (!deletedNodeSet.Contains(unit.Uuid))
                                sortedSet.Add(unit.Uuid);
                        }

                        usergroupChannels[parentNode.Uuid] = sortedSet;
                    }
                }
            }

            // find delete compoent, and send DeleteNotify
            List<Guid> deleteComponentList = new List<Guid>();
            foreach (var channel in usergroupChannels.Keys.ToList())
            {
                if (usergroupChannels[channel].Count == 0)
                {
                    deleteComponentList.Add(channel);
                }
            }

            DataStructure.Control.SiteTableInfo siteTableInfoTemp = new DataStructure.Control.SiteTableInfo();
            siteTableInfoTemp.Operation = DataStructure.Control.SiteTableInfo.OPERATION.REMOVE_CHANNEL;
            DataStructure.Control.SiteTableInfo.ChannelAssignInfo assignInfoTemp = new DataStructure.Control.SiteTableInfo.ChannelAssignInfo();
            assignInfoTemp.ChannelNodeGuid = removeSiteGuid;
            siteTableInfoTemp.ChannelNodeList.Add(assignInfoTemp);

            DataStructure.EventObj EvtObj = new DataStructure.EventObj(DataStructure.EVENT_TYPE.UPDATE_OBJECT, DataStructure.SUB_EVENT_TYPE.USERGROUP_ASSIGN_TABLE);
            EvtObj.m_nParam = ServiceSinkConnected;
            // One SiteTableInfo serves two events: it is sent with the group's uuid, then its Uuid
            // is switched to the default site and the same object is sent again.
            siteTableInfoTemp.Uuid = userGroupGuid;
            EvtObj.m_lstData.Add(siteTableInfoTemp);
            OnEvent(EvtObj);

            DataStructure.EventObj EvtObj1 = new DataStructure.EventObj(DataStructure.EVENT_TYPE.UPDATE_OBJECT, DataStructure.SUB_EVENT_TYPE.SITE_HIERARCHICAL_PATH);
            EvtObj1.m_nParam = ServiceSinkConnected;
            siteTableInfoTemp.Uuid = DataStructure.DEF_VALUE.DEFAULT_SITE_UID;
            EvtObj1.m_lstData.Add(siteTableInfoTemp);
            OnEvent(EvtObj1);

            if (deleteComponentList.Count > 0)
            {
                DataStructure.EventObj EvtObj3 = new DataStructure.EventObj(DataStructure.EVENT_TYPE.DELETE_OBJECT, DataStructure.SUB_EVENT_TYPE.RECORDER_CONFIG);
                EvtObj3.m_nParam = ServiceSinkConnected;
                // The event uuid is the first parent found with no channels left.
                EvtObj3.m_Uuid = deleteComponentList[0];
                for (int i = 0; i < deleteComponentList.Count; i++)
                {
                    DataStructure.Channels.Recorder responseDevice = new DataStructure.Channels.Recorder(deleteComponentList[i], Guid.Empty, default(DataStructure.Channels.RECORDER_TYPE));
                    EvtObj3.m_lstData.Add(responseDevice);
                }
                OnEvent(EvtObj3);
            }

            DataStructure.EventObj EvtObj4 = new DataStructure.EventObj(DataStructure.EVENT_TYPE.DRAW_SITE_TREE);
            EvtObj4.m_nParam = ServiceSinkConnected;
            OnEvent(EvtObj4);
            return (int)DataStructure.RES_CODE.NO_ERROR;
        }
        /// <summary>
        /// Removes every sub-channel of the recorder from the group's assignment table and from the
        /// default site table, sharing one SiteTableInfo as DeleteSiteNotify does, deletes the
        /// recorder, and redraws the tree. It is called once per user group, so the delete and the
        /// redraw repeat for each group.
        /// </summary>
        public int DeleteRecorderNotify(Guid removeRecorderGuid, Guid userGroupGuid)
        {
            List<BaseUnit> children = new List<BaseUnit>();
            dataCenter.GetSubChannels(removeRecorderGuid, ref children);

            DataStructure.Control.SiteTableInfo siteTableInfoTemp = new DataStructure.Control.SiteTableInfo();
            siteTableInfoTemp.Operation = DataStructure.Control.SiteTableInfo.OPERATION.REMOVE_CHANNEL;
            foreach (var node in children)
            {
                DataStructure.Control.SiteTableInfo.ChannelAssignInfo assignInfo = new DataStructure.Control.SiteTableInfo.ChannelAssignInfo();
                assignInfo.ChannelNodeGuid = node.Uuid;
                siteTableInfoTemp.ChannelNodeList.Add(assignInfo);
            }

            DataStructure.EventObj EvtObj = new DataStructure.EventObj(DataStructure.EVENT_TYPE.UPDATE_OBJECT, DataStructure.SUB_EVENT_TYPE.USERGROUP_ASSIGN_TABLE);
            EvtObj.m_nParam = ServiceSinkConnected;
            siteTableInfoTemp.Uuid = userGroupGuid;
            EvtObj.m_lstData.Add(siteTableInfoTemp);
            OnEvent(EvtObj);

            DataStructure.EventObj EvtObj1 = new DataStructure.EventObj(DataStructure.EVENT_TYPE.UPDATE_OBJECT, DataStructure.SUB_EVENT_TYPE.SITE_HIERARCHICAL_PATH);
            EvtObj1.m_nParam = ServiceSinkConnected;
            siteTableInfoTemp.Uuid = DataStructure.DEF_VALUE.DEFAULT_SITE_UID;
            EvtObj1.m_lstData.Add(siteTableInfoTemp);
            OnEvent(EvtObj1);

            DataStructure.EventObj EvtObj2 = new DataStructure.EventObj(DataStructure.EVENT_TYPE.DELETE_OBJECT, DataStructure.SUB_EVENT_TYPE.RECORDER_CONFIG);
            EvtObj2.m_nParam = ServiceSinkConnected;
            EvtObj2.m_Uuid = removeRecorderGuid;
            DataStructure.Channels.Recorder responseDevice = new DataStructure.Channels.Recorder(removeRecorderGuid, Guid.Empty, default(DataStructure.Channels.RECORDER_TYPE));
            EvtObj2.m_lstData.Add(responseDevice);
            OnEvent(EvtObj2);

            DataStructure.EventObj EvtObj3 = new DataStructure.EventObj(DataStructure.EVENT_TYPE.DRAW_SITE_TREE);
            EvtObj3.m_nParam = ServiceSinkConnected;
            OnEvent(EvtObj3);
            return (int)DataStructure.RES_CODE.NO_ERROR;
        }


        // Notify of db updates for multiple channels
        public void NotifyUpdateChannels(List<ALREDOR_CMS_DB_UPDATE> dbUpdateInfoList)
        {
            // Groups the changed channels by the server above each channel's recorder, fetches
            // each group in one request, and sends all converted channels in a single
            // UPDATE_OBJECT without setting a sub-command or m_nParam. Unknown channel types and
            // failed fetches are skipped, and the event is sent even when empty.
            DataStructure.EventObj EvtObj = new DataStructure.EventObj(DataStructure.EVENT_TYPE.UPDATE_OBJECT);

            // key : recording server guid or external site guid
            // value : list of channel guid to get
            Dictionary<Guid, List<Guid>> updateChannelMap = new Dictionary<Guid, List<Guid>>();

            foreach (ALREDOR_CMS_DB_UPDATE dbUpdateInfo in dbUpdateInfoList)
            {
                Guid channelGuid = new Guid(dbUpdateInfo.uid);
                Guid parentGuid = new Guid(dbUpdateInfo.parent_uid);
                // Example: X and Y under recorder R on server S, and Z under R2 on S, give one
                // entry for S with [X, Y, Z].
                Guid serverGuid = dataCenter.GetParentUuid(parentGuid);

                List<Guid> channelList = null;
                if (updateChannelMap.TryGetValue(serverGuid, out channelList) == false)
                {
                    channelList = new List<Guid>();
                    channelList.Add(channelGuid);

                    updateChannelMap.Add(serverGuid, channelList);
                }
                else
                {
                    channelList.Add(channelGuid);
                }
            }

            foreach (KeyValuePair<Guid, List<Guid>> pair in updateChannelMap)
            {
                List<ChannelStubModel> channelList = new List<ChannelStubModel>();

                HTTP_STATUS_CODE ret = webServiceManager.SelectChannelsWithServerGuid(pair.Key, pair.Value, ref channelList);

                if (ret == HTTP_STATUS_CODE.HTTP_OK && channelList != null)
                {
                    foreach (ChannelStubModel channelStub in channelList)
                    {
                        DataStructure.Channels.BaseChannel baseChannel = null;

                        if (channelStub.type == (long)DataStructure.UNIT_TYPE.CAMERA)
                        {
                            baseChannel = ObjectConverter.convertCamera(channelStub);
                        }
                        else if (channelStub.type == (long)DataStructure.UNIT_TYPE.SENSOR)
                        {
                            baseChannel = ObjectConverter.convertSensor(channelStub);
                        }
                        else if (channelStub.type == (long)DataStructure.UNIT_TYPE.RELAY)
                        {
                            baseChannel = ObjectConverter.convertRelay(channelStub);
                        }
                        else if (channelStub.type == (long)DataStructure.UNIT_TYPE.EPOS)
                        {
                            baseChannel = ObjectConverter.convertEpos(channelStub);
                        }

                        if (baseChannel != null)
                        {
                            EvtObj.m_lstData.Add(baseChannel);
                        }
                    }
                }
            }

            OnEvent(EvtObj);
        }

        /// <summary>
        /// 녹화 서버 목록을 받아 연결되어있는 카메라, 알람, EPOS 목록을 반환한다.
        /// </summary>
        /// <param name="channelComponentMapping"></param>
        /// <param name="componentGuidList"></param>
        /// <returns></returns>
        public List<BaseObj> GetUnitsByRecorderGuidList(Dictionary<Guid, Guid> channelComponentMapping, List<Guid> componentGuidList)
        {
            // Recorders come first in the result, then channels. Channels are requested per
            // server, the recorder's parent, and only channels present in the mapping are kept,
            // each reparented to its mapped recorder. A failed recorder fetch yields an empty
            // list, not null.
            List<BaseObj> ltUnit = new List<BaseObj>();
            Dictionary<Guid, List<Guid>> updateChannelMap = new Dictionary<Guid, List<Guid>>();

            //Get New Channel List
            List<ComponentStubModel> componentList = new List<ComponentStubModel>();
            int nReturn = (int)webServiceManager.SelectRecorders(componentGuidList, ref componentList);
            if (nReturn == (int)HTTP_STATUS_CODE.HTTP_OK && componentList != null)
            {
                foreach (ComponentStubModel componentStub in componentList)
                {


                    DataStructure.Channels.Recorder recorder = ObjectConverter.ConvertRecorder(componentStub);
                    ltUnit.Add(recorder);
                    // Example: a mapping of A and B to R1 and C to R2, both recorders on server S,
                    // builds one entry for S with [A, B, C].
                    var lstChannel = channelComponentMapping.Where(e => e.Value == recorder.Uuid).Select(e => e.Key).ToList();
                    if (lstChannel.Count > 0)
                    {
                        List<Guid> lstGuid = null;
                        if (!updateChannelMap.TryGetValue(recorder.ParentUuid, out lstGuid))
                        {
                            lstGuid = new List<Guid>();
                            lstGuid.AddRange(lstChannel);

                            updateChannelMap.Add(recorder.ParentUuid, lstGuid);
                        }
                        else
                        {
                            lstGuid.AddRange(lstChannel);
                        }
                    }
                }
            }
            foreach (KeyValuePair<Guid, List<Guid>> pair in updateChannelMap)
            {
                List<ChannelStubModel> channelList = new List<ChannelStubModel>();
                nReturn = (int)webServiceManager.SelectChannelsWithServerGuid(pair.Key, pair.Value, ref channelList);
                if (nReturn == (int)HTTP_STATUS_CODE.HTTP_OK && channelList != null)
                {

                    foreach (ChannelStubModel channelStub in channelList)
                    {
                        DataStructure.Channels.BaseChannel baseChannel = null;

                        if (channelStub.type == (long)DataStructure.UNIT_TYPE.CAMERA)
                        {
                            baseChannel = ObjectConverter.convertCamera(channelStub);
                        }
                        else if (channelStub.type == (long)DataStructure.UNIT_TYPE.SENSOR)
                        {
                            baseChannel = ObjectConverter.convertSensor(channelStub);
                        }
                        else if (channelStub.type == (long)DataStructure.UNIT_TYPE.RELAY)
                        {
                            baseChannel = ObjectConverter.convertRelay(channelStub);
                        }
                        else if (channelStub.type == (long)DataStructure.UNIT_TYPE.EPOS)
                        {
                           
                            baseChannel = ObjectConverter.convertEpos(channelStub);
                           
                        }

                        if (baseChannel != null)
                        {
                            // Channels the server returns but the mapping does not name are left
                            // out.
                            if (channelComponentMapping.ContainsKey(baseChannel.Uuid))
                            {
                                baseChannel.ParentUuid = channelComponentMapping[baseChannel.Uuid];
                                ltUnit.Add(baseChannel);
                            }
                        }
                    }
                }
            }

            return ltUnit;
        }

        #endregion

        public int AcceptRequest(ref RequestObj ReqObj)
        {
            return Request(ref ReqObj);
        }

        public int Req_ServiceStart(RequestObj ReqObj)
        {
            // A service already in INITIALIZE is stopped first and ends in INITIALIZE again; from
            // START, this also drops it to INITIALIZE and idles the heartbeat until the next
            // login.
            if (m_nStatus == DataStructure.SERVICE_STATUS.INITIALIZE) ServiceStop();

            ServiceStart();

            return OnResponseEx(ReqObj);
        }

        public int Req_ServiceStop(RequestObj ReqObj)
        {
            ServiceStop();

            return OnResponseEx(ReqObj);
        }

        public int Req_LogIn(RequestObj ReqObj)
        {
            // The response carries the first attempt's code. On failure, retries continue on the
            // login timer, and a later success is reported only as a LOGIN_COMPLETE event.
            ReqObj.m_nResCode = LoginRequest();
            if (ReqObj.m_nResCode != DataStructure.RES_CODE.SUCCESS) StartLoginTimer();

            return OnResponseEx(ReqObj);
        }
        /// <summary>
        /// A six-step handshake plus a certificate download that stops at the first failure. Steps
        /// 1, 2 and 4 return the server's code as is; the queue, domain, selector and certificate
        /// steps return COMMUNICATION_NOT_OPEN. Only full success sets START, which lets heartbeat
        /// rounds run.
        /// </summary>
        public DataStructure.RES_CODE LoginRequest()
        {
            string systemVersion = string.Empty;
            string langValue = string.Empty;

            // Every attempt starts from serverIP and serverPort, so a login after a Redirect that
            // found no gateway goes back to the configured manager.
            webServiceManager.SetWebServerInfo(serverIP, serverPort);

            // 1.
            int nReturn = webServiceManager.GetSystemManagerStatus(serverIP, serverPort, ref serverSSLPort, ref systemVersion, ref langValue);

            // Step 1 updates serverSSLPort by ref, so the heartbeat follows whatever SSL port the
            // manager reports.
            logger.Infof("*** STEP 1 : GetSystemManagerStatus : {0}", (DataStructure.RES_CODE)nReturn);

            if (nReturn != (int)DataStructure.RES_CODE.NO_ERROR)
            {
                return (DataStructure.RES_CODE)nReturn;
            }

            // 1-1. Check custom region
            if (langValue != null && langValue != string.Empty && langValue.Equals("ko_KR"))
            {
                logger.Infof("*** Locale {0}", langValue);
                // Set to 1 for a ko_KR locale and never set back here, so a later login with
                // another locale keeps it.
                DataStructure.INI_VALUE.nCustomRegion = 1;
            }

            // 2.
            Guid mgmtGuid = Guid.Empty;
            string sunapiPassword = string.Empty;
            nReturn = webServiceManager.GetComponentStatus(ref mgmtGuid, ref sunapiPassword);

            // Stored before the result is checked, so a failed step 2 still overwrites serverGuid
            // and the shared password.
            serverGuid = mgmtGuid.ToString();
            Config.SunapiServerPassword = sunapiPassword;

            logger.Infof("*** STEP 2 : GetComponentStatus : {0}", (DataStructure.RES_CODE)nReturn);
            if (nReturn != (int)DataStructure.RES_CODE.NO_ERROR)
            {
                return (DataStructure.RES_CODE)nReturn;
            }

            // 3.
            UInt32 nOutErrCode = 0;
            // Fills messageSessionID, which step 4 then sends.
            bool bSuccess = messageQueueManager.InitializeMessageQueue(serverIP, mqPort, ref messageSessionID, ref nOutErrCode);
            logger.Infof("*** STEP 3 : InitializeMessageQueue : {0}", bSuccess);
            if (bSuccess == false)
            {
                return DataStructure.RES_CODE.COMMUNICATION_NOT_OPEN;
            }

            // Kept for RecoverSession and RecoverSessionWithMessageQueue, which log in again with
            // it.
            encryptedObjectId = DataStructure.StrongPW.EncryptPassword(sunapiPassword);

            // 4.
            nReturn = webServiceManager.ComponentLogIn(serverGuid.ToString(), encryptedObjectId, messageSessionID, 4109u);
            logger.Infof("*** STEP 4 : ComponentLogIn : {0}", (DataStructure.RES_CODE)nReturn);
            if (nReturn != (int)DataStructure.RES_CODE.NO_ERROR)
            {
                return (DataStructure.RES_CODE)nReturn;
            }

            // 5.
            DomainStubModel domainStubModel = new DomainStubModel();
            nReturn = webServiceManager.SelectDomain(ref domainStubModel);
            logger.Infof("*** STEP 5 : SelectDomain : {0}", (DataStructure.RES_CODE)nReturn);
            // domainGuid is taken even when SelectDomain fails.
            domainGuid = domainStubModel.guid;
            if (nReturn != (int)DataStructure.RES_CODE.NO_ERROR)
            {
                return DataStructure.RES_CODE.COMMUNICATION_NOT_OPEN;
            }

            // 6.
            nReturn = messageQueueManager.AddSelector(serverGuid, domainGuid);
            logger.Infof("*** STEP 6 : AddSelector : {0}", (DataStructure.RES_CODE)nReturn);
            if (nReturn != (int)DataStructure.RES_CODE.NO_ERROR)
            {
                return DataStructure.RES_CODE.COMMUNICATION_NOT_OPEN;
            }

            // Saved as Cert.pfx relative to the process's current directory.
            HTTP_STATUS_CODE downSslRet = webServiceManager.DownloadSslCertificationFile(".\\Cert.pfx");

            if (downSslRet != HTTP_STATUS_CODE.HTTP_OK)
            {
                return DataStructure.RES_CODE.COMMUNICATION_NOT_OPEN;
            }

            // SUCCESS

            m_nStatus = DataStructure.SERVICE_STATUS.START;
            return DataStructure.RES_CODE.SUCCESS;
        }

        public int Req_GetObject(RequestObj ReqObj)
        {
            // Only ALL_NODE fills in data; other sub-commands are answered with the request
            // unchanged.
            if (ReqObj.m_nSubCommand == DataStructure.SUB_REQ_TYPE.ALL_NODE)
            {
                List<BaseObj> objs = GetAllObject();
                ReqObj.m_lstData.AddRange(objs);
            }

            return OnResponse(ReqObj);
        }

        public List<BaseObj> GetAllObject()
        {
            // Builds the full snapshot in a fixed order: management object, client config, GIS
            // info, user groups and then their users, federation sites, sites, site tables,
            // servers, then each server's recorders and channels. It also sets
            // DEF_VALUE.DEFAULT_MGMT_UID, LOCAL_SYSTEM_GUID, DEFAULT_SITE_UID and
            // externalComponentGuid, and later steps rely on those being set first.
            List<BaseObj> lstBaseObj = new List<BaseObj>();

            Guid mgmtGuid = Guid.Empty;
            DataStructure.Site topSite = null;
            DataStructure.Channels.Domain mgmt = new DataStructure.Channels.Domain(Guid.Empty, Guid.Empty);
            DataStructure.Channels.ClientConfig clientConfig = new DataStructure.Channels.ClientConfig(Guid.Empty, Guid.Empty);
            DataStructure.Channels.GISServerInfo gisServerInfo = new DataStructure.Channels.GISServerInfo();

            DomainStubModel domainStubModel = new DomainStubModel();
            int ret = webServiceManager.SelectDomain(ref domainStubModel);
            ObjectConverter.converterManagementServer(domainStubModel, ref mgmt, ref clientConfig, ref gisServerInfo);

            lstBaseObj.Add(mgmt);
            mgmtGuid = mgmt.Uuid;
            // Set before any later step reads it, including Redirect and the media-gateway
            // handlers.
            DataStructure.DEF_VALUE.DEFAULT_MGMT_UID = mgmt.Uuid;

            clientConfig.Uuid = DataStructure.DEF_VALUE.DEFAULT_CLIENTCONFIG_GUID;
            clientConfig.ParentUuid = mgmtGuid;
            lstBaseObj.Add(clientConfig);

            gisServerInfo.Uuid = DataStructure.DEF_VALUE.DEFAULT_GISSERVER_GUID;
            gisServerInfo.ParentUuid = mgmtGuid;
            lstBaseObj.Add(gisServerInfo);

            // usergroup configs
            List<BaseObj> lstUserGroup = null;
            List<BaseObj> lstUser = null;
            lstUserGroup = webServiceManager.SelectUserGroupList();

            if (lstUserGroup != null)
            {
                lstBaseObj.AddRange(lstUserGroup);
                foreach (DataStructure.Channels.UserGroup userGroup in lstUserGroup)
                {
                    lstUser = webServiceManager.SelectUserList(userGroup.Uuid);
                    if (lstUser != null) lstBaseObj.AddRange(lstUser);
                }
            }

            // Federation site configs
            try
            {
                List<BaseObj> siteList = null;
                if (!isLocalServerOnly)
                {
                    siteList = null;
                    siteList = webServiceManager.GetFederationSiteList();
                    if (siteList != null)
                    {
                        foreach (BaseObj site in siteList)
                        {
                            // The federation site without a parent is the local system. Its guid
                            // is needed below to pick the local external component server.
                            if (site.ParentUuid == Guid.Empty)
                            {
                                DataStructure.DEF_VALUE.LOCAL_SYSTEM_GUID = site.Uuid;
                            }

                            // Each federation entry is cast to FederationSiteInfo for logging. Any
                            // exception in this block is logged, and the snapshot continues
                            // without federation sites.
                            DataStructure.Channels.FederationSiteInfo federationSite = (DataStructure.Channels.FederationSiteInfo)site;
                            logger.Infof("[ ** Federation Site ** Name : {0}, IP : {1}, Port : {2}, Guid : {3}, MgmtGuid : {4}, ParentGuid : {5} ] ", federationSite.Name, federationSite.m_strServerIP, federationSite.m_nPortNum, federationSite.Uuid, federationSite.m_MgmtUuid, federationSite.ParentUuid);
                        }
                        lstBaseObj.AddRange(siteList);
                    }
                }
            }
            catch (Exception e)
            {
                logger.Errorf("[EXCEPTION] Get All Object V2 (Federation) Fail : " + e.Message);
            }

            List<BaseObj> lstSite = webServiceManager.SelectSiteList();

            for (int i = 0; i < lstSite.Count; i++)
            {
                // The site whose parent is the management object becomes the top site; if several
                // match, the last one wins.
                if (lstSite[i].ParentUuid == mgmtGuid)
                {
                    topSite = (DataStructure.Site)lstSite[i];
                    DataStructure.DEF_VALUE.DEFAULT_SITE_UID = lstSite[i].Uuid;
                }
            }

            lstBaseObj.AddRange(lstSite);

            List<BaseObj> lstSiteTable = new List<BaseObj>();

            DataStructure.Channels.SiteTable defaultSiteTable = null;
            Guid topSiteGuid = Guid.Empty;
            // Without a top site, the default table is rooted at Guid.Empty and topSiteGuid stays
            // empty.
            if (topSite != null)
            {
                defaultSiteTable = new DataStructure.Channels.SiteTable(topSite.Uuid, mgmt.Uuid);
                topSiteGuid = topSite.Uuid;
            }
            else
            {
                defaultSiteTable = new DataStructure.Channels.SiteTable(Guid.Empty, mgmt.Uuid);
                logger.Errorf("[EXCEPTION] ERROR Top site is null");
            }
            for (int i = 0; i < lstSite.Count; i++)
            {
                // Every site becomes a node, then each site's assigned channels are added as
                // children of that site.
                defaultSiteTable.AddNode(lstSite[i] as BaseUnit);
                var asignlist = new List<AssignStubModel>();
                logger.Info("SelectSiteAssignInfo start");

                webServiceManager.SelectSiteAssignInfo(lstSite[i].Uuid, ref asignlist);
                logger.Info("SelectSiteAssignInfo end");
                if (asignlist != null)
                {
                    foreach (var assignStub in asignlist)
                    {
                        var channelguid = new Guid(assignStub.channelGuid);
                        var channeltype = ObjectConverter.ConvertChannelType(assignStub.channelType);
                        var parentguid = new Guid(assignStub.componentGuid);

                        defaultSiteTable.AddNode(channelguid, lstSite[i].Uuid, 0, channeltype);
                    }
                }
            }
            lstSiteTable.Add(defaultSiteTable);

            if (lstUserGroup != null)
            {
                foreach (DataStructure.Channels.UserGroup userGroup in lstUserGroup)
                {
                    // Each user group gets its own table, holding only its assigned channels and
                    // the site path down to each of them.
                    var siteTable = new DataStructure.Channels.SiteTable(userGroup.Uuid, mgmt.Uuid);
                    var asignlist = new List<AssignStubModel>();
                    logger.Info("SelectUserGroupAssignInfo start");
                    webServiceManager.SelectUserGroupAssignInfo(userGroup.Uuid, ref asignlist);
                    logger.Info("SelectUserGroupAssignInfo end");
                    if (asignlist != null)
                    {
                        foreach (var assignStub in asignlist)
                        {
                            var channelguid = new Guid(assignStub.channelGuid);
                            var channeltype = ObjectConverter.ConvertChannelType(assignStub.channelType);
                            var parentguid = new Guid(assignStub.componentGuid);
                            // Channels assigned to a group but absent from the default table are
                            // skipped.
                            var siteTableNode = defaultSiteTable.GetNode(channelguid);

                            if (siteTableNode == null) //to prevent server error when device is not exist on site assign table( NVR 4.1 operation)
                            {
                                continue;
                            }

                            var currentChannelParentGuid = siteTableNode.m_LParentUuid;

                            var currentSiteTableNode = defaultSiteTable.GetNode(channelguid);
                            List<DataStructure.Channels.SiteTable.ChannelNode> parentNodeList = new List<DataStructure.Channels.SiteTable.ChannelNode>();

                            if (currentSiteTableNode == null)
                            {
                                logger.Errorf("Cannot find channel on SiteTable : {0}", channelguid);
                                continue;
                            }

                            // Collects ancestors nearest first; they are added top-down below, so
                            // each parent exists before its child. Example: channel C under S2
                            // under top site S1 gives [S2, S1, ...], so S1 is added under the user
                            // group's uuid, S2 under S1, then C under S2.
                            FindParentNodes(defaultSiteTable, currentSiteTableNode.m_LParentUuid, ref parentNodeList);

                            if (parentNodeList.Count > 0)
                            {
                                for (int i = parentNodeList.Count - 1; i >= 0; i--)
                                {
                                    DataStructure.Channels.SiteTable.ChannelNode siteTableNode1 = siteTable.GetNode(parentNodeList[i].m_Uuid);
                                    if (siteTableNode1 == null)
                                    {
                                        // Only the top site is reparented, so each group's tree
                                        // hangs from the group itself.
                                        if (parentNodeList[i].m_Uuid == topSiteGuid)
                                            siteTable.AddNode(parentNodeList[i].m_Uuid, userGroup.Uuid, 0, parentNodeList[i].m_nChannelType);
                                        else
                                            siteTable.AddNode(parentNodeList[i].m_Uuid, parentNodeList[i].m_LParentUuid, 0, parentNodeList[i].m_nChannelType);
                                    }
                                }
                            }

                            // The channel keeps the parent it has in the default table.
                            siteTable.AddNode(channelguid, currentChannelParentGuid, 0, channeltype);
                        }
                    }

                    lstSiteTable.Add(siteTable);
                }
            }

            lstBaseObj.AddRange(lstSiteTable);

            //server provate API
            List<ServerStubModel> serverStubModelList = new List<ServerStubModel>();
            // Servers are listed once. The same list drives the recorder and channel loop below,
            // even when this call fails.
            int nReturn = (int)webServiceManager.SelectServerList(isLocalServerOnly, ref serverStubModelList);
            if (nReturn == (int)HTTP_STATUS_CODE.HTTP_OK)
            {
                foreach (ServerStubModel serverStubModel in serverStubModelList)
                {
                    if (serverStubModel.type == (long)DataStructure.UNIT_TYPE.MEDIA_GATEWAY)
                    {
                        DataStructure.Channels.MediaGateway mediaGateway = ObjectConverter.convert(serverStubModel);
                        lstBaseObj.Add(mediaGateway);
                    }
                    else if (serverStubModel.type == (long)DataStructure.UNIT_TYPE.TRANSACTION_SERVER)
                    {
                        DataStructure.Channels.TransactionServer transactionServer = ObjectConverter.convertTS(serverStubModel);
                        lstBaseObj.Add(transactionServer);
                    }
                    // External component server object for storage management
                    else if (serverStubModel.type == (long)DataStructure.UNIT_TYPE.EXTERNAL_COMPONENT_SERVER)
                    {
                        // Only the external component server of the local system is kept, placed
                        // under the top site.
                        if (serverStubModel.domainGuid == DataStructure.DEF_VALUE.LOCAL_SYSTEM_GUID.ToString())
                        {
                            DataStructure.Channels.ExternalComponentServer externalComponent = new DataStructure.Channels.ExternalComponentServer(Guid.Empty, topSiteGuid);
                            externalComponent.Uuid = new Guid(serverStubModel.guid);
                            externalComponent.SystemUuid = new Guid(serverStubModel.domainGuid);

                            externalComponentGuid = externalComponent.Uuid;
                            externalComponent.ChannelType = ObjectConverter.ConvertChannelType(serverStubModel.type);
                            lstBaseObj.Add(externalComponent);
                        }
                    }
                }
            }

            foreach (ServerStubModel serverStubModel in serverStubModelList)
            {
                List<BaseObj> lstDeviceTemp = new List<BaseObj>();
                List<BaseObj> lstDevice = new List<BaseObj>();
                DataStructure.Channels.Recorder recorder = null;
                List<ComponentStubModel> componentStubModelList = new List<ComponentStubModel>();
                // Each server's recorders come first, then all channels of those recorders in one
                // request.
                nReturn = (int)webServiceManager.SelectRecorderListWithServerGuid(new Guid(serverStubModel.guid), ref componentStubModelList);
                if (nReturn == (int)HTTP_STATUS_CODE.HTTP_OK)
                {
                    foreach (ComponentStubModel componentStubModel in componentStubModelList)
                    {
                        if (componentStubModel.type == (long)DataStructure.UNIT_TYPE.RECORDER)
                        {
                            recorder = ObjectConverter.ConvertRecorder(componentStubModel);
                            lstDevice.Add(recorder);
                        }
                    }
                }
                lstBaseObj.AddRange(lstDevice);

                List<Guid> guidList = lstDevice.Select(e => e.Uuid).ToList();
                List<ChannelStubModel> channelStubModelList = new List<ChannelStubModel>();
                logger.Info("SelectAllChannels start");
                nReturn = (int)webServiceManager.SelectAllChannels(ref channelStubModelList, serverStubModel.guid, guidList);
                logger.Info("SelectAllChannels end");
                List<BaseObj> channel = new List<BaseObj>();
                if (nReturn == (int)HTTP_STATUS_CODE.HTTP_OK && channelStubModelList != null)
                {
                    foreach (ChannelStubModel channelStubModel in channelStubModelList)
                    {
                        DataStructure.Channels.BaseChannel baseChannel = null;
                        if (channelStubModel.type == (long)DataStructure.UNIT_TYPE.CAMERA)
                        {
                            baseChannel = ObjectConverter.convertCamera(channelStubModel);
                        }
                        else if (channelStubModel.type == (long)DataStructure.UNIT_TYPE.SENSOR)
                        {
                            baseChannel = ObjectConverter.convertSensor(channelStubModel);
                        }
                        else if (channelStubModel.type == (long)DataStructure.UNIT_TYPE.RELAY)
                        {
                            baseChannel = ObjectConverter.convertRelay(channelStubModel);
                        }
                        else if (channelStubModel.type == (long)DataStructure.UNIT_TYPE.EPOS)
                        {
                            baseChannel = ObjectConverter.convertEpos(channelStubModel);
                        }

                        // A channel takes the recorder named in componentGuid as its parent when
                        // that field is present.
                        if (baseChannel != null && channelStubModel.componentGuid != null)
                        {
                            Guid componentGuid = new Guid(channelStubModel.componentGuid);
                            baseChannel.ParentUuid = componentGuid;
                        }
                        channel.Add(baseChannel);
                    }
                }
                lstBaseObj.AddRange(channel);
            }

            return lstBaseObj;
        }

        /// <summary>
        /// Returns a delegate bound to the current web-service manager's AuthenticateUser, or null
        /// once Release has cleared the manager.
        /// </summary>
        public DataStructure.Control.DeleAuthenticateUser GetDeleUserAuthentication()
        {
            if (webServiceManager != null)
                return new DataStructure.Control.DeleAuthenticateUser(webServiceManager.AuthenticateUser);
            else
                return null;
        }

        /// <summary>
        /// Follows m_LParentUuid links recursively from the given guid, appending each node found,
        /// nearest first, and stops at the first guid that has no node in the table.
        /// </summary>
        public void FindParentNodes(DataStructure.Channels.SiteTable siteTable, Guid channelParentGuid, ref List<DataStructure.Channels.SiteTable.ChannelNode> nodes)
        {
            DataStructure.Channels.SiteTable.ChannelNode channelNode = siteTable.GetNode(channelParentGuid);
            if (channelNode == null) return;

            nodes.Add(channelNode);
            FindParentNodes(siteTable, channelNode.m_LParentUuid, ref nodes);
        }
    }
}
