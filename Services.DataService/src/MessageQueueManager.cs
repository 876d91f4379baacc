/*
 * Receives messages from a message broker through client callbacks, queues them, and hands them
 * one at a time to the DataService on a dedicated background thread. The listener callbacks are
 * the producers: each wraps an incoming payload in a LogEvent tagged with a type string and
 * enqueues it under a lock on eventDataQueue. SendEventThread is the consumer: it dequeues entries
 * and passes them to NotifyEvent, which picks a branch by type string, deserializes the JSON body,
 * converts it to the DataService's own types and calls the matching DataService notification.
 * InitializeMessageQueue must connect before AddSelector registers consumers, and the address and
 * port it records let the 0x00000901 branch reconnect later. Release stops the loop and joins the
 * thread.
 */
using System;
using System.Collections.Generic;
using Library.Logger;
using System.Threading;
using Newtonsoft.Json;
using RENSATO.SSM.Libraries.DataStructure;
using RENSATO.SSM.Libraries.DataStructure.Control;

namespace Services.DataService
{
    /// <summary>
    /// Owns one broker client and one dispatch thread; the thread starts in the constructor, but no
    /// connection exists until InitializeMessageQueue is called.
    /// </summary>
    public class MessageQueueManager
    {

		#region - member variables -
		private static readonly Logger logger = LogConfig.GET(typeof(MessageQueueManager));
        /// <summary>
        /// NotifyEvent compares this value with a DB update's operation, so federation-change
        /// updates bypass the filter that drops updates this client requested itself.
        /// </summary>
        public const int DB_NOTI_FEDERATION_CHANGE = 0x00001600; //CMS_DB_UPDATE_OPERATION_TYPE.CMS_DBO_NOTIFY_FEDERATION_CHANGE
        public const int DB_NOTI_SSL_CHANGE = 0x00005B26;        //CMS_DB_UPDATE_OPERATION_TYPE.CMS_DBO_NOTIFY_SSL_SETTING_CHANGE

        /// <summary>
        /// Both values are written by InitializeMessageQueue, even when the connect fails, and are
        /// reused by the reconnect branch of NotifyEvent; an mqPort of 0 means no connect was ever
        /// attempted, so that branch skips reconnecting.
        /// </summary>
        string serverIP = null;
        ushort mqPort = 0;
        DataService dataService = null;
        /// <summary>
        /// Replaced by SetSessionID; in the MT_CLIENT_NEW_AIRPORT model NotifyEvent compares its
        /// string form with each update's request_uid to drop echoes of this client's own changes.
        /// </summary>
        Guid currentLogInUID;
		Guid currentLogInUserGruopID;
		/// <summary>
		/// Set by SetSessionID and emptied by RePostLogin.
		/// </summary>
		string sessionID;
        #endregion


        #region - Send Queue variables -
        /// <summary>
        /// Shared between the listener callbacks, which enqueue, and SendEventThread, which
        /// dequeues; every access locks on this queue object itself.
        /// </summary>
        Queue<LogEvent> eventDataQueue = null;
		Thread eventThread = null;

        /// <summary>
        /// Loop flag for SendEventThread and for the reconnect loop in NotifyEvent; Release clears
        /// it to make both stop.
        /// </summary>
        bool threadStarted = false;
        #endregion


        #region - MessageQueue Callback functions -
        /// <summary>
        /// The delegates are created once in the constructor, and the same instances are passed to
        /// Connect and AddConsumer on every connect and subscribe.
        /// </summary>
        MQClient.ActiveMQMessageClient activeMQMessageClient = null;
		MQClient.StubEventListener Dele_EventCallBack = null;
		MQClient.StubEventListener Dele_TsEventCallBack = null;
		MQClient.StubExceptionListener Dele_ExceptionListener = null;
        #endregion

        /// <summary>
        /// Plain data holder whose constructor starts every list empty, so callers can Add to it
        /// without null checks.
        /// </summary>
        public class AlredorDBUpdateMsg
        {
            public int type;
            public int operation;
            public string requestUid;
            public List<string> channelUidList;
            public List<string> externalChannelUidList;
            public List<string> parentUidList;
            public List<string> externalParentUidList;

            public AlredorDBUpdateMsg()
            {
                type = 0;
                operation = 0;
                requestUid = "";
                channelUidList = new List<string>();
                parentUidList = new List<string>();
                externalChannelUidList = new List<string>();
                externalParentUidList = new List<string>();
            }
        }

        /// <summary>
        /// Filled by the DBUpdateNotiDeviceAssignment branch of NotifyEvent; the constructor
        /// creates empty lists so that branch can Add to them directly.
        /// </summary>
        public class AlredorChildFederationAssignUpdateMsg
        {
            public int type;
            public int operation;
            public string requestUid;
            public List<string> siteUidList;
            public List<string> parentUidList;
            public List<string> externalParentUudList;

            public AlredorChildFederationAssignUpdateMsg()
            {
                type = 0;
                operation = 0;
                requestUid = string.Empty;
                siteUidList = new List<string>();
                parentUidList = new List<string>();
                externalParentUudList = new List<string>();
            }
        }
        /// <summary>
        /// Entry in eventDataQueue: messageType selects the NotifyEvent branch, and messageObject
        /// carries the raw payload, either a JSON value or a string.
        /// </summary>
        public class LogEvent
        {
            byte[] messageBuffer = null;
            public int size = 0;
            public object messageObject = null;
            public string messageType = "";

            public LogEvent()
            {
                messageBuffer = null;
                messageType = "";
            }

            ~LogEvent()
            {
                if (messageBuffer != null)
                {
                    messageBuffer = null;
                }
            }

            /// <summary>
            /// Overwrites both the type and the payload; size and messageBuffer are left as they
            /// are.
            /// </summary>
            public void Set(string type, object objMQMsg)
            {
                messageType = type;
                messageObject = objMQMsg;
            }

            /// <summary>
            /// Checks size rather than the buffer, so while size is 0 this returns null even if a
            /// buffer is set.
            /// </summary>
            public byte[] GetMsgBuffer()
            {
                if (size == 0)
                {
                    return null;
                }
                else
                {
                    return messageBuffer;
                }

            }

            public void Clear()
            {
                if (messageBuffer != null)
                {
                    messageBuffer = null;
                }
            }
        }

        /// <summary>
        /// Sets threadStarted to true before Start so the new thread's while loop does not exit at
        /// once; messages can only arrive after InitializeMessageQueue and AddSelector have been
        /// called.
        /// </summary>
        public MessageQueueManager(DataService dataService)
        {
            this.dataService = dataService;
            activeMQMessageClient = new MQClient.ActiveMQMessageClient();


            eventDataQueue = new Queue<LogEvent>();
            threadStarted = true;
            ThreadStart eventThreadStart = new ThreadStart(SendEventThread);
            eventThread = new Thread(eventThreadStart);
            eventThread.Name = "SendEventThread";
            eventThread.Start();

            currentLogInUID = new Guid();

            // The listener delegates are bound to this instance's methods, so all broker callbacks
            // feed the same eventDataQueue.
            Dele_EventCallBack = new MQClient.StubEventListener(EventListenerFunc);
            Dele_TsEventCallBack = new MQClient.StubEventListener(TsEventListenerFunc);
            Dele_ExceptionListener = new MQClient.StubExceptionListener(ExceptionListenerFunc);
        }

        /// <summary>
        /// Reacts only when the error code equals the decimal string of 0x00000901, which is
        /// "2305", and ignores every other code. It enqueues that same string as a message type
        /// with no payload, so the disconnect and reconnect run on the dispatch thread instead of
        /// inside the client's callback.
        /// </summary>
        public void ExceptionListenerFunc(string ErrorCode, string message)
        {
            if (ErrorCode == 0x00000901.ToString())
            {
                string code = 0x00000901.ToString();
                LogEvent logEvent = new LogEvent();
                logEvent.Set(code, null);
                lock (eventDataQueue)
                {
                    eventDataQueue.Enqueue(logEvent);
                }
            }
        }
        /// <summary>
        /// Finalizer path: Release can run twice, and on the second call threadStarted is already
        /// false, so Disconnect is skipped.
        /// </summary>
        ~MessageQueueManager()
        {
            Release();
        }
        /// <summary>
        /// Disconnects only while threadStarted is still true, then clears the flag so
        /// SendEventThread leaves its loop. It waits up to 5000 ms for the thread, and if the
        /// thread is still alive after that it aborts it and waits for it to end.
        /// </summary>
        public void Release()
        {
            if (threadStarted == true)
            {
                logger.Infof("[{0}] MQServiceImplementation Release() {1} - Start", dataService.DataCenter.ModelType, System.DateTime.Now.ToString("hh:mm:ss.fff"));
                activeMQMessageClient.Disconnect();
                logger.Infof("[{0}] MQServiceImplementation Release() {1} - End", dataService.DataCenter.ModelType, System.DateTime.Now.ToString("hh:mm:ss.fff"));
            }
            threadStarted = false;
            if (eventThread.Join(5000) == false)
            {
                if (eventThread.IsAlive == true)
                {
                    eventThread.Abort();
                    eventThread.Join();
                }
            }

            // Events still queued are discarded, not dispatched.
            if (eventDataQueue != null && eventDataQueue.Count > 0)
                eventDataQueue.Clear();
		}

		#region MQ

		/// <summary>
		/// OMM 클래스 head + body 수신된건 queue에 내부의 Xmldata형태로 넣어줌 
		/// </summary>
		/// <param name="xml"></param>
		public void EventListenerFunc(string xml)
		{

			// Takes the lock with Monitor.Enter instead of lock; each of the three exit paths
			// (null message, caught exception, normal end) calls Monitor.Exit itself before
			// leaving.
			System.Threading.Monitor.Enter(eventDataQueue);
            string jsonData = xml;
			try
			{
                MQMessage msg = null;
                try
                {
                    // The payload is JSON wrapped in an MQMessage that holds mesgType and message;
                    // a JsonException is logged, and msg then stays null so the null check below
                    // handles it.
                    msg = JsonConvert.DeserializeObject<MQMessage>(jsonData);
                }
                catch (JsonException err)
                {
                    logger.Errorf("[EXCEPTION] EventListenerFunc3() Deserialize MQMessage Message : {0}\nBody : {1}\nStackTrace : {2}",
                        err.Message, jsonData, err.StackTrace);
                }

                if (msg == null)
                {
                    System.Threading.Monitor.Exit(eventDataQueue);
                    logger.Info("[MessageQueueManager][EventListenerFunc3] xmlData is null");
					return;
				}

				LogEvent le = new LogEvent();
                // Only the wrapper is parsed here; the inner message stays a raw object until
                // NotifyEvent deserializes it according to mesgType.
                le.Set(msg.mesgType, msg.message);
				eventDataQueue.Enqueue(le);
			}
			catch (Exception ex)
			{
				System.Threading.Monitor.Exit(eventDataQueue);
                logger.Error("[EXCEPTION] SmClientMan.EvnetListenerFunc3 : " + ex.Message);
				return;
			}
			System.Threading.Monitor.Exit(eventDataQueue);
		}

        /// <summary>
        /// Transaction Service에서 보내는 이벤트를 받았을 때
        /// </summary>
        /// <param name="strBuffer"></param>
		public void TsEventListenerFunc(string strBuffer)
		{
			// The string is queued unparsed under the fixed type "TransactionEventMessage", and
			// NotifyEvent later deserializes it as MQ_Event; a null string is logged and dropped.
			lock (eventDataQueue)
			{
				try
				{
                    if (strBuffer == null)
                    {
                        logger.Info("[MessageQueueManager][TsEventListenerFunc] xmlData is null");
                        return;
                    }

					LogEvent le = new LogEvent();
					le.Set("TransactionEventMessage", strBuffer);

                    eventDataQueue.Enqueue(le);
				}
				catch (Exception ex)
				{
                    logger.Error("[EXCEPTION] TsEvnetListenerFunc : " + ex.Message);
					return;
				}
			}
		}

		/// <summary>
		/// eventDataQueue 에 저장된 이벤트 처리
		/// </summary>
		/// <param name="messageType"></param>
		/// <param name="MQMsg"></param>
		public int NotifyEvent(string messageType, object MQMsg)
		{
			try
			{
				if (messageType == "DBUpdateMsg")
				{
					DBUpdateMsg tempDBUpdateMsg = null;

					try
					{
						// NullValueHandling.Ignore skips JSON nulls, so those properties keep the
						// values DBUpdateMsg gives them.
						tempDBUpdateMsg = JsonConvert.DeserializeObject<DBUpdateMsg>(MQMsg.ToString(), new JsonSerializerSettings { NullValueHandling = NullValueHandling.Ignore, DefaultValueHandling = DefaultValueHandling.Include });
					}
					catch (JsonException err)
					{
						logger.Errorf("[EXCEPTION] NotifyEvent3() Deserialize DBUpdateMsg Message : {0}\nBody : {1}\nStackTrace : {2}",
							err.Message, MQMsg.ToString(), err.StackTrace);
					}

                    if (tempDBUpdateMsg == null)
					{
						logger.Error("[EXCEPTION] tempDBUpdateMsg is null");
						return 0;
					}

					ALREDOR_CMS_DB_UPDATE logEvent = new ALREDOR_CMS_DB_UPDATE();

					logEvent.uid = tempDBUpdateMsg.UpdatedUnit;
					logEvent.parent_uid = tempDBUpdateMsg.ParentUID;
					logEvent.uid_type = tempDBUpdateMsg.Type;
					logEvent.operation = tempDBUpdateMsg.CRUDOperation;
					logEvent.request_uid = tempDBUpdateMsg.FromWhere;

                    logEvent.units = tempDBUpdateMsg.units;
                    logEvent.types = tempDBUpdateMsg.types;
                    logEvent.name = tempDBUpdateMsg.name;

					// Fail-over, fail-back and recovery results are handled here and never reach
					// NotifySMDBUpdate. The DataService is notified only when failUnits is
					// non-empty: fail-back maps to CMS_FAILBACK, and the other two map to
					// CMS_FAILOVER.
					if (logEvent.operation == (int)CMS_DB_UPDATE_OPERATION_TYPE.CMS_DBO_FAIL_OVER_MODE_SUCCESS || logEvent.operation == (int)CMS_DB_UPDATE_OPERATION_TYPE.CMS_DBO_FAIL_BACK_MODE_SUCCESS || logEvent.operation == (int)CMS_DB_UPDATE_OPERATION_TYPE.CMS_DBO_FAIL_OVER_RECOVERY_SUCCESS)
					{
						if (tempDBUpdateMsg.failUnits != null && tempDBUpdateMsg.failUnits.Length > 0)
						{
                            List<FailUnit> failUnitList = new List<FailUnit>();
                            foreach(FailUnit item in tempDBUpdateMsg.failUnits)
                            {
                                failUnitList.Add(item);
                            }

							logger.Infof("[AAFO Notification From SM] Event type : {0} [{1}]", (CMS_DB_UPDATE_OPERATION_TYPE)logEvent.operation, dataService.DataCenter.ModelType + " : " + MQMsg.ToString());

							if (logEvent.operation == (int)CMS_DB_UPDATE_OPERATION_TYPE.CMS_DBO_FAIL_BACK_MODE_SUCCESS)
							{
								dataService.NotifyFailOverAction(FAILOVER_STATUS.CMS_FAILBACK, failUnitList);
							}
							else
							{
								dataService.NotifyFailOverAction(FAILOVER_STATUS.CMS_FAILOVER, failUnitList);
							}
						}
						return 0;
					}

					// Self-echo filter: in this model an update whose request_uid equals the
					// logged-in UID is dropped, except federation changes (operation 0x00001600)
					// and UID_FS_DEVICE updates, which pass either way.
					if (dataService.DataCenter.ModelType == MODEL_TYPE.MT_CLIENT_NEW_AIRPORT)
					{
						if ((logEvent.operation != DB_NOTI_FEDERATION_CHANGE) && (logEvent.uid_type != (int)UID_TYPE.UID_FS_DEVICE))
						{
							if (logEvent.request_uid == currentLogInUID.ToString())
								return 0;
						}
					}

					dataService.NotifySMDBUpdate(logEvent);
				}
				else if (messageType == "DBUpdateMsgList")
				{
					List<DBUpdateMsg> tempDBUpdateMsgList = null;

					try
					{
						// The list form copies only uid, parent_uid, uid_type, operation and
						// request_uid for each item, and it skips the fail-over and self-echo
						// checks of the single-message branch.
						tempDBUpdateMsgList = JsonConvert.DeserializeObject<List<DBUpdateMsg>>(MQMsg.ToString());
					}
					catch (JsonException err)
					{
						logger.Errorf("[EXCEPTION] NotifyEvent3() DBUpdateMsgList Deserialize List<DBUpdateMsg> Message : {0}\nBody : {1}\nStackTrace : {2}",
							err.Message, MQMsg.ToString(), err.StackTrace);
					}

					if (tempDBUpdateMsgList == null)
					{
						logger.Error("[EXCEPTION] tempDBUpdateMsgList is null");
						return 0;
					}

					List<ALREDOR_CMS_DB_UPDATE> updateLogList = new List<ALREDOR_CMS_DB_UPDATE>();

					foreach (DBUpdateMsg dbUpdateMsg in tempDBUpdateMsgList)
					{
						ALREDOR_CMS_DB_UPDATE updateLogMsg = new ALREDOR_CMS_DB_UPDATE();
						updateLogMsg.uid = dbUpdateMsg.UpdatedUnit;
						updateLogMsg.parent_uid = dbUpdateMsg.ParentUID;
						updateLogMsg.uid_type = dbUpdateMsg.Type;
						updateLogMsg.operation = dbUpdateMsg.CRUDOperation;
						updateLogMsg.request_uid = dbUpdateMsg.FromWhere;

						updateLogList.Add(updateLogMsg);
					}

					dataService.NotifyUpdateChannels(updateLogList);
				}
				else if (messageType == "DBUpdateChannelAssign")
				{
					UserGroupAssignMessage tempDBUpdateUsergroupAssignMsg = null;

					try
					{
						// On a parse failure the assignment update is skipped after logging, with
						// no null log line.
						tempDBUpdateUsergroupAssignMsg = JsonConvert.DeserializeObject<UserGroupAssignMessage>(MQMsg.ToString());
					}
					catch (JsonException err)
					{
						logger.Errorf("[EXCEPTION] NotifyEvent3() DBUpdateUsergroupAssign Deserialize UserGroupAssign Message : {0}\nBody : {1}\nStackTrace : {2}",
							err.Message, MQMsg.ToString(), err.StackTrace);
					}

					if (tempDBUpdateUsergroupAssignMsg != null)
						dataService.NotifyUserGroupAssignUpdate(tempDBUpdateUsergroupAssignMsg);
				}
				else if (messageType == "EventMessageNotification")
				{
					EventMessageNotification tempMsgLogNEW_A = null;
					try
					{
						tempMsgLogNEW_A = JsonConvert.DeserializeObject<EventMessageNotification>(MQMsg.ToString());
					}
					catch (JsonException err)
					{
						logger.Errorf("[EXCEPTION] NotifyEvent3() EventMessageNotification Deserialize EventMessageNotification Message : {0}\nBody : {1}\nStackTrace : {2}",
							err.Message, MQMsg.ToString(), err.StackTrace);
					}

					if (tempMsgLogNEW_A == null)
					{
						logger.Info(string.Format("[EXCEPTION] tempMsgLogNEW_A is null"));
						return 0;
					}

					// Converts the notification into a Log. SourceID, SourceParentID and ElementID
					// go through the Guid constructor, so a missing or malformed id throws, and
					// the outer catch drops the whole message.
					Log msgLogNEW_A = new Log();
					msgLogNEW_A.m_nLogID = tempMsgLogNEW_A.ID;
					msgLogNEW_A.m_nType = (LOG_TYPE)tempMsgLogNEW_A.Type;
					msgLogNEW_A.Uuid = new Guid(tempMsgLogNEW_A.SourceID);
					msgLogNEW_A.m_DeviceUuid = new Guid(tempMsgLogNEW_A.SourceParentID);
					msgLogNEW_A.m_strUser = tempMsgLogNEW_A.UserID;
					msgLogNEW_A.m_strKeyword = tempMsgLogNEW_A.ResultKeyword;
					msgLogNEW_A.m_strDescription = tempMsgLogNEW_A.ResultDescription;
					msgLogNEW_A.m_strName = tempMsgLogNEW_A.Classification;

					msgLogNEW_A.m_nDeviceTime = (ulong)tempMsgLogNEW_A.OccurrenceTime;
					msgLogNEW_A.m_tTime = CommUtil.ConvertTimeTToDateTime(tempMsgLogNEW_A.DetectionTime, DateTimeKind.Local);

					msgLogNEW_A.m_nResCode = (RES_CODE)tempMsgLogNEW_A.Operation;
					msgLogNEW_A.m_nStatus = (CONFIRM_STATUS)tempMsgLogNEW_A.Status;
					msgLogNEW_A.m_nSubLogType = (uint)tempMsgLogNEW_A.SubType;
					msgLogNEW_A.m_nSourceType = (uint)tempMsgLogNEW_A.SourceType;

					if (tempMsgLogNEW_A.MetaInfo != null)
					{
						msgLogNEW_A.m_nElementID = new Guid(tempMsgLogNEW_A.MetaInfo.ElementID);
						try
						{
							if (tempMsgLogNEW_A.MetaInfo.Message != null)
								msgLogNEW_A.m_strLogMsg = tempMsgLogNEW_A.MetaInfo.Message;
						}
						catch (Exception e)
						{
							logger.Error("[EXCEPTION] NotifyEvent3 EventMessageNotification : " + e.Message);
						}
					}


					// Every parameter is copied into the MQ_Event's Parameter collection; because
					// this runs after the MetaInfo block, a "message" parameter replaces any text
					// taken from MetaInfo.Message.
					if (tempMsgLogNEW_A.Parameter != null && tempMsgLogNEW_A.Parameter.Length > 0)
					{
						MQ_Event mqEvent = new MQ_Event();
						for (int i = 0; i < tempMsgLogNEW_A.Parameter.Length; i++)
						{
							mqEvent.Parameter.Add(tempMsgLogNEW_A.Parameter[i].key, tempMsgLogNEW_A.Parameter[i].value);
							if (tempMsgLogNEW_A.Parameter[i].key == "message")
							{
								msgLogNEW_A.m_strLogMsg = string.Format("{0}", tempMsgLogNEW_A.Parameter[i].value);
							}
						}

						msgLogNEW_A.m_evtExtraInfo = mqEvent;
					}

					dataService.NotifyEventLog(msgLogNEW_A);
				}
				else if (messageType == "DBUpdateNotiDeviceAssignment")
				{
					DBUpdateNotiDeviceAssignment tempDeviceAssign = null;

					try
					{
						tempDeviceAssign = JsonConvert.DeserializeObject<DBUpdateNotiDeviceAssignment>(MQMsg.ToString());
					}
					catch (JsonException err)
					{
						logger.Errorf("[EXCEPTION] NotifyEvent3() DBUpdateNotiDeviceAssignment Deserialize DBUpdateNotiDeviceAssignment Message : {0}\nBody : {1}\nStackTrace : {2}",
							err.Message, MQMsg.ToString(), err.StackTrace);
					}

					if (tempDeviceAssign == null)
					{
						logger.Info(string.Format("[EXCEPTION] tempDeviceAssign is null"));
						return 0;
					}

					// Flattens the external and original parent UID arrays and the site UID array
					// into the list-based message; each inner array is checked only through its
					// parent object.
					AlredorChildFederationAssignUpdateMsg msgAssign = new AlredorChildFederationAssignUpdateMsg();
					msgAssign.type = tempDeviceAssign.Type;
					msgAssign.operation = tempDeviceAssign.CRUDOperation;
					msgAssign.requestUid = tempDeviceAssign.FromWhere;

					if (tempDeviceAssign.ParentList != null)
					{
						if (tempDeviceAssign.ParentList.External != null)
						{
							for (int i = 0; i < tempDeviceAssign.ParentList.External.UID.Length; i++)
							{
								msgAssign.externalParentUudList.Add(tempDeviceAssign.ParentList.External.UID[i]);
							}
						}
						if (tempDeviceAssign.ParentList.Original != null)
						{
							for (int i = 0; i < tempDeviceAssign.ParentList.Original.UID.Length; i++)
							{
								msgAssign.parentUidList.Add(tempDeviceAssign.ParentList.Original.UID[i]);
							}
						}
					}
					if (tempDeviceAssign.SiteUIDList != null)
					{
						for (int i = 0; i < tempDeviceAssign.SiteUIDList.Length; i++)
						{
							msgAssign.siteUidList.Add(tempDeviceAssign.SiteUIDList[i]);
						}

					}
					dataService.NotifyChildFederationAssginUpdate(msgAssign);

				}
				else if (messageType == "MsgCMSLogConfirmAnnouncement")
				{
					MsgCMSLogConfirmAnnouncement tempLogConfrim_A = null;
					try
					{
						tempLogConfrim_A = JsonConvert.DeserializeObject<MsgCMSLogConfirmAnnouncement>(MQMsg.ToString());
					}
					catch (JsonException err)
					{
						logger.Errorf("[EXCEPTION] NotifyEvent3() MsgCMSLogConfirmAnnouncement Deserialize MsgCMSLogConfirmAnnouncement Message : {0}\nBody : {1}\nStackTrace : {2}",
							err.Message, MQMsg.ToString(), err.StackTrace);
					}
					if (tempLogConfrim_A == null)
					{
						logger.Info(string.Format("[EXCEPTION] tempLogConfrim_A is null"));
						return 0;
					}

					Log msgLogConfrim_A = new Log();
					msgLogConfrim_A.m_nLogID = tempLogConfrim_A.logID;
					msgLogConfrim_A.m_nType = (LOG_TYPE)tempLogConfrim_A.subType;
					msgLogConfrim_A.Uuid = new Guid(tempLogConfrim_A.uid);
					// Only deviceUID falls back to Guid.Empty when null or empty; uid and
					// systemGuid must be valid Guid strings, or the outer catch drops the message.
					msgLogConfrim_A.m_DeviceUuid = (tempLogConfrim_A.deviceUID != null && tempLogConfrim_A.deviceUID != "") ? new Guid(tempLogConfrim_A.deviceUID) : Guid.Empty;
					msgLogConfrim_A.m_systemUuid = new Guid(tempLogConfrim_A.systemGuid);
					msgLogConfrim_A.m_strUser = tempLogConfrim_A.userID;
					msgLogConfrim_A.m_strKeyword = tempLogConfrim_A.keyword;
					msgLogConfrim_A.m_strDescription = tempLogConfrim_A.description;
					msgLogConfrim_A.m_strName = tempLogConfrim_A.className;

					// This confirmation time goes through the millisecond conversion, unlike
					// DetectionTime in the EventMessageNotification branch.
					msgLogConfrim_A.m_tConfirmTime = CommUtil.ConvertMillisecondsTimeTToDateTime(tempLogConfrim_A.confirmTime, DateTimeKind.Local);
					msgLogConfrim_A.m_nResCode = (RES_CODE)tempLogConfrim_A.resCode;
					msgLogConfrim_A.m_nStatus = (CONFIRM_STATUS)tempLogConfrim_A.logStatus;

					if (tempLogConfrim_A.Parameter != null && tempLogConfrim_A.Parameter.Length > 0)
					{
						MQ_Event mqEvent = new MQ_Event();
						for (int i = 0; i < tempLogConfrim_A.Parameter.Length; i++)
						{
							mqEvent.Parameter.Add(tempLogConfrim_A.Parameter[i].key, tempLogConfrim_A.Parameter[i].value);
						}

						msgLogConfrim_A.m_evtExtraInfo = mqEvent;
					}

					dataService.NotifyEventLog(msgLogConfrim_A);
				}
				else if (messageType == "MsgCMSCameraControlChangedNotification")
				{
					MsgCMSCameraControlChangedNotification tempCameraChangeN = null;

					try
					{
						tempCameraChangeN = JsonConvert.DeserializeObject<MsgCMSCameraControlChangedNotification>(MQMsg.ToString());
					}
					catch (JsonException err)
					{
						logger.Errorf("[EXCEPTION] NotifyEvent3() MsgCMSCameraControlChangedNotification Deserialize MsgCMSCameraControlChangedNotification Message : {0}\nBody : {1}\nStackTrace : {2}",
							err.Message, MQMsg.ToString(), err.StackTrace);
					}

					if (tempCameraChangeN == null)
					{
						logger.Info(string.Format("[EXCEPTION] tempCameraChangeN is null"));
						return 0;
					}
				}
				else if (messageType == "MsgForcedDisconnect")
				{
					MsgForcedDisconnect tempMsgForceDisconnect = null;
					logger.Info(string.Format("[INFO][{0}] ==0== MQServiceImplementation.NotifyEvent3 MsgForcedDisconnect Msg\n", dataService.DataCenter.ModelType) + MQMsg.ToString());

					try
					{
						tempMsgForceDisconnect = JsonConvert.DeserializeObject<MsgForcedDisconnect>(MQMsg.ToString());
					}
					catch (JsonException err)
					{
						logger.Errorf("[EXCEPTION] NotifyEvent3() MsgForcedDisconnect Deserialize MsgForcedDisconnect Message : {0}\nBody : {1}\nStackTrace : {2}",
							err.Message, MQMsg.ToString(), err.StackTrace);
					}

					if (tempMsgForceDisconnect == null)
					{
						logger.Info(string.Format("[EXCEPTION] tempMsgForceDisconnect is null"));
						return 0;
					}

					// A forced disconnect becomes a synthetic session-destroyed Log that carries
					// only the user name and uid from the message.
					Log msgLog = new Log();
					msgLog.m_nType = LOG_TYPE.STWLT_OBJECT; //2000
					msgLog.m_nStatus = CONFIRM_STATUS.CONFIRM_NONE;
					msgLog.m_nResCode = RES_CODE.STWEC_EVENT_SESSION_DESTROYED;
					msgLog.m_strUser = tempMsgForceDisconnect.name;
					msgLog.Uuid = new Guid(tempMsgForceDisconnect.uid);
					dataService.NotifyEventLog(msgLog);

				}
				else if (messageType == "TransactionEventMessage")
				{
					// The payload here comes from TsEventListenerFunc as a string, so it is cast
					// rather than converted with ToString.
					string strBuffer = (string)MQMsg;
					MQ_Event tempEventLog = null;

					try
					{
						tempEventLog = JsonConvert.DeserializeObject<MQ_Event>(strBuffer);
					}
					catch (JsonException err)
					{
						logger.Errorf("[EXCEPTION] NotifyEvent3() TransactionEventMessage Deserialize MQ_Event Message : {0}\nBody : {1}\nStackTrace : {2}",
							err.Message, MQMsg.ToString(), err.StackTrace);
					}

					if (tempEventLog == null)
					{
						logger.Info(string.Format("[EXCEPTION] mqEvent is null"));
						return 0;
					}
					
					Log msgLog = new Log();
					msgLog.m_nLogID			= tempEventLog.id;
					msgLog.m_nType 			= (LOG_TYPE)tempEventLog.type;
					// Optional source, device and system ids become Guid.Empty when null, instead
					// of throwing.
					msgLog.Uuid 			= tempEventLog.sourceID == null ? Guid.Empty : new Guid(tempEventLog.sourceID);
					msgLog.m_DeviceUuid 	= tempEventLog.sourcePID == null ? Guid.Empty : new Guid(tempEventLog.sourcePID);	// MQ_Event.cs : detail key
					msgLog.m_systemUuid		= tempEventLog.systemUuid == null ? Guid.Empty : new Guid(tempEventLog.systemUuid);	// MQ_Event.cs : detail key
					msgLog.m_nDeviceTime    = (ulong)tempEventLog.occurrenceTime;
					msgLog.m_tTime 			= CommUtil.ConvertMillisecondsTimeTToDateTime(tempEventLog.detectionTime, DateTimeKind.Local); // 밀리세컨드 시간. DESCENDING 정렬로 사용함.
					msgLog.m_nStatus 		= (CONFIRM_STATUS)tempEventLog.status;
					// The context name is matched ignoring case; a value that is not an
					// EVENT_CONTEXT name throws, and the outer catch drops the message.
					msgLog.EventContext		= (EVENT_CONTEXT)Enum.Parse(typeof(EVENT_CONTEXT), tempEventLog.context, true);

					// CONFIRM_EMPTY status is normalized to CONFIRM_UNCONFIRMED before the Log is
					// handed on.
					if(msgLog.m_nStatus == CONFIRM_STATUS.CONFIRM_EMPTY)
					{
						msgLog.m_nStatus = CONFIRM_STATUS.CONFIRM_UNCONFIRMED;
					}

					msgLog.m_nSubLogType = (uint)tempEventLog.subType;

					// Source type is derived from the log type. STWLT_LIVE maps to
					// STWOT_VIDEO_VIEWER, and types strictly between 8000 and 8100 map to
					// STWOT_VIDEO_SSU (8050 does, but 8000 and 8100 do not).
					// STWLT_AUDIO_DEVICE_EVENT maps to STWOT_AUDIO_SSU. Any other type keeps the
					// sourceType from the message.
					if (msgLog.m_nType == LOG_TYPE.STWLT_LIVE)
					{
						msgLog.m_nSourceType = (uint)SOURCE_TYPE.STWOT_VIDEO_VIEWER; // ELog Watch 에서는 VideoView 서버 SourceType  = 5500 일 때만 자막을 표시함.
					}
					else if ((uint)msgLog.m_nType > 8000 && (uint)msgLog.m_nType < 8100)
					{
						msgLog.m_nSourceType = (uint)SOURCE_TYPE.STWOT_VIDEO_SSU; // Camera Event
					}
					else if (msgLog.m_nType == LOG_TYPE.STWLT_AUDIO_DEVICE_EVENT)
					{
						msgLog.m_nSourceType = (uint)SOURCE_TYPE.STWOT_AUDIO_SSU;
					}
					else
					{
						msgLog.m_nSourceType = (ulong)tempEventLog.sourceType;
					}
					
					// The whole parsed MQ_Event is attached, so listeners can read fields not
					// copied into the Log.
					msgLog.m_evtExtraInfo = tempEventLog;

					// Known parameter keys override fields set above: "subType" replaces the value
					// just taken from tempEventLog.subType. elementID, subType and playtime are
					// parsed strictly, so a malformed value throws into the outer catch.
					if (tempEventLog.Parameter != null)
					{
						string strValue = "";
						bool bFindKey = false;
						bFindKey = tempEventLog.Parameter.TryGetValue("message", out strValue);	// For Simple Message
						
						if (bFindKey == true)
						{
							msgLog.m_strLogMsg = string.Format("{0}", strValue);
						}

						bFindKey = tempEventLog.Parameter.TryGetValue("elementID", out strValue);
						if (bFindKey == true)
						{
							msgLog.m_nElementID = new Guid(strValue);
						}

						bFindKey = tempEventLog.Parameter.TryGetValue("userID", out strValue);
						if (bFindKey == true)
						{
							msgLog.m_strUser = string.Format("{0}", strValue);
						}

						bFindKey = tempEventLog.Parameter.TryGetValue("subType", out strValue);	// For async delete video cover
						if (bFindKey == true)
						{
							msgLog.m_nSubLogType = uint.Parse(strValue);
						}

						bFindKey = tempEventLog.Parameter.TryGetValue("playtime", out strValue); // For ELog History
						if (bFindKey == true)
						{
							msgLog.PlayTimeTick = UInt64.Parse(strValue);
						}

					}

					dataService.NotifyEventLog(msgLog);
				}
				else if (messageType == 0x00000901.ToString())
				{
					activeMQMessageClient.Disconnect();
                    logger.Info("MOM Disconnect!!!");

                    // With mqPort still 0 no connect was ever attempted, so the client is only
                    // disconnected, and no reconnect or disconnect notice is sent.
                    if (mqPort > 0)
                    {
                        string errCodeDesc = "";
                        uint nErrStatus = 0;
                        bool bConnected = InitializeMessageQueue(this.serverIP, mqPort, ref errCodeDesc, ref nErrStatus);
						if (bConnected == true)
						{
							dataService.NotifyMOMReconnect();
                            logger.Info("MOM Reconnect Success !!!");
							return 0;
						}

						Thread.Sleep(10000);

						int count = 0;
						bool flagMsmq = false;
						// On the MEDIA_CONVERTER model the attempt limit is skipped, so retries
						// continue until connected or until Release clears threadStarted.
						if (CommUtil.GetModelType() == MODEL_TYPE.MEDIA_CONVERTER)
							flagMsmq = true;

						while (bConnected == false)
						{
							if ((count > 20) && (flagMsmq == false))
							{
								break;
							}

							if (threadStarted == false)//중간에 Dispose되면 빠져나가게..
							{
								break;
							}

							// InitializeMessageQueue disconnects again and reconnects with the
							// same exception listener; consumers are not re-added here.
							bConnected = InitializeMessageQueue(this.serverIP, (ushort)mqPort, ref errCodeDesc, ref nErrStatus);
							if (bConnected)
							{
								break;
							}

							count++;

							Thread.Sleep(10000);
						}

						// Exactly one of NotifyMOMReconnect or NotifyMOMDisconnect is sent once
						// the loop ends, with the last Connect status logged on failure.
						if (bConnected)
						{
                            logger.Info("MOM Reconnect Success !!!");
							dataService.NotifyMOMReconnect();
						}
						else
						{
							logger.Info(string.Format("MOM Reconnect Fail !!! [{0}]", nErrStatus));
							dataService.NotifyMOMDisconnect();
						}

					}

				}
				else if (messageType == "serverState")
				{
					string serverStateInfo = MQMsg.ToString();
					logger.Info("MQServiceImplementation.NotifyEvent3() - serverState : " + serverStateInfo);
					dataService.NotifyServerStatus(serverStateInfo);
				}
				else if (messageType == "MsgExcessiveEvent")
				{
					logger.Info("MQServiceImplementation.NotifyEvent3() - MsgExcessiveEvent");
					// The type name itself is passed as the status string, since this message
					// carries no body that is used.
					dataService.NotifyServerStatus(messageType);
				}
                else if (messageType == "permissionExpiration")
                {
                    string expireChannels = MQMsg.ToString();
                    logger.Info("MQServiceImplementation.NotifyEvent3() - permissionExpiration : " + expireChannels);
                    dataService.NotifyChannelExpiration(expireChannels);
                }
				else if(messageType == "MsgForcedRestart")
				{
					string checkFrom = MQMsg.ToString();
					logger.Info("MQServiceImplementation.NotifyEvent3() - MsgForcedRestart : " + checkFrom);
					dataService.NotifyForceRestart(checkFrom);
				}
				else if(messageType == "OrderingMsg")
				{
					// Ordering lists that fail to parse are dropped without any log line.
					List<ordering> list = null;
					try
					{
						list = JsonConvert.DeserializeObject<List<ordering>>(MQMsg.ToString());
					}
					catch (JsonException)
					{
						
					}

					if (list == null)
						return 0;

					dataService.NotifyOrdering(list);
					
				}

				return 0;
			}
			catch (Exception e)
			{
				logger.Error("[EXCEPTION] MQServiceImplementation.NotifyEvent3 : " + e.Message);
			}

			return 0;
		}

		#endregion

		public void DeleteSelector()
		{
			activeMQMessageClient.RemoveConsumer();
		}


        /// <summary>
        /// Always disconnects first, so repeated calls from the reconnect loop start from a clean
        /// client. It records ipAddress and mqPort before connecting, so later reconnects reuse
        /// them even if this attempt fails. Connect returns 0 on success; any other value is copied
        /// into nErrStatus, and the method returns false.
        /// </summary>
        public bool InitializeMessageQueue(string ipAddress, ushort mqPort, ref string messageQueueID, ref uint nErrStatus)
        {

			activeMQMessageClient.Disconnect();

			bool bRet = false;
            this.serverIP = ipAddress;
            this.mqPort = mqPort;
            nErrStatus = (uint)activeMQMessageClient.Connect(ipAddress, mqPort, Dele_ExceptionListener);

            if (nErrStatus == 0)
            {
                // On success the messageQueueID argument receives the client's IP as text, not a
                // queue name.
                messageQueueID = activeMQMessageClient.GetClientIp().ToString();
				bRet = true;
            }
            else
            {
				bRet = false;
            }

			return bRet;
        }

        /// <summary>
        /// Records the login identity used by the self-echo filter in NotifyEvent; always returns
        /// 0.
        /// </summary>
        public int SetSessionID(string sessionID, Guid nUID, Guid nLogInUserGroupID)
        {
            currentLogInUID = nUID;
			currentLogInUserGruopID = nLogInUserGroupID;

            this.sessionID = sessionID;
            return 0;
        }

        /// <summary>
        /// Clears only the session id; currentLogInUID is kept, so the self-echo filter still
        /// applies.
        /// </summary>
        public void RePostLogin()
        {
            this.sessionID = "";
        }

        /// <summary>
        /// Needs a live connection from InitializeMessageQueue. It registers two consumers: the
        /// default destination, whose JSON-wrapped messages go to EventListenerFunc, and
        /// "EVENT_TOPIC", whose raw strings go to TsEventListenerFunc. Only the second result is
        /// returned; the first is only logged.
        /// </summary>
        public int AddSelector(string componentGuid, string domainGuid)
        {
            int nRet = activeMQMessageClient.AddConsumer((int)MQClient.MsgQueueMemberType.MESSAGE_CONSUMER, componentGuid, domainGuid, "", Dele_EventCallBack);
            if (nRet == 0)
                logger.Info("MQServiceImplementation : AddSelector Success 1");
            else
                logger.Info("MQServiceImplementation : AddSelector Failed 1");

            nRet = activeMQMessageClient.AddConsumer("EVENT_TOPIC", (int)MQClient.MsgQueueMemberType.MESSAGE_CONSUMER, componentGuid, domainGuid, "", Dele_TsEventCallBack);
            if (nRet == 0)
                logger.Info("MQServiceImplementation : AddSelector Success 2");
            else
                logger.Info("MQServiceImplementation : AddSelector Failed 2");

            return nRet;
        }


        /// <summary>
        /// Holds the lock only while dequeuing, so a slow NotifyEvent, such as a reconnect that can
        /// take minutes, never blocks the listener callbacks. When the queue is empty it polls
        /// every 10 ms. If an exception escapes and threadStarted is still true, it starts a
        /// replacement thread and stores it in eventThread, so Release joins the new thread.
        /// </summary>
        public void SendEventThread()
        {
            try
            {
                while (threadStarted == true)
                {
                    LogEvent logBuf = null;
                    lock (eventDataQueue)
                    {
                        if (eventDataQueue.Count > 0)
                            logBuf = eventDataQueue.Dequeue();
                    }

                    if (logBuf == null)
                    {
                        Thread.Sleep(10);
                        continue;
                    }

					NotifyEvent(logBuf.messageType, logBuf.messageObject);
				}

            }
            catch (System.Exception e)
            {
                logger.Error("[EXCEPTION] MQServiceImplementation.SendEventThread : " + e.Message);

                if (threadStarted == true)
                {
                    ThreadStart eventThreadStart = new ThreadStart(SendEventThread);
                    eventThread = new Thread(eventThreadStart);
                    eventThread.Name = "SendEventThread";
                    eventThread.Start();
                }
            }
        }

    }
}
