/*
 * Converts between in-process data objects and the web-service stub models for four areas:
 * event-log queries, licenses, email settings and event-action workflows. For a query,
 * convert(LogQuery) builds the request stub, and ConvertEventMessageList later writes the server's
 * reply back into the same LogQuery. That reply carries total and per-type counts, log entries and
 * failover history. Times are normally sent as UTC millisecond values and returned as local
 * DateTime values; the MED time type instead uses formatted date strings in both directions. All
 * methods are static and keep no state between calls; only ConvertLicense uses the class's logger.
 */
using System;
using System.Collections.Generic;
using System.Linq;

using RENSATO.SSM.Libraries.DataStructure;
using RENSATO.SSM.Libraries.DataStructure.Control;
using RENSATO.SSM.Libraries.DataStructure.Channels;

using Library.Logger;
using Services.DataService.WebService;


namespace Services.DataService
{
    /// <summary>
    /// object converter
    /// </summary>
    public partial class ObjectConverter
    {

        /// <summary>
        /// 서버와 이벤트로그 조회에 필요한 정보를 교환하기 위해 convert를 하는 함수
        /// </summary>
        /// <param name="logQuery">convert
        /// ed logQuery</param>
        /// <returns>convert된 logQuery를 stub형태로 전송</returns>
        public static LogQueryStubModel convert(LogQuery logQuery)
        {
            // Builds the request stub. The source-type and type lists are always created, even
            // when empty, so the stub never carries a null for either.
            LogQueryStubModel stubLogQuery = new LogQueryStubModel();
            stubLogQuery.SourceTypeList = new LogQueryStubModel.SourceType();
            stubLogQuery.SourceTypeList.ID = new List<int>();
            stubLogQuery.TypeList = new LogQueryStubModel.TypeID();
            stubLogQuery.TypeList.ID = new List<int>();
            // Splits each event type: LOG_TYPE members named as source types go to SourceTypeList,
            // and any other type goes to TypeList. For example, a query holding _SOURCE_TYPE_CH
            // and one non-source type sends one ID in each list.
            for (int i = 0; i < logQuery.m_lstEvtTypeInfo.Count; i++)
            {
                switch (logQuery.m_lstEvtTypeInfo[i].m_nType)
                {

                    case LOG_TYPE._SOURCE_TYPE_DEV:
                    case LOG_TYPE._SOURCE_TYPE_CH:
                    case LOG_TYPE._SOURCE_TYPE_IN:
                    case LOG_TYPE._SOURCE_TYPE_OUT:
                    case LOG_TYPE._SOURCE_TYPE_SWITCH:
                    case LOG_TYPE._SOURCE_TYPE_DIRECTINPUT:
                    case LOG_TYPE._SOURCE_TYPE_SMARTINPUT:
                    case LOG_TYPE._SOURCE_TYPE_SUBTYPE:
                        stubLogQuery.SourceTypeList.ID.Add((int)logQuery.m_lstEvtTypeInfo[i].m_nType);
                        break;
                    default:
                        stubLogQuery.TypeList.ID.Add((int)logQuery.m_lstEvtTypeInfo[i].m_nType);
                        break;
                }
            }
            stubLogQuery.SourceIdList = new LogQueryStubModel.SourceID();
            stubLogQuery.SourceIdList.ID = new List<string>();
            // Each selected device id is sent in its ToString() form.
            for (int i = 0; i < logQuery.m_lstDevUuid.Count; i++)
            {
                stubLogQuery.SourceIdList.ID.Add(logQuery.m_lstDevUuid[i].ToString());
            }
            // SourcePidList is created only when there is at least one all-channel device;
            // otherwise the stub leaves it unset.
            if(logQuery.m_lstDevUuidforAllCh.Count != 0)
            {
                stubLogQuery.SourcePidList = new LogQueryStubModel.SourcePID();
                stubLogQuery.SourcePidList.ID = new List<string>();
                for (int i = 0; i < logQuery.m_lstDevUuidforAllCh.Count; i++)
                {
                    stubLogQuery.SourcePidList.ID.Add(logQuery.m_lstDevUuidforAllCh[i].ToString());
                }

            }  
            // m_nStatus is a flag mask, and each set flag adds its own server code. A mask holding
            // CS_UNCONFIRMED and CS_CONFIRMED therefore sends [1, 16], and a mask with no flags
            // sends an empty list.
            stubLogQuery.StatusList = new LogQueryStubModel.Status();
            stubLogQuery.StatusList.ID = new List<int>();
            if (((logQuery.m_nStatus) & CONFIRM_STATUS.CS_UNCONFIRMED) == CONFIRM_STATUS.CS_UNCONFIRMED)
                stubLogQuery.StatusList.ID.Add(1);
            if (((logQuery.m_nStatus) & CONFIRM_STATUS.CS_IN_PROCESS) == CONFIRM_STATUS.CS_IN_PROCESS)
                stubLogQuery.StatusList.ID.Add(2);
            if (((logQuery.m_nStatus) & CONFIRM_STATUS.CS_CONFIRMED) == CONFIRM_STATUS.CS_CONFIRMED)
                stubLogQuery.StatusList.ID.Add(16);
            // The Etc block is attached only when a user name, a nonzero numeric keyword or a
            // keyword text is present. With none of them, EtcList keeps its default.
            if (logQuery.m_strUser != "" || logQuery.m_nKeyword != 0 || logQuery.m_strKeyword != "")
            {
                LogQueryStubModel.Etc etc = new LogQueryStubModel.Etc();
                //Create list
                if (logQuery.m_strUser != "")
                {
                    etc.UserList = new LogQueryStubModel.Etc.User();
                    etc.UserList.name = new List<string>();
                    etc.UserList.name.Add(logQuery.m_strUser);
                }

                // The numeric keyword is sent as its decimal text, so a keyword of 42 becomes
                // "42".
                if (logQuery.m_nKeyword != 0)
                {
                    etc.KeywordList = new LogQueryStubModel.Etc.Keyword();
                    etc.KeywordList.ID = new List<string>();
                    etc.KeywordList.ID.Add(logQuery.m_nKeyword.ToString());
                }

                if (logQuery.m_strKeyword != "")
                {
                    etc.KeywordList = new LogQueryStubModel.Etc.Keyword();
                    etc.KeywordList.ID = new List<string>();
                    etc.KeywordList.ID.Add(logQuery.m_strKeyword);
                }

                stubLogQuery.EtcList = etc;
            }

            // TimeBase carries the numeric value of the time-type enum, and the server uses it to
            // read the start and end strings below.
            stubLogQuery.TimeBase = (int)logQuery.m_nTimeType;

            //Convert UTC Dateime
            string strStart = string.Format("{0}", logQuery.m_tStart.ToUniversalTime().ConvertDateTimeToMillisecondsTimeT());
            string strEnd = string.Format("{0}", logQuery.m_tEnd.ToUniversalTime().ConvertDateTimeToMillisecondsTimeT());

            // MED sends the unconverted local times as "yyyy-MM-dd HH:mm:ss.fff" text instead,
            // replacing the millisecond values computed above.
            if (logQuery.m_nTimeType == CONFIRM_TIME_TYPE.MED)
            {
                strStart = string.Format("{0:yyyy-MM-dd HH:mm:ss.fff}", logQuery.m_tStart);
                strEnd = string.Format("{0:yyyy-MM-dd HH:mm:ss.fff}", logQuery.m_tEnd);
            }

            stubLogQuery.StartTime = strStart;
            stubLogQuery.EndTime = strEnd;

            //Paging
            stubLogQuery.Page = (int)logQuery.m_nResStartIndex;
            // Page is filled from the result start index and NumPerPage from the result count,
            // both passed through unchanged.
            stubLogQuery.NumPerPage = logQuery.m_nResCount;
            stubLogQuery.PlateDigit = (int)logQuery.m_nPlateDigit; 
            
            // Context
            stubLogQuery.Context = new List<string>();

            // EventContext equals at most one of the three values, so Context holds zero or one
            // entry. Any value other than OCCUR, START or END sends an empty list.
            if (logQuery.EventContext == EVENT_CONTEXT.OCCUR)
            {
                stubLogQuery.Context.Add("occur");
            }

            if (logQuery.EventContext == EVENT_CONTEXT.START)
            {
                stubLogQuery.Context.Add("start");
            }

            if (logQuery.EventContext == EVENT_CONTEXT.END)
            {
                stubLogQuery.Context.Add("end");
            }

            return stubLogQuery;
        }

        /// <summary>
        /// 스터브 이벤트 메시지 리스트를 logQuery의 m_lstLog 리스트로 변환  및 총개수, 타입별 개수 변환
        /// </summary>
        /// <param name="workFlowMessageStubModel"></param>
        /// <param name="logQuery"></param>
        public static void ConvertEventMessageList(WorkFlowMessageStubModel workFlowMessageStubModel, ref LogQuery logQuery)
        {
            // Fills the caller's LogQuery in place. It appends to m_lstResCount, m_lstLog and
            // failoverHistoryList without clearing them, so calling it twice on the same query
            // accumulates entries. Each part of the reply is skipped when that part is null.
            if (workFlowMessageStubModel.MetaInfo != null)
            {
                // EventCount is cast to uint for the total count.
                logQuery.m_nTotalCount = (uint)workFlowMessageStubModel.MetaInfo.EventCount;

                // For MED, the reply's end time is copied as-is, even when null. Otherwise a
                // non-null value is read as a millisecond number: "" stays "", a positive value
                // becomes local "yyyy-MM-dd HH:mm:ss.fff" text, and zero or a negative value
                // becomes "". A null value leaves m_strResultEndTime unchanged.
                if (logQuery.m_nTimeType == CONFIRM_TIME_TYPE.MED)
                    logQuery.m_strResultEndTime = workFlowMessageStubModel.MetaInfo.ResultEndTime;
                else if (workFlowMessageStubModel.MetaInfo.ResultEndTime != null)
                {
                    string strResultEndTime = workFlowMessageStubModel.MetaInfo.ResultEndTime;
                    if (strResultEndTime == "")
                    {
                        logQuery.m_strResultEndTime = "";
                    }
                    else
                    {
                        // Convert.ToInt64 throws FormatException on non-numeric text, and this
                        // method does not catch it.
                        long lResultEndTimeT = Convert.ToInt64(strResultEndTime);

                        if (lResultEndTimeT > 0)
                        {
                            logQuery.m_strResultEndTime = string.Format("{0:yyyy-MM-dd HH:mm:ss.fff}", lResultEndTimeT.ConvertMillisecondsTimeTToDateTime(DateTimeKind.Local)); // UTC to Local
                        }
                        else
                        {
                            logQuery.m_strResultEndTime = "";
                        }
                    }
                }

                // Adds one per-type count entry for each EventInfo. This expects EventListInfo and
                // its EventInfo list to be present whenever MetaInfo is.
                foreach (var eventInfo in workFlowMessageStubModel.MetaInfo.EventListInfo.EventInfo)
                {
                    LogQuery.ResCount resCount = new LogQuery.ResCount();
                    resCount.m_nType = (LOG_TYPE)eventInfo.Type;
                    resCount.m_nCount = (uint)eventInfo.Count;
                    resCount.m_nNewCount = (uint)eventInfo.CountOfNew;
                    logQuery.m_lstResCount.Add(resCount);
                }
            }

            if (workFlowMessageStubModel.EventMessageList != null)
            {
                // Turns each event message into a Log and appends it to m_lstLog in the order the
                // server sent them.
                foreach (var eventmessage in workFlowMessageStubModel.EventMessageList.EventMessage)
                {
                    Log eventlog = new Log();
                    eventlog.m_nLogID = eventmessage.ID;
                    Guid systemUuid = Guid.Empty;

                    // TryParse leaves Guid.Empty when the text is null or malformed, so a bad
                    // system id gives an empty Guid instead of an exception. The source and parent
                    // ids below follow the same rule.
                    Guid.TryParse(eventmessage.SystemUuid, out systemUuid);
                    eventlog.m_systemUuid = systemUuid;
                    eventlog.m_nSourceType = (ulong)eventmessage.SourceType;
                    eventlog.m_nType = (LOG_TYPE)eventmessage.Type;
                    Guid sourceUuid = Guid.Empty;

                    Guid.TryParse(eventmessage.SourceID, out sourceUuid);
                    eventlog.Uuid = sourceUuid;
                    // The device uuid is set only for a non-empty parent id; otherwise
                    // m_DeviceUuid keeps whatever the Log constructor gave it.
                    if (eventmessage.SourceParentID != null && eventmessage.SourceParentID != "")
                    {
                        Guid deviceUuid = Guid.Empty;

                        Guid.TryParse(eventmessage.SourceParentID, out deviceUuid);
                        eventlog.m_DeviceUuid = deviceUuid;
                    }
                    // Null text fields are replaced with "" so code reading these logs can compare
                    // against "" without null checks.
                    eventlog.m_strName = eventmessage.Classification;
                    if (eventlog.m_strName == null)
                        eventlog.m_strName = "";
                    eventlog.m_strUser = eventmessage.UserID;
                    if (eventlog.m_strUser == null)
                        eventlog.m_strUser = "";
                    eventlog.m_strKeyword = eventmessage.ResultKeyword;
                    if (eventlog.m_strKeyword == null)
                        eventlog.m_strKeyword = "";
                    eventlog.m_strDescription = eventmessage.ResultDescription;
                    if (eventlog.m_strDescription == null)
                        eventlog.m_strDescription = "";
                    // Detection and confirm times come in as millisecond values and are converted
                    // to local DateTime. OccurrenceTime is kept as the raw number in
                    // m_nDeviceTime.
                    eventlog.m_tTime = eventmessage.DetectionTime.ConvertMillisecondsTimeTToDateTime(DateTimeKind.Local);
                    eventlog.m_nDeviceTime = (ulong)eventmessage.OccurrenceTime;
                    eventlog.m_tConfirmTime = eventmessage.ConfirmTime.ConvertMillisecondsTimeTToDateTime(DateTimeKind.Local);
                    eventlog.m_nStatus = (CONFIRM_STATUS)eventmessage.Status;
                    eventlog.m_nSubLogType = (uint)eventmessage.SubType;

                    if (eventmessage.MetaInfo != null)
                    {
                        // Unlike the TryParse calls above, new Guid throws when ElementID is null
                        // or malformed, so a present MetaInfo needs a well-formed ElementID.
                        eventlog.m_nElementID = new Guid(eventmessage.MetaInfo.ElementID);
                        eventlog.m_strLogMsg = eventmessage.MetaInfo.Message;
                    }

                    // Only the exact lowercase strings "occur", "start" and "end" are mapped. Any
                    // other text leaves EventContext at its default.
                    if (eventmessage.Context != null)
                    {
                        if (eventmessage.Context == "occur")
                        {
                            eventlog.EventContext = EVENT_CONTEXT.OCCUR;
                        }
                        else if (eventmessage.Context == "start")
                        {
                            eventlog.EventContext = EVENT_CONTEXT.START;
                        }
                        else if (eventmessage.Context == "end")
                        {
                            eventlog.EventContext = EVENT_CONTEXT.END;
                        }
                    }

                    Dictionary<string, string> Keypair = new Dictionary<string, string>();

                    string key = "";
                    string value = "";

                    if (eventmessage.Parameter != null)
                    {
                        // Every parameter pair is copied into the MQ_Event's Parameter by key.
                        // Four known keys are also copied into their own Log fields.
                        MQ_Event l_evtExtraInfo = new MQ_Event();

                        foreach (var temp in eventmessage.Parameter)
                        {
                            key = temp.Key;
                            value = temp.Value;

                            Keypair.Add(key, value);
                            l_evtExtraInfo.Parameter[key] = value;

                            // Parameters are applied after MetaInfo, so a "message" parameter
                            // replaces the message taken from MetaInfo.
                            if (key == "message")
                            {
                                eventlog.m_strLogMsg = value;
                            }
                            else if (key == "userAddress")
                            {
                                eventlog.m_strUserAddress = value;
                            }
                            else if (key == "sourceName")
                            {
                                eventlog.m_strSourceName = value;
                            }
                            else if (key == "sourceAddress")
                            {
                                eventlog.m_strSourceAddress = value;
                            }
                        }
                        // m_evtExtraInfo is assigned only when the message has parameters.
                        eventlog.m_evtExtraInfo = l_evtExtraInfo;
                    }

                    logQuery.m_lstLog.Add(eventlog);
                }
            }

            if(workFlowMessageStubModel.FailBackHistoryList != null)
            {
                // Copies each failover history record field by field into the query's
                // failoverHistoryList.
                foreach (SmFailoverHistoryStubModel failoverHistoryStub in workFlowMessageStubModel.FailBackHistoryList.FailBackHistory)
                {
                    LogQuery.FailoverHistory failoverHistory = new LogQuery.FailoverHistory();
                    failoverHistory.failBackTime = failoverHistoryStub.failBackTime;
                    failoverHistory.failOverParentGuid = failoverHistoryStub.failOverParentGuid;
                    failoverHistory.failOverServerGuid = failoverHistoryStub.failOverServerGuid;
                    failoverHistory.failOverTime = failoverHistoryStub.failOverTime;
                    failoverHistory.unitGuid = failoverHistoryStub.unitGuid;

                    logQuery.failoverHistoryList.Add(failoverHistory);
                }
            }
        }


        #region License convert
        /// <summary>
        /// Parse failures for either guid are logged, with separate messages for null and malformed
        /// text. Guid.Empty is then stored and conversion continues, so this method does not throw
        /// on a bad guid.
        /// </summary>
        public static LicenseInformation ConvertLicense(LicenseStubModel licenseStubModel)
        {
            LicenseInformation licenseInformation = new LicenseInformation();

            Guid uuid = Guid.Empty;
            if (!Guid.TryParse(licenseStubModel.guid, out uuid))
            {
                if (licenseStubModel.guid == null)
                    logger.Error($"[EXCEPTION] ConvertLicense licenseStubModel.guid parse fail - null");
                else
                    logger.Error($"[EXCEPTION] ConvertLicense licenseStubModel.guid parse fail - guid : {licenseStubModel.guid}");
            }
            licenseInformation.guid = uuid;

            Guid serverUid = Guid.Empty;
            if (!Guid.TryParse(licenseStubModel.serverGuid, out serverUid))
            {
                if (licenseStubModel.serverGuid == null)
                    logger.Error($"[EXCEPTION] ConvertLicense licenseStubModel.serverGuid parse fail - null");
                else
                    logger.Error($"[EXCEPTION] ConvertLicense licenseStubModel.serverGuid parse fail - guid : {licenseStubModel.serverGuid}");
            }
            licenseInformation.serverGuid = serverUid;

            licenseInformation.serverName = licenseStubModel.serverName;
            licenseInformation.activate = licenseStubModel.activate;
            licenseInformation.address = licenseStubModel.address;
            // The expiry is the sum createTime + totalTime read as one millisecond value and
            // converted to local time. For example, createTime 1000 and totalTime 500 convert the
            // value 1500. The result is stored as "yyyy-MM-dd" text here and as a DateTime in
            // expireDateTime below.
            licenseInformation.expireDate = string.Format("{0:yyyy-MM-dd}", (licenseStubModel.createTime + licenseStubModel.totalTime).ConvertMillisecondsTimeTToDateTime(DateTimeKind.Local)); // Local 
            licenseInformation.deleted = licenseStubModel.deleted;
            licenseInformation.featureId = licenseStubModel.featureId;
            licenseInformation.licenseId = licenseStubModel.licenseId;
            licenseInformation.local = licenseStubModel.local;
            licenseInformation.productKey = licenseStubModel.productKey;
            licenseInformation.productName = licenseStubModel.productName;
            // revision is narrowed to int with an unchecked cast.
            licenseInformation.revision = (int)licenseStubModel.revision;
            licenseInformation.recordLicenseChannel = licenseStubModel.recordLicenseChannel;

            int licenseChannel = 0;
            // licenseChannel arrives as text. "16" becomes 16, while null or non-numeric text such
            // as "abc" becomes 0, because int.TryParse returns false for them.
            if (int.TryParse(licenseStubModel.licenseChannel, out licenseChannel))
            {
                licenseInformation.licenseChannel = licenseChannel;
            }
            else
            {
                licenseInformation.licenseChannel = 0;
            }

            licenseInformation.licenseType = licenseStubModel.licenseType;
            licenseInformation.expireDateTime = (licenseStubModel.createTime + licenseStubModel.totalTime).ConvertMillisecondsTimeTToDateTime(DateTimeKind.Local);
            licenseInformation.remainDays = licenseStubModel.remainDays;
            licenseInformation.status = licenseStubModel.status;

            return licenseInformation;
        }
        #endregion


        #region Email Convert
        /// <summary>
        /// Builds the email stub. Boolean settings are sent as 1 or 0, and the email Uuid is sent
        /// as text.
        /// </summary>
        public static EmailStubModel convert(Email email)
        {
            EmailStubModel stubEmail = new EmailStubModel();
            stubEmail.UID = email.Uuid.ToString();
            stubEmail.Type = (int)email.ConfigType;
            stubEmail.Subject = email.m_strSubject;
            stubEmail.SenderName = email.m_strSenderName;
            stubEmail.SenderAddress = email.m_strSenderAddr;
            stubEmail.SenderServer = email.m_strSenderServer;
            stubEmail.UseAuthentication = email.m_nUseAuthentication;
            stubEmail.SenderID = email.m_strSenderID;
            stubEmail.SenderPassword = email.m_strSenderPwd;
            stubEmail.SMTPPort = email.m_nSMTPPort;
            stubEmail.UseSSL = email.m_bUseSSL ? 1 : 0;
            stubEmail.SendInterval = email.m_nSendInterval;

            // Each receiver stub repeats the email's UID. EMAILRECEIVER is created here only when
            // the first receiver is added, so an email with no receivers leaves it at the stub's
            // default.
            foreach (Email.Receiver item in email.m_lstReceiver)
            {                
                EmailStubModel.EmailReceiverStubModel email_stubReceiver = new EmailStubModel.EmailReceiverStubModel();
                email_stubReceiver.EmailUID = email.Uuid.ToString();
                email_stubReceiver.UserUID = item.m_nUserGuID.ToString();
                email_stubReceiver.IsCC = item.m_bCC ? 1 : 0;
                email_stubReceiver.Address = item.m_strAddress;

                if (stubEmail.EMAILRECEIVER == null)
                    stubEmail.EMAILRECEIVER = new List<EmailStubModel.EmailReceiverStubModel>();

                stubEmail.EMAILRECEIVER.Add(email_stubReceiver);
            }
            return stubEmail;
        }

        /// <summary>
        /// Rebuilds an Email from its stub. new Guid throws when UID is null or malformed, and any
        /// nonzero UseSSL becomes true.
        /// </summary>
        public static Email convertEmail(EmailStubModel emailStubModel)
        {
            Email email = new Email();
            email.Uuid = new Guid(emailStubModel.UID);
            email.m_strSubject = emailStubModel.Subject;
            email.m_strSenderName = emailStubModel.SenderName;
            email.m_strSenderAddr = emailStubModel.SenderAddress;
            email.m_strSenderServer = emailStubModel.SenderServer;
            email.m_nUseAuthentication = emailStubModel.UseAuthentication;
            email.m_strSenderID = emailStubModel.SenderID;
            email.m_strSenderPwd = emailStubModel.SenderPassword;
            email.m_nSMTPPort = emailStubModel.SMTPPort;
            email.m_bUseSSL = (emailStubModel.UseSSL== 0 ? false : true);
            email.m_nSendInterval = emailStubModel.SendInterval;

            if (emailStubModel.EMAILRECEIVER != null)
            {
                foreach (EmailStubModel.EmailReceiverStubModel item in emailStubModel.EMAILRECEIVER)
                {
                    Email.Receiver receiver = new Email.Receiver();
                    email.Uuid = new Guid(item.EmailUID);
                    // A null UserUID becomes Guid.Empty. Any other text must be a well-formed
                    // guid, or new Guid throws.
                    receiver.m_nUserGuID = item.UserUID != null ? new Guid(item.UserUID) : Guid.Empty;
                    // IsCC is read the same way as UseSSL, so any nonzero value marks a CC
                    // receiver.
                    receiver.m_bCC = (item.IsCC == 0 ? false : true);
                    receiver.m_strAddress = item.Address;

                    email.m_lstReceiver.Add(receiver);
                }
            }

            return email;
        }
        #endregion

        #region Log Action
        /// <summary>
        /// Stub EventActionTable 을 Workflow 로 변경하여 Stub EventActionList로 반환
        /// </summary>
        /// <param name="eventActionTable"></param>
        /// <returns></returns>
        public static EventActionListStubModel ConvertEventActionTable(EventActionTable eventActionTable)
        {
            // Wraps the single table in a list stub holding exactly one Workflow entry, whose
            // parts all carry the table's Uuid as WorkflowUID.
            EventActionListStubModel stubEventActionList = new EventActionListStubModel();
            stubEventActionList.Workflow = new List<EventActionStubModel>();

            EventActionStubModel stubEventAction = new EventActionStubModel();

            stubEventAction.WorkflowInfo = new WorkflowInfoStubModel();
            stubEventAction.WorkflowInfo.WorkflowUID = eventActionTable.Uuid.ToString();
            stubEventAction.WorkflowInfo.Type = (int)eventActionTable.ConfigType;
            stubEventAction.WorkflowInfo.Name = eventActionTable.Name;
            stubEventAction.WorkflowInfo.Description = eventActionTable.Description;
            // bEnable is sent as 1 or 0, and the schedule guid is sent as text.
            stubEventAction.WorkflowInfo.bEnable = eventActionTable.m_bEnable ? 1 : 0;
            stubEventAction.WorkflowInfo.ScheduleID = eventActionTable.m_nScheduleGuid.ToString();
            stubEventAction.WorkflowInfo.ReturnTime = (int)eventActionTable.m_nReturnTime;
            stubEventAction.WorkflowInfo.DelayTimeSec = eventActionTable.m_nDelayTimeSec;
            stubEventAction.WorkflowInfo.Command = eventActionTable.m_strCommand;
            stubEventAction.WorkflowInfo.Level = (int)eventActionTable.m_nLevel;
            stubEventAction.WorkflowInfo.TalkIndex = (int)eventActionTable.m_nBroadcastFileIndex;
            stubEventAction.WorkflowInfo.TalkFileName = eventActionTable.m_strBroadcastFileName;
            stubEventAction.WorkflowInfo.createTime = eventActionTable.m_nCreateTime;
            stubEventAction.WorkflowInfo.ruleType = eventActionTable.m_ruleType;
            stubEventAction.WorkflowInfo.timeExpression = eventActionTable.m_timeExpression;
            stubEventAction.WorkflowInfo.CGITxtList = new List<string>();
            // The CGI text is trimmed, split into CRLF lines with blank lines dropped, and cut to
            // the first 16 lines. This cut happens before the URL check, so invalid lines still
            // count toward the 16.
            stubEventAction.WorkflowInfo.CGITxtList = eventActionTable.m_strCgi.Trim().Split(new string[] { "\r\n" }, StringSplitOptions.RemoveEmptyEntries).Take(16).ToList();

            for (int i = 0; i < stubEventAction.WorkflowInfo.CGITxtList.Count; ++i)
            {
                bool bResult = Uri.TryCreate(stubEventAction.WorkflowInfo.CGITxtList[i], UriKind.Absolute, out Uri uriResult)
                            && (uriResult.Scheme == Uri.UriSchemeHttp || uriResult.Scheme == Uri.UriSchemeHttps);
                if (!bResult)
                {
                    stubEventAction.WorkflowInfo.CGITxtList[i] = "";
                }
            }
            stubEventAction.WorkflowInfo.CGITxtList.RemoveAll(string.IsNullOrWhiteSpace);


            // The composite type is sent as text, and any value other than OR, AND or SEQUENCE
            // falls back to "OR".
            if (eventActionTable.m_nCompositeEventType == COMPOSITE_EVENT_TYPE.OR)
                stubEventAction.WorkflowInfo.Option = "OR";
            else if (eventActionTable.m_nCompositeEventType == COMPOSITE_EVENT_TYPE.AND)
                stubEventAction.WorkflowInfo.Option = "AND";
            else if (eventActionTable.m_nCompositeEventType == COMPOSITE_EVENT_TYPE.SEQUENCE)
                stubEventAction.WorkflowInfo.Option = "SEQUENCE";
            else
                stubEventAction.WorkflowInfo.Option = "OR";

            // The composite event duration is sent as an int.
            stubEventAction.WorkflowInfo.Duration = (int)eventActionTable.m_nCompositeEventDurationTime;

            stubEventAction.EventList = new EventListStubModel();
            stubEventAction.EventList.Event = new List<EventListStubModel.EventStubModel>();
            // Each triggering event is sent with the workflow UID, its root uid and its unit type.
            foreach (var eventInfo in eventActionTable.m_lstEvent)
            {
                EventListStubModel.EventStubModel stubEventInfo = new EventListStubModel.EventStubModel();
                stubEventInfo.WorkflowUID = eventActionTable.Uuid.ToString();
                stubEventInfo.RootUID = eventInfo.m_Uuid.ToString();
                stubEventInfo.nEventType = (int)eventInfo.m_nUnitType;
                stubEventAction.EventList.Event.Add(stubEventInfo);
            }

            stubEventAction.ActionList = new ActionListStubModel();

            // The four action containers are created only when the table has at least one action.
            // Otherwise they keep the ActionListStubModel defaults.
            if (eventActionTable.m_lstAction.Count > 0)
            {
                stubEventAction.ActionList.AlarmOutAction = new List<ActionListStubModel.AlarmOutActionStubModel>();
                stubEventAction.ActionList.CameraAction = new List<ActionListStubModel.CameraActionStubModel>();
                stubEventAction.ActionList.CmdAction = new List<ActionListStubModel.CmdActionStubModel>();
                stubEventAction.ActionList.CgiAction = new ActionListStubModel.CgiActionStubModel();

                foreach (var actionInfo in eventActionTable.m_lstAction)
                {
                    // The numeric unit type selects the stub list, and actionInfo is cast to the
                    // matching action subclass. An action whose object is not that subclass throws
                    // InvalidCastException. Unit types matching none of the four codes are
                    // skipped.
                    if ((int)actionInfo.m_nUnitType == 6000)
                    {
                        ActionListStubModel.AlarmOutActionStubModel stubRelayActionTable = new ActionListStubModel.AlarmOutActionStubModel();
                        stubRelayActionTable.WorkflowUID = eventActionTable.Uuid.ToString();
                        stubRelayActionTable.TargetUID = actionInfo.m_Uuid.ToString();
                        stubRelayActionTable.bAlarmOutEnable = ((EventActionTable.RelayAction)actionInfo).m_bUse ? 1 : 0;
                        stubEventAction.ActionList.AlarmOutAction.Add(stubRelayActionTable);
                    }
                    else if ((int)actionInfo.m_nUnitType == 4000)
                    {
                        ActionListStubModel.CameraActionStubModel stubCameraActionTable = new ActionListStubModel.CameraActionStubModel();
                        stubCameraActionTable.WorkflowUID = eventActionTable.Uuid.ToString();
                        stubCameraActionTable.TargetUID = actionInfo.m_Uuid.ToString();
                        stubCameraActionTable.UseTalk = ((EventActionTable.CameraAction)actionInfo).m_bBroadcast ? 1 : 0;
                        // Each optional camera index is sent only when its enable flag is set, and
                        // 0 is sent otherwise. For example, m_bPreset false with m_nPresetIndex 3
                        // sends 0. Recording time follows the same rule.
                        stubCameraActionTable.nPresetIndex = ((EventActionTable.CameraAction)actionInfo).m_bPreset ? ((EventActionTable.CameraAction)actionInfo).m_nPresetIndex : 0;
                        stubCameraActionTable.bInstantViewer = (int)((EventActionTable.CameraAction)actionInfo).m_bInstantViewer;
                        stubCameraActionTable.bInstantViewerRecord = ((EventActionTable.CameraAction)actionInfo).m_bVideoExport ? 1 : 0;
                        stubCameraActionTable.ShowThumbnail = ((EventActionTable.CameraAction)actionInfo).m_bShowThumbnail ? 1 : 0;
                        stubCameraActionTable.PTZTouring = ((EventActionTable.CameraAction)actionInfo).m_bTour ? ((EventActionTable.CameraAction)actionInfo).m_nTourIndex : 0;
                        stubCameraActionTable.PTZSwing = ((EventActionTable.CameraAction)actionInfo).m_bSwing ? ((EventActionTable.CameraAction)actionInfo).m_nSwingIndex : 0;
                        stubCameraActionTable.PTZGroup = ((EventActionTable.CameraAction)actionInfo).m_bGroup ? ((EventActionTable.CameraAction)actionInfo).m_nGroupIndex : 0;
                        stubCameraActionTable.eventRecordTimeSec = ((EventActionTable.CameraAction)actionInfo).m_bRecording ? (int)((EventActionTable.CameraAction)actionInfo).m_nRecordingTime : 0;
                        stubCameraActionTable.bRecordingStop = ((EventActionTable.CameraAction)actionInfo).m_bRecordingStop ? 1 : 0;
                        stubEventAction.ActionList.CameraAction.Add(stubCameraActionTable);
                    }
                    else if ((int)actionInfo.m_nUnitType == 2144)
                    {
                        ActionListStubModel.CmdActionStubModel stubCmdActionTable = new ActionListStubModel.CmdActionStubModel();
                        stubCmdActionTable.WorkflowUID = eventActionTable.Uuid.ToString();
                        stubCmdActionTable.TargetUID = actionInfo.m_Uuid.ToString();
                        stubCmdActionTable.bCmd = ((EventActionTable.CmdAction)actionInfo).m_bCmd ? 1 : 0;
                        stubEventAction.ActionList.CmdAction.Add(stubCmdActionTable);
                    }
                    else if ((int)actionInfo.m_nUnitType == 2145)
                    {
                        // CgiAction is a single object rather than a list, so a later matching
                        // action replaces an earlier one. Only its workflow UID and enable flag
                        // are set here; the URLs travel in WorkflowInfo.CGITxtList.
                        stubEventAction.ActionList.CgiAction = new ActionListStubModel.CgiActionStubModel();
                        stubEventAction.ActionList.CgiAction.WorkflowUID = eventActionTable.Uuid.ToString();
                        stubEventAction.ActionList.CgiAction.bCgi = ((EventActionTable.CgiAction)actionInfo).m_bCgi ? 1 : 0;
                    }
                }
            }

            // Exactly one console action is always sent, whether or not the table has entries in
            // m_lstAction.
            stubEventAction.ActionList.ConsoleAction = new List<ActionListStubModel.ConsoleActionStubModel>();

            ActionListStubModel.ConsoleActionStubModel stubConsoleActionTable = new ActionListStubModel.ConsoleActionStubModel();
            stubConsoleActionTable.WorkflowUID = eventActionTable.Uuid.ToString();

            stubConsoleActionTable.bSound = eventActionTable.m_bSound ? 1 : 0;

            // Sound path, file name, index and play type are filled only when sound is enabled;
            // otherwise they keep the stub's defaults.
            if (eventActionTable.m_bSound)
            {
                stubConsoleActionTable.soundPath = eventActionTable.m_strSoundPath;
                stubConsoleActionTable.soundFileName = eventActionTable.m_strSoundFileName;
                stubConsoleActionTable.soundFileIndex = eventActionTable.m_nSoundFileIndex;
                stubConsoleActionTable.soundPlayType = eventActionTable.m_nSoundPlayType;
            }
            stubConsoleActionTable.bPopUp = eventActionTable.m_bPopupMsg ? 1 : 0;
            stubConsoleActionTable.layoutGuid = eventActionTable.m_LayoutPopupGuid.ToString();

            // The popup layout guid is sent as "" unless layout popup is enabled.
            if (!(eventActionTable.m_bLayoutPopup))
            {
                stubConsoleActionTable.layoutGuid = "";
            }

            stubEventAction.ActionList.ConsoleAction.Add(stubConsoleActionTable);

            // Exactly one system manager action is always sent, carrying the email flag as 1 or 0.
            stubEventAction.ActionList.SystemManagerAction = new List<ActionListStubModel.SystemManagerActionStubModel>();

            ActionListStubModel.SystemManagerActionStubModel stubSystemManagerActionTable = new ActionListStubModel.SystemManagerActionStubModel();
            stubSystemManagerActionTable.WorkflowUID = eventActionTable.Uuid.ToString();
            stubSystemManagerActionTable.bEmail = eventActionTable.m_bEmail ? 1 : 0;

            stubEventAction.ActionList.SystemManagerAction.Add(stubSystemManagerActionTable);

            stubEventActionList.Workflow.Add(stubEventAction);

            return stubEventActionList;
        }
        #endregion
    }
}
