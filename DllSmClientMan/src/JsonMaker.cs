/*
 * Turns media-server domain objects (components, channels, events, login and registration data)
 * into indented JSON strings with Newtonsoft.Json, usually by first copying them into flat Sm*
 * message objects. Every serialize call uses the one settings object built in the constructor,
 * which drops null members, so absent optional data disappears from the output. Most methods that
 * take a source object return null instead of JSON when that object is null. The private helpers
 * map profile tables, network info, time zones, packed device status words, disk status strings
 * and disk size text to Sm* objects, status enums or integers.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Newtonsoft.Json;

using RENSATO.SSM.Libraries;
using mediaserver.weldelor;
using mediaserver.weldelor.log;
using mediaserver.weldelor.objects;
using RENSATO.SSM.Libraries.DataStructure;
using RENSATO.SSM.Libraries.DataStructure.Channels;

using RENSATO.SSM.MediaServer.Library;
using ww = RENSATO.SSM.MediaServer.Library.DataCenter;
using WebServiceStubDll;
using Newtonsoft.Json.Bson;
using System.Runtime.InteropServices;

namespace DllSmClientMan
{
    partial class JsonMaker : IDisposable
    {
        /// <summary>
        /// Logger obtained for the runtime type of this instance; ConvertChannel writes caught
        /// exceptions to it.
        /// </summary>
        private Log log;
        private JsonSerializerSettings m_JsonSerializerSettings;
        
        public JsonMaker()
        {
            log = Logs.GET(this.GetType());

            m_JsonSerializerSettings = new JsonSerializerSettings();
            // Shared by every serialize call below: properties whose value is null are left out of
            // the JSON rather than written as null, so a missing OID or model name produces no key
            // at all.
            m_JsonSerializerSettings.NullValueHandling = NullValueHandling.Ignore;
        }

        /// <summary>
        /// Serializes any object with the shared settings. There is no null check here, so a null
        /// argument yields the JSON literal null rather than a null string.
        /// </summary>
        public string ConvertJson(object obj)
        {
            return JsonConvert.SerializeObject(obj, Formatting.Indented, m_JsonSerializerSettings);
        }

        /// <summary>
        /// Builds the minimal identity record for a component: its UUID as text, its channel type
        /// as an unsigned number, and the OID kept in the component's temporary parameters. Returns
        /// null for a null component.
        /// </summary>
        public string ConvertComponentHierarchy(BaseComponent component)
        {
            SmComponentMinimum sComponentMinimum;

            string strJson = null;
            string strOID=null;

            if (component != null)
            {
                sComponentMinimum = new SmComponentMinimum();
                sComponentMinimum.guid = component.Uuid.ToString();
                sComponentMinimum.type = (uint)component.ChannelType;
                strOID = null;
                // TryGetValue leaves strOID null when the OID key is absent; the null oid is then
                // dropped from the JSON by the shared settings.
                component.m_lstTempParam.TryGetValue(ww.TEMP_PARAM_KEY.OID, out strOID);

                sComponentMinimum.oid = strOID;

                strJson = JsonConvert.SerializeObject(sComponentMinimum, Formatting.Indented, m_JsonSerializerSettings);
            }

            return strJson;
        }

        /// <summary>
        /// Serializes one channel either as a bare object or, when bListType is true, as a
        /// one-element array, matching the array shape ConvertChannelList produces. A null channel
        /// yields null, and any exception thrown during conversion or serialization is logged and
        /// also yields null.
        /// </summary>
        public string ConvertChannel(BaseChannel channel, bool bListType )
        {
            string strJson = null;

            SmChannel sChannel;
            List<SmChannel> lstSmChannel;

            try
            {
                if (channel != null)
                {
                    sChannel = ConvertToSmChannel(channel);
                    
                    if (bListType)
                    {
                        lstSmChannel = new List<SmChannel>();
                        lstSmChannel.Add(sChannel);

                        strJson = JsonConvert.SerializeObject(lstSmChannel, Formatting.Indented, m_JsonSerializerSettings);
                    }
                    else
                        strJson = JsonConvert.SerializeObject(sChannel, Formatting.Indented, m_JsonSerializerSettings);
                }
            }
            catch (Exception e)
            {
                log.exception(e);
            }

            return strJson;
        }

        /// <summary>
        /// Converts each channel in order and serializes the results as a JSON array; an empty list
        /// gives an empty array and a null list gives null. Unlike ConvertChannel there is no
        /// try/catch, so a failure while converting any channel reaches the caller.
        /// </summary>
        public string ConvertChannelList(List<BaseChannel> lstChannel)
        {
            string strJson = null;

            List<SmChannel> lstSmChannel;

            if (lstChannel != null)
            {
                lstSmChannel = new List<SmChannel>();
                SmChannel sChannel;
                foreach (BaseChannel ch in lstChannel)
                {
                    sChannel = ConvertToSmChannel(ch);
                    lstSmChannel.Add(sChannel);
                }
                strJson = JsonConvert.SerializeObject(lstSmChannel, Formatting.Indented, m_JsonSerializerSettings);
            }

            return strJson;
        }

        /// <summary>
        /// Builds an event notification carrying operation code 161 and the given type, subtype,
        /// classification, status, source and parent IDs, keyword and occurrence time. It then
        /// appends each extra-info pair as a key/value parameter and picks the context string from
        /// nEvtContext.
        /// </summary>
        public string MakeEventMessage( 
            uint                                srcType, 
            uint evtType, 
            Guid uuid, Guid componentUuid, 
            string strClassName, 
            string userId, 
            string keyword, 
            long utc, 
            uint nStatus, 
            uint subEvtType,
            Guid elementUuid, 
            Dictionary<string, string> dicExtInfo,
           EVENT_CONTEXT nEvtContext = EVENT_CONTEXT.OCCUR)
        {
            // The operation code is kept as decimal text and parsed with base 10, giving 161.
            const string mEvType = "161";
            uint operation = Convert.ToUInt32(mEvType, 10);

            SmEventMessage  sEvtMsg = new SmEventMessage();

            sEvtMsg.Operation = (uint)operation;         // 161

            sEvtMsg.Type = (uint)evtType;

            sEvtMsg.SubType = (uint)subEvtType;

            sEvtMsg.Classification = (string)strClassName;

            sEvtMsg.Status = (uint)nStatus;

            sEvtMsg.SourceType = (uint)srcType;

            sEvtMsg.SourceID = (string)uuid.ToString();

            sEvtMsg.SourceParentID = (string)componentUuid.ToString();

            sEvtMsg.ResultKeyword = (string)keyword;

            sEvtMsg.OccurrenceTime = (ulong)utc;

            // START maps to start and END to end; OCCUR and any other value fall through to occur.
            if (nEvtContext == EVENT_CONTEXT.START)
                sEvtMsg.Context = "start";
            else if (nEvtContext == EVENT_CONTEXT.END)
                sEvtMsg.Context = "end";
            else
                sEvtMsg.Context = "occur";

            // Parameters are added in the dictionary's enumeration order; a null or empty
            // dictionary adds none.
            if ((dicExtInfo != null) && (dicExtInfo.Count > 0))
            {
                SmParameter sParam;

                foreach (KeyValuePair<string, string> extInfo in dicExtInfo)
                {
                    sParam = new SmParameter();
                    sParam.Key = extInfo.Key;
                    sParam.Value = extInfo.Value;

                    sEvtMsg.Parameter.Add(sParam);
                }
            }

            return JsonConvert.SerializeObject(sEvtMsg, Formatting.Indented, m_JsonSerializerSettings);
        }

        /// <summary>
        /// The channel type is translated by ToUnitType before being stored, so the query carries
        /// that unit type rather than the raw channel type value.
        /// </summary>
        public string ConvertComponentRegisterQuery(CHANNEL_TYPE type, string strOID)
        {
            SmComponentRegisterQuery sRegQuery = new SmComponentRegisterQuery();

            sRegQuery.type = ToUnitType(type);
            sRegQuery.oid = strOID;

            return JsonConvert.SerializeObject(sRegQuery, Formatting.Indented, m_JsonSerializerSettings);
        }

        /// <summary>
        /// Returns null for a null component. Otherwise the request carries the component's
        /// reported version, its UUID as the id, the supplied client IP and its channel type as the
        /// service number.
        /// </summary>
        public string ConvertLoginRequest( BaseComponent component, string strClientIP)
        {
            string strJson = null;

            if (component != null)
            {
                // The password comes from the component's temporary parameters and is passed
                // through WebServiceStub.EncryptPassword. When no PW entry exists an empty string
                // is sent, which, not being null, still appears in the JSON.
                SmLoginRequest sLoginReq = new SmLoginRequest();

                // 2.1
                sLoginReq.clientVersion = component.NetInfo.m_strVersion;

                // 2.2
                sLoginReq.id = component.Uuid.ToString();

                // 2.3
                sLoginReq.ip = strClientIP;

                // 2.4
                sLoginReq.password = (component.m_lstTempParam.ContainsKey(ww.TEMP_PARAM_KEY.PW)) ? (WebServiceStubDll.WebServiceStub.EncryptPassword(component.m_lstTempParam[ww.TEMP_PARAM_KEY.PW])) : "";

                // 2.5
                sLoginReq.service = (uint)component.ChannelType;

                strJson = JsonConvert.SerializeObject(sLoginReq, Formatting.Indented, m_JsonSerializerSettings);
            }

            return strJson;
        }

        /// <summary>
        /// Serializes the update message unchanged; null input gives null.
        /// </summary>
        public string ConvertDBUpdateMsg(DBUpdateMsg msg)
        {
            string strJson = null;

            if (msg != null)
            {
                strJson = JsonConvert.SerializeObject(msg, Formatting.Indented, m_JsonSerializerSettings);
            }

            return strJson;
        }

        /// <summary>
        /// Copies the five profile entries (high, medium, low, record, recordLow) into an
        /// SmProfile, using 0 for any entry missing from the dictionary. Values start as ushort, so
        /// each field ends up between 0 and 65535. For example, a dictionary holding only HIGH = 3
        /// yields high 3 and every other field 0. A null dictionary returns null.
        /// </summary>
        private SmProfile ConvertProfileList(Dictionary<PROFILE_TYPE, ushort> lstProfile)
        {
            SmProfile sProfile = null;

            if (lstProfile != null)
            {
                sProfile = new SmProfile();

                int highProfile = (int)((lstProfile.ContainsKey(PROFILE_TYPE.HIGH)) ? lstProfile[PROFILE_TYPE.HIGH] : 0);
                int mediumProfile = (int)((lstProfile.ContainsKey(PROFILE_TYPE.MEDIUM)) ? lstProfile[PROFILE_TYPE.MEDIUM] : 0);
                int lowProfile = (int)((lstProfile.ContainsKey(PROFILE_TYPE.LOW)) ? lstProfile[PROFILE_TYPE.LOW] : 0);
                int recordProfile = (int)((lstProfile.ContainsKey(PROFILE_TYPE.RECORD)) ? lstProfile[PROFILE_TYPE.RECORD] : 0);
                int recordLowProfile = (int)((lstProfile.ContainsKey(PROFILE_TYPE.RECORD_LOW)) ? lstProfile[PROFILE_TYPE.RECORD_LOW] : 0);
                sProfile.high = (ulong)highProfile;
                sProfile.medium = (ulong)mediumProfile;
                sProfile.low = (ulong)lowProfile;
                sProfile.record = (ulong)recordProfile;
                sProfile.recordLow = (ulong)recordLowProfile;
            }

            return sProfile;
        }

        /// <summary>
        /// Flattens NetworkInfo into SmNetworkInformation: one address and one port for each of
        /// HTTP, HTTPS, RTSP, RCV (stored as tcp) and WAN, plus identity, protocol and model
        /// fields. Returns null for null input.
        /// </summary>
        private SmNetworkInformation ConvertNetworkInformation(NetworkInfo netInfo)
        {
            SmNetworkInformation smNetInfo = null;

            if (netInfo != null)
            {
                smNetInfo = new SmNetworkInformation();

                smNetInfo.addressList.http = netInfo.GetAddress(ADDRESS_TYPE.HTTP);
                smNetInfo.addressList.https = netInfo.GetAddress(ADDRESS_TYPE.HTTPS);
                smNetInfo.addressList.rtsp = netInfo.GetAddress(ADDRESS_TYPE.RTSP);
                smNetInfo.addressList.tcp = netInfo.GetAddress(ADDRESS_TYPE.RCV);
                smNetInfo.addressList.wan = netInfo.GetAddress(ADDRESS_TYPE.WAN);

                smNetInfo.addressType = (uint)netInfo.m_nConnectType;
                // DDNS ID, ID, MAC address and password turn null or empty into an empty string,
                // so their keys stay in the JSON. Model name, model type, vendor name and version
                // are copied as is and vanish from the output when null.
                smNetInfo.ddnsID = (string.IsNullOrEmpty(netInfo.m_strDdnsID)) ? "" : netInfo.m_strDdnsID;
                smNetInfo.devProtocolType = (uint)netInfo.m_nDevProtocolType;
                smNetInfo.id = (string.IsNullOrEmpty(netInfo.m_strID)) ? "" : netInfo.m_strID;
                smNetInfo.macAddress = (string.IsNullOrEmpty(netInfo.m_strMacAddress)) ? "" : netInfo.m_strMacAddress;
                smNetInfo.medProtocolType = (uint)netInfo.m_nMedProtocolType;
                smNetInfo.modelName = netInfo.m_strModelName;
                smNetInfo.modelType = netInfo.m_strModelType;
                smNetInfo.password = (string.IsNullOrEmpty(netInfo.m_strPassword)) ? "" : netInfo.m_strPassword;

                smNetInfo.portList.httpPort = (uint)netInfo.GetPort(ADDRESS_TYPE.HTTP);
                smNetInfo.portList.httpsPort = (uint)netInfo.GetPort(ADDRESS_TYPE.HTTPS);
                smNetInfo.portList.rtspPort = (uint)netInfo.GetPort(ADDRESS_TYPE.RTSP);
                smNetInfo.portList.tcpPort = (uint)netInfo.GetPort(ADDRESS_TYPE.RCV);
                smNetInfo.portList.wanPort = (uint)netInfo.GetPort(ADDRESS_TYPE.WAN);

                smNetInfo.vendorName = netInfo.m_strVendorName;
                smNetInfo.version = netInfo.m_strVersion;
            }

            return smNetInfo;
        }

        /// <summary>
        /// Copies the time zone values: bias takes the daylight bias, gmt takes the base bias, and
        /// the DST start and end pass through. Returns null for null input.
        /// </summary>
        private SmTimeZone ConvertTimeZone(TimeZoneInfo2 timeZone)
        {
            SmTimeZone smTimeZone = null;

            if (timeZone != null)
            {
                smTimeZone = new SmTimeZone();

                smTimeZone.bias = timeZone.GetDaylightBias();
                smTimeZone.startDst = timeZone.GetDSTStart();
                smTimeZone.endDst = timeZone.GetDSTEnd();
                // UseDaylightSavingTime returns a number; any positive value counts as DST in use,
                // while zero or a negative value counts as not in use.
                bool useDst = (timeZone.UseDaylightSavingTime() > 0) ? true : false;
                smTimeZone.useDst = useDst;
                smTimeZone.gmt = timeZone.GetBias();
            }

            return smTimeZone;
        }

        /// <summary>
        /// Reduces a packed status word to one MONITORING_UNIT_STATUS by masking out each field in
        /// turn. Later checks overwrite earlier ones, so priority rises down the method: record,
        /// then sensor, then video with log, then system. For example, a word whose record field is
        /// not NO_STATUS but whose sensor and system fields are normal and whose video field is
        /// NO_STATUS yields NO_RECORDER. If the system field is also abnormal, the result becomes
        /// NO_SYSTEM.
        /// </summary>
        private MONITORING_UNIT_STATUS ConvertMonitoringUnitStatus(ulong unitStatus)
        {
            MONITORING_UNIT_STATUS unitState = MONITORING_UNIT_STATUS.NO_STATUS;
            ulong logStatus = unitStatus & (ulong)SM_NVR_SP_LOG_STATUS.MASK;

            unitState = ((unitStatus & (ulong)SM_NVR_SP_RECORD_STATUS.MASK) == (ulong)SM_NVR_SP_RECORD_STATUS.NO_STATUS) ? unitState : MONITORING_UNIT_STATUS.NO_RECORDER;
            unitState = ((unitStatus & (ulong)SM_NVR_SP_SENSOR_STATUS.MASK) == (ulong)SM_NVR_SP_SENSOR_STATUS.NORMAL_SENSOR) ? unitState : MONITORING_UNIT_STATUS.NO_SENSOR;

            // When the video field is set, the result is replaced outright by NO_STATUS or NO_LOGO
            // depending only on the log field, discarding any recorder or sensor result computed
            // above.
            if ((unitStatus & (ulong)SM_NVR_SP_VIDEO_STATSUS.MASK) != (ulong)SM_NVR_SP_VIDEO_STATSUS.NO_STATUS)
            {
                unitState = (logStatus == (ulong)SM_NVR_SP_LOG_STATUS.NORMAL_LOG) ? MONITORING_UNIT_STATUS.NO_STATUS : MONITORING_UNIT_STATUS.NO_LOGO;
            }

            unitState = ((unitStatus & (ulong)SM_NVR_SP_SYSTEM_STATUS.MASK) == (ulong)SM_NVR_SP_SYSTEM_STATUS.NORMAL_SYSTEM) ? unitState : MONITORING_UNIT_STATUS.NO_SYSTEM;

            return unitState;
        }

        /// <summary>
        /// Combines three disk status strings into one MONITORING_DISK_STATUS. Any not-installed
        /// marker yields NO_STATUS. Otherwise the fail status is read first. Normal defers to the
        /// full status: not full gives NORMAL, FULL_HDD gives FULL, and under RAID gives
        /// UNDER_RAID. FAIL_HDD gives FAIL. Under RAID gives UNDER_RAID when the full status is not
        /// full or under RAID, and FULL when it is FULL_HDD. Any other combination leaves
        /// NO_STATUS.
        /// </summary>
        private MONITORING_DISK_STATUS ConvertMonitoringDiskStatus(string strHddCheck, string strHddFullStatus, string strHddFailStatus)
        {
            MONITORING_DISK_STATUS diskStatus = MONITORING_DISK_STATUS.NO_STATUS;

            if ((strHddCheck == SM_NVR_SP_HDD_STATUS.NOT_INSTALLED_HDD)
                || (strHddFailStatus == SM_NVR_SP_HDD_STATUS.NOT_INSTALLED_HDD)
                || (strHddFullStatus == SM_NVR_SP_HDD_STATUS.NOT_INSTALLED_HDD)
                || (strHddFullStatus == SM_NVR_SP_HDD_STATUS.NOT_INSTALLED_HDD_DVR))
            {
                diskStatus = MONITORING_DISK_STATUS.NO_STATUS;
            }
            else
            {
                if (strHddFailStatus == SM_NVR_SP_HDD_STATUS.NORMAL_HDD)
                {
                    if ((strHddFullStatus == SM_NVR_SP_HDD_STATUS.NOT_FULL_HDD) || (strHddFullStatus == SM_NVR_SP_HDD_STATUS.NOT_FULL_HDD_DVR))
                    {
                        diskStatus = MONITORING_DISK_STATUS.NORMAL;
                    }
                    else if (strHddFullStatus == SM_NVR_SP_HDD_STATUS.FULL_HDD)
                    {
                        diskStatus = MONITORING_DISK_STATUS.FULL;
                    }
                    else if ((strHddFullStatus == SM_NVR_SP_HDD_STATUS.UNDER_RAID_HDD) || (strHddFullStatus == SM_NVR_SP_HDD_STATUS.UNDER_RAID_HDD_DVR))
                    {
                        diskStatus = MONITORING_DISK_STATUS.UNDER_RAID;
                    }
                }
                else if (strHddFailStatus == SM_NVR_SP_HDD_STATUS.FAIL_HDD)
                {
                    diskStatus = MONITORING_DISK_STATUS.FAIL;
                }
                else if ((strHddFailStatus == SM_NVR_SP_HDD_STATUS.UNDER_RAID_HDD) || (strHddFailStatus == SM_NVR_SP_HDD_STATUS.UNDER_RAID_HDD_DVR))
                {
                    if ((strHddFullStatus == SM_NVR_SP_HDD_STATUS.NOT_FULL_HDD)
                        || (strHddFullStatus == SM_NVR_SP_HDD_STATUS.UNDER_RAID_HDD)
                        || (strHddFullStatus == SM_NVR_SP_HDD_STATUS.NOT_FULL_HDD_DVR)
                        || (strHddFullStatus == SM_NVR_SP_HDD_STATUS.UNDER_RAID_HDD_DVR))
                    {
                        diskStatus = MONITORING_DISK_STATUS.UNDER_RAID;
                    }
                    else if (strHddFullStatus == SM_NVR_SP_HDD_STATUS.FULL_HDD)
                    {
                        diskStatus = MONITORING_DISK_STATUS.FULL;
                    }
                }
            }

            return diskStatus;
        }

        private int ConvertNvrSnmpHddSize(string strHddSize)
        {
            bool useCurrentCulture = true;
            int nIntHddSize = 0;

            // useCurrentCulture is true, so this test reads as: the text is neither null nor
            // empty.
            if (string.IsNullOrEmpty(strHddSize) != useCurrentCulture && strHddSize != SM_NVR_SP_HDD_STATUS.NOT_INSTALLED_HDD_SIZE)
            {
                strHddSize = strHddSize.ToUpper();
                if (strHddSize.Contains(SM_NVR_SP_HDD_STATUS.TERA_BYTE))
                {
                    strHddSize = strHddSize.Substring(0, strHddSize.IndexOf(SM_NVR_SP_HDD_STATUS.TERA_BYTE));
                    // Terabyte and megabyte values are scaled by their HddSizeUnit factors and
                    // then truncated to int.
                    nIntHddSize = (int)(Convert.ToDouble(strHddSize) * (HddSizeUnit.HDD_TERA_BYTE));
                }
                else if (strHddSize.Contains(SM_NVR_SP_HDD_STATUS.GIGA_BYTE))
                {
                    strHddSize = strHddSize.Substring(0, strHddSize.IndexOf(SM_NVR_SP_HDD_STATUS.GIGA_BYTE));
                    // Gigabyte values pass through unscaled apart from truncation: with a dot as
                    // decimal separator, 1.5 before the gigabyte marker gives 1.
                    nIntHddSize = (int)Convert.ToDouble(strHddSize);
                }
                else if (strHddSize.Contains(SM_NVR_SP_HDD_STATUS.MEGA_BYTE))
                {
                    strHddSize = strHddSize.Substring(0, strHddSize.IndexOf(SM_NVR_SP_HDD_STATUS.MEGA_BYTE));
                    nIntHddSize = (int)(Convert.ToDouble(strHddSize) * (HddSizeUnit.HDD_MEGA_BYTE));
                }
            }
            else
            {
                nIntHddSize = (int)HddSizeUnit.NO_HDD;
            }
            return nIntHddSize;
        }

        /// <summary>
        /// Same parsing as ConvertNvrSnmpHddSize, but the unit markers come from
        /// SM_DVR_SP_HDD_STATUS; the not-installed size test uses the SM_NVR_SP_HDD_STATUS
        /// constant.
        /// </summary>
        private int ConvertDvrSnmpHddSize(string strHddSize)
        {
            bool useCurrentCulture = true;
            int nIntHddSize = 0;

            if (string.IsNullOrEmpty(strHddSize) != useCurrentCulture && strHddSize != SM_NVR_SP_HDD_STATUS.NOT_INSTALLED_HDD_SIZE)
            {
                strHddSize = strHddSize.ToUpper();
                if (strHddSize.Contains(SM_DVR_SP_HDD_STATUS.TERA_BYTE))
                {
                    strHddSize = strHddSize.Substring(0, strHddSize.IndexOf(SM_DVR_SP_HDD_STATUS.TERA_BYTE));
                    nIntHddSize = (int)(Convert.ToDouble(strHddSize) * (HddSizeUnit.HDD_TERA_BYTE));
                }
                else if (strHddSize.Contains(SM_DVR_SP_HDD_STATUS.GIGA_BYTE))
                {
                    strHddSize = strHddSize.Substring(0, strHddSize.IndexOf(SM_DVR_SP_HDD_STATUS.GIGA_BYTE));
                    nIntHddSize = (int)Convert.ToDouble(strHddSize);
                }
                else if (strHddSize.Contains(SM_DVR_SP_HDD_STATUS.MEGA_BYTE))
                {
                    strHddSize = strHddSize.Substring(0, strHddSize.IndexOf(SM_DVR_SP_HDD_STATUS.MEGA_BYTE));
                    nIntHddSize = (int)(Convert.ToDouble(strHddSize) * (HddSizeUnit.HDD_MEGA_BYTE));
                }
            }
            else
            {
                nIntHddSize = (int)HddSizeUnit.NO_HDD;
            }
            return nIntHddSize;
        }

        /// <summary>
        /// The body is empty, so disposing a JsonMaker releases nothing. Derived classes may
        /// override it, with disposing true when called from Dispose.
        /// </summary>
        protected virtual void Dispose(bool disposing)
        {
        }

        /// <summary>
        /// Standard dispose pattern: runs Dispose(true), then tells the garbage collector not to
        /// call a finalizer for this object.
        /// </summary>
        public void Dispose()
        {
            this.Dispose(true);
            GC.SuppressFinalize(this);
        }
    }
}
