/*
 * Represents one connected device, or one of its channels, as an abstract session whose transport,
 * media and recorder work is supplied by subclasses. It keeps the session's identity: a Uuid, a
 * channel index and the OID parts derived from that index. It also buffers event objects per OID
 * until callers read or clear them. The constructor turns four callback methods into unmanaged
 * function pointers for native recorder code to call back into. Stopping, restarting and
 * reconnecting recording are built here on top of the abstract media calls, and disposing the
 * session stops recording while keeping database entries and recorded files.
 */
#region . Using .

using System;
using System.Collections.Generic;

using RENSATO.SSM.MediaServer.Library.DataCenter;
using RENSATO.SSM.Libraries.DataStructure;
using MD = RENSATO.SSM.Libraries.DataStructure.IManager;
using XNSHelper;
using System.Runtime.InteropServices;
using DEVICE_TYPE = RENSATO.SSM.Libraries.DataStructure.DEVICE_TYPE;
using mediaserver.weldelor.log;
using mediaserver.recorder;
using mediaserver.weldelor.objects;

#endregion > Using .

namespace mediaserver.service.device
{
    #region . Abstract Class  - DeviceSession .
    public abstract partial class DeviceSession : IDisposable
    {
        /// <summary>
        /// Filled only by the m_channelIndex setter: all three parts are 0 for the device-level
        /// index, otherwise {1, channel, 0}; for example, channel 3 gives {1, 3, 0}.
        /// </summary>
        public int[] OidParts = new int[3];      // opened channel

        private Guid _Uuid = new Guid();
        /// <summary>
        /// The setter logs and assigns only when the value differs, so assigning the current Uuid
        /// again does nothing.
        /// </summary>
        public Guid m_Uuid { 
            get { return _Uuid; } 
            set 
            { 
                // Logging before the assignment lets the message show both the old and the new
                // Uuid.
                if (_Uuid != value)
                {
                    log.infof("Changed Uuid : CnxID({0}) CH({1}) [{2} -> {3}]", GetCnxID(), _channelIndex, _Uuid, value);
                    _Uuid = value;
                }
            } 
        }
        private int _channelIndex;
        /// <summary>
        /// Unlike m_Uuid, the setter always stores the value and rebuilds OidParts, even when the
        /// index is unchanged; only the log line depends on a change.
        /// </summary>
        public int m_channelIndex
        {
            get { return _channelIndex; }
            set
            {
                if (_channelIndex != value)
                {
                    // GetCnxID is abstract, so the subclass must be able to answer it whenever the
                    // index is set.
                    log.infof("Changed channelIndex : CnxID({0}) [{1} -> {2}]", GetCnxID(), _channelIndex, value);
                }
                _channelIndex = value;
                // DEVICE_CHANNEL_INDEX is a mutable static, so this compares against whatever it
                // holds at the moment of assignment, which is -1 as declared.
                if (value == DEVICE_CHANNEL_INDEX)
                {
                    OidParts[0] = OidParts[1] = OidParts[2] = 0;		// leave OID as empty
                }
                else
                {
                    // Any other index, including other negative values, takes this branch and is
                    // copied straight into the middle part.
                    OidParts[0] = 1;
                    OidParts[1] = _channelIndex;
                    OidParts[2] = 0;
                }
            }
        }
        /// <summary>
        /// Plain backing field with no validation; a negative or zero count is stored as given.
        /// </summary>
        private int _motionRegionCount = 0;
        public int m_motionRegionCount { 
            get
            { return _motionRegionCount; }
            set
            { _motionRegionCount = value; }
        }
        public List<string> SaveEventOidList = new List<string>();  //db에 저장할 event_oid 리스트

        public List<SearchToken> m_lstSearchToken = new List<SearchToken>();

        // AI Live Channel인지 Source Channel인지 구분
        public bool IsLiveChannel = false;

        //init
        protected IDeviceCenter _dc; //devicecetner pointer

        //event handler to store record status
        protected RecordStatusChangedEventHandler _recordStatusChangedEventHandler = null;
        /// <summary>
        /// The delegate objects are kept in fields because the unmanaged function pointers made
        /// from them stay valid only while the delegates are reachable.
        /// </summary>
        protected RecordMediaReconnectEventHandler _recordMediaReconnectEventHandler = null;
        protected ARBStatusChangedEventHandler _arbStatusChangedEventHandler = null;
        protected AiIVAStatusChangedEventHandler _aiIVAStatusChangedEventHandler = null;
        /// <summary>
        /// These three AI delegates and their pointer fields are not assigned in this class, unlike
        /// the four handlers set up in the constructor.
        /// </summary>
        protected AiMetaDataTranferEventHandler _onAIMetaDataSink;
        protected AiBestShotTranferEventHandler _onAIBestShotDataSink;
        protected AiOCRTranferEventHandler _onAIOCRDataSink;

        //event fuction pointer
        protected IntPtr _recordEventHandler;
        protected IntPtr _recordMediaEventHandler;
        protected IntPtr _arbEventHandler;
        protected IntPtr _aiIvaEventHandler;        
        protected IntPtr _pOnAIMetaData;
        protected IntPtr _pOnAIBestShotData;
        protected IntPtr _pOnAIOCRData;

        //recorder variable
        protected unsafe IRecorder* _recorder = null;
        protected RecordProfileInfo _recHighInfo = null;
        protected RecordProfileInfo _recLowInfo = null;
        /// <summary>
        /// Buffered events grouped by their m_strOID; each key maps to a list in arrival order.
        /// </summary>
        private Dictionary<string, List<XnsEventObject>> _lstTempEvtData = new Dictionary<string, List<XnsEventObject>>();

        //log
        protected Log log;

        /// <summary>
        /// Sinks and pointers used for device responses, events and media; the Get...Sink and
        /// Get...SinkPtr methods below expose them to callers.
        /// </summary>
        protected Dele_OnResponse _onResponseSink = null;
        protected Dele_OnEvent _onEventSink = null;
        protected IntPtr _onResponse = IntPtr.Zero;
        protected IntPtr _onEvent = IntPtr.Zero;
        protected Dele_OnVideo _onVideoSink = null;
        protected Dele_OnAudio _onAudioSink = null;
        protected Dele_OnMetadata _onMetadataSink = null;
        protected Dele_OnMetaImage _onMetaImageSink = null;
        protected bool _isFailover = false;

        #region . Constructor / Destructor .
        /// <summary>
        /// GetType returns the runtime subclass, so each concrete session logs under its own type.
        /// The four handlers are wrapped before their pointers are taken, and each delegate stays
        /// referenced for the whole life of the session.
        /// </summary>
        public unsafe DeviceSession()
        {
            log = Logs.GET(GetType());

            _recordStatusChangedEventHandler = new RecordStatusChangedEventHandler(RecodStatusChanged);
            _recordMediaReconnectEventHandler = new RecordMediaReconnectEventHandler(RecordMediaReconnect);
            _arbStatusChangedEventHandler = new ARBStatusChangedEventHandler(ARBStatusChanged);
            _aiIVAStatusChangedEventHandler = new AiIVAStatusChangedEventHandler(AiIVAStatusChanged);

            // GetFunctionPointerForDelegate does not keep the delegate alive, so the matching
            // handler fields above must not be cleared while native code can still call these
            // pointers.
            _recordEventHandler = Marshal.GetFunctionPointerForDelegate(_recordStatusChangedEventHandler);
            _recordMediaEventHandler = Marshal.GetFunctionPointerForDelegate(_recordMediaReconnectEventHandler);
            _arbEventHandler = Marshal.GetFunctionPointerForDelegate(_arbStatusChangedEventHandler);
            _aiIvaEventHandler = Marshal.GetFunctionPointerForDelegate(_aiIVAStatusChangedEventHandler);
        }
        #region Dispose
        #region IDisposable Members

        /// <summary>
        /// 관리된 리소스와 관리되지 않는 리소스를 해제합니다.
        /// </summary>
        public void Dispose()
        {
            // Only the disposing path does any work, so the finalizer request is dropped once
            // cleanup has run.
            Dispose(true);
            GC.SuppressFinalize(this);
        }
        #endregion // IDisposable Members

        /// <summary>
        /// With disposing false the method does nothing, so the recorder is never touched from a
        /// finalizer.
        /// </summary>
        protected virtual void Dispose([MarshalAs(UnmanagedType.U1)] bool disposing)
        {
            if (disposing)
            {
                _deleSelf();
                return;
            }
        }

        /// <summary>
        /// Calls StopRecord(true, false): the database entry is kept and recorded files stay on
        /// disk. With no recorder this only logs.
        /// </summary>
        private void _deleSelf()
        {
            StopRecord(true, false);

            log.infof("Deleted DeviceSession : Uuid({0}) CnxID({1}) DeviceID({2}) ChannelIndex({3})", _Uuid, GetCnxID(), GetDeviceID(), _channelIndex);
        }
        #endregion
        #endregion > Constructor / Destructor .

        /// <summary>
        /// Returns a new list holding the same event objects, so callers can add or remove items
        /// without changing the buffer. An unknown OID gives an empty list, never null.
        /// </summary>
        public List<XnsEventObject> GetTempEventData(string oid)
        {
            List<XnsEventObject> lstTempEvtData;
            if (_lstTempEvtData.TryGetValue(oid, out lstTempEvtData))
            {
                return new List<XnsEventObject>(lstTempEvtData);
            }

            return new List<XnsEventObject>();
        }

        /// <summary>
        /// Copies only the dictionary: the inner lists are the buffer's own instances, so changing
        /// them changes the buffered data.
        /// </summary>
        public Dictionary<string, List<XnsEventObject>> GetTempEventData()
        {
            return new Dictionary<string, List<XnsEventObject>>(_lstTempEvtData);
        }

        public void ClearTempEventDataAll()
        {
            _lstTempEvtData.Clear();
        }

        /// <summary>
        /// Creates the OID's list on first use and then appends. The same event added twice is
        /// stored twice. A null m_strOID makes the dictionary lookup throw ArgumentNullException.
        /// </summary>
        public void AddTempEventData(XnsEventObject xnsEventObject)
        {
            List<XnsEventObject> lstTempEvtData;
            if (!_lstTempEvtData.TryGetValue(xnsEventObject.m_strOID, out lstTempEvtData))
            {
                lstTempEvtData = new List<XnsEventObject>();
                _lstTempEvtData.Add(xnsEventObject.m_strOID, lstTempEvtData);
            }

            lstTempEvtData.Add(xnsEventObject);
        }

        /// <summary>
        /// Removing an OID that is not buffered is a no-op.
        /// </summary>
        public void ClearTempEventData(string oid)
        {
            _lstTempEvtData.Remove(oid);
        }

        #region . Temporary Recorder Function .

        /// <summary>
        /// With no recorder, the camera is deleted from the record service only when isSkipDeleteDB
        /// is false. With a recorder, both profiles' record media are closed and DeleteRecorder
        /// receives both flags.
        /// </summary>
        public unsafe void StopRecord(bool isSkipDeleteDB, bool isDeleteRecFile)
        {
            // Fixed at true, so the check below calls Delete_Camera only for isSkipDeleteDB ==
            // false. For example, StopRecord(false, true) deletes the camera together with its
            // files, while StopRecord(true, false) just logs with DeleteSuccess(True).
            bool bSkipDeleteDB = true;

            if (_recorder == null)
            {
                bool bDeleted = true;
                if (isSkipDeleteDB != bSkipDeleteDB)
                    bDeleted = Lombok.recorder_service.Delete_Camera(_Uuid.ToString(), isDeleteRecFile);

                log.infof("StopRecord -> Delete_Camera  : CnxID({0}) CameraUuid({1}) DeleteRecFile({2}) SkipDeleteDB({3}) -> DeleteSuccess({4})", GetCnxID(), _Uuid, isDeleteRecFile, isSkipDeleteDB, bDeleted);
            }
            else
            {
                // Both profile infos must exist. If either is null, nothing is closed, the
                // recorder is not deleted and only an error is logged.
                if (_recHighInfo != null && _recLowInfo != null)
                {
                    log.infof("[StopRecord] Uuid({0}) Profile({1}/{2})", _Uuid, _recHighInfo.CMID, _recLowInfo.CMID);

                    // Record status is switched off before the record streams are closed.
                    ChangeRecordStatus(false);      // Record기능을 사용하지 못하도록 설정.

                    RecordProfileInfo recInfo = _recHighInfo;
                    // A profile whose CMID is 0 is skipped, so only profiles with a client media
                    // ID are closed.
                    if (recInfo.CMID != 0)
                    {
                        CloseMediaForRecordAsync(recInfo, (ushort)_channelIndex);
                    }
                    recInfo = _recLowInfo;
                    if (recInfo.CMID != 0)
                    {
                        CloseMediaForRecordAsync(recInfo, (ushort)_channelIndex);
                    }

                    // Runs after both close requests have been issued; because those closes are
                    // asynchronous, they may still be in progress at this point.
                    DeleteRecorder(isSkipDeleteDB, isDeleteRecFile);

                }
                else
                    log.errorf("[StopRecord] Uuid({0}) recInfo is null, Skip Delete Recorder", _Uuid);
                    
            }
            
        }

        /// <summary>
        /// When both current profile numbers are non-zero, only the profile whose number changed is
        /// restarted. For example, current 1/2 and new 1/3 restarts only LOW, and new 1/2 restarts
        /// nothing. If either current number is 0, StartRecord runs whatever the arguments are. The
        /// new numbers are not stored by this method itself.
        /// </summary>
        public void SetVideoProfile(ushort recHighProfile, ushort recLowProfile)
        {
            log.infof("[SetVideoProfile] Uuid({0}) Profile({1}/{2})", _Uuid, recHighProfile, recLowProfile);

            if (_recHighInfo.Profile != 0 && _recLowInfo.Profile != 0)
            {
                if (_recHighInfo.Profile != recHighProfile)
                {
                    RestartRecord(PROFILE_TYPE.NORMAL);
                }
                if (_recLowInfo.Profile != recLowProfile)
                {
                    RestartRecord(PROFILE_TYPE.LOW);
                }
            }
            else
                StartRecord();
        }

        /// <summary>
        /// Reached from native code through _recordMediaEventHandler. Each flagged profile is
        /// looked up by its device media ID and reopened, and both can be reopened in one call. A
        /// profile with no MediaInfo is skipped without logging.
        /// </summary>
        protected void RecordMediaReconnect(bool needToReconnectNormal, bool needToReconnectLow)
        {
            if (needToReconnectNormal)
            {
                MediaInfo mediaInfo = GetMediaInfoByDMID(_recHighInfo.DMID);
                if (mediaInfo != null)
                    ReopenMediaAsync(mediaInfo);
            }

            if (needToReconnectLow)
            {
                MediaInfo mediaInfo = GetMediaInfoByDMID(_recLowInfo.DMID);
                if (mediaInfo != null)
                    ReopenMediaAsync(mediaInfo);
            }   
        }

        #endregion . Temporary Recorder Function .

        #region . For Mediaserver-Bridge .

        /// <summary>
        /// Passes the bridge status through to the device center unchanged; _dc must be set before
        /// the native side can call this.
        /// </summary>
        protected unsafe void ARBStatusChanged(BdNode* channelId, medis_arb_status_e status, long time)
        {
            _dc.ARBStatusChanged(channelId, status, time);
        }

        #endregion . For Mediaserver-Bridge .

        #region . For MediaDeviceCenter .

        /// <summary>
        /// A session can own sub-sessions, reached by channel index or by OID; GetSession and
        /// GetAllSession below also search them.
        /// </summary>
        public abstract DeviceSession AddSubDeviceSession(CHANNEL_TYPE channelType, string oid, Guid uuid, bool isLiveChannel);
        public abstract DeviceSession AddSubDeviceSession(int channelIndex, Guid uuid, bool isLiveChannel);
        public abstract bool GetSubDeviceSession(int channelIndex, ref DeviceSession subSession);
        public abstract bool ContainSubDeviceSession(string oid);
        public abstract bool DeleteSubDeviceSession(CHANNEL_TYPE channelType, string oid);
            
        #endregion . For MediaDeviceCenter .

        #region . For DeviceSession .

        /// <summary>
        /// GetCnxID is called by the property setters and by disposal for logging, so
        /// implementations must work from construction until disposal.
        /// </summary>
        public abstract uint GetCnxID();
        public abstract string GetAddress();
        public abstract string GetDeviceID();
        public abstract string GetMacAddress();
        public abstract string GetModelName();
        public abstract string GetDdnsId();
        public abstract int GetPort();
        public abstract DEVICE_PROTOCOL_TYPE GetDevProtocolType();
        public abstract TimeZoneInfo2 GetTimeZoneInfo(bool getDeviceTimeZone);

        // Temporary Use Method
        public abstract void SetCnxID(uint value);
        public abstract void SetAddress(string value);
        public abstract void SetDeviceID(string value);
        public abstract void SetMacAddress(string value);
        public abstract void SetModelName(string value);
        public abstract void SetDdnsId(string value);
        public abstract void SetPortW(int value);
        public abstract void SetDevProtocolType(DEVICE_PROTOCOL_TYPE value);
        public abstract void SetTimeZoneInfo(TimeZoneInfo2 value);

        #endregion . For DeviceSession .

        #region . For DeviceCenter .

        public abstract bool IsEventOn();
        public abstract void SetEventOn(bool value);
        public abstract bool IsConnected();
        public abstract void SetConnected(bool isConnected);
        public abstract bool IsFailover();
        public abstract void SetFailover(bool value);
        //20190515 [MediaServer.FEN.N.96] - EventOn 명령시 각 채널의 예약Preset에 대해 Alarm In Event를 지원하는지 체크하기 위한 Flag변수
        public abstract bool IsSupportChannelAlarmInEvent();
        public abstract void SetSupportChannelAlarmInEvent(bool value);
        //20260304(Product.MediaServer.ROAD.N.194)sunapi장비와 Onvif장비 구분
        public abstract bool IsSunapiServer();
        public abstract void SetSunapiServer(bool value);

        public abstract DeviceSession GetSession(Guid uuid);
        public abstract DeviceSession GetSession(int channelIndex);
        public abstract int Count();
        public abstract List<DeviceSession> GetAllSession();
        public abstract MD.IBaseMan GetBaseMan();

        // called by DeviceCenter and media device 
        public unsafe abstract int XnsExecute(object obj, uint CnxID, uint nCommand, void* pData, uint* pnSeq, RequestObj ssmReqObj);

        /// <summary>
        /// StopRecord tests the _recorder field directly, not this method, to decide which path to
        /// take.
        /// </summary>
        public abstract unsafe IRecorder* GetRecorder();

        public abstract void SetUseDeviceTime(Guid uuid, [MarshalAs(UnmanagedType.U1)] bool value);

        #endregion > For DeviceCenter .

        #region . For MediaDevice.cs .

        /// <summary>
        /// Returns the waiting commands older than the given number of milliseconds.
        /// </summary>
        public abstract List<WaitXnsCommand> GetTimeOutXnsCommand(uint timeoutMillisec);
        /// <summary>
        /// XNSReq에 대한 XNSResp를 받은 후에 timeout Time 내 해당 Command에 대해 XNSResp를 받았으므로 WaitCommandList에서 정보를 삭제한다.
        /// </summary>
        public abstract void RemoveTimeoutWaitXnsCommand(uint seqID);
        /// <summary>
        /// Counterpart of RemoveTimeoutWaitXnsCommand for pending reopen requests, keyed by the
        /// same kind of sequence ID.
        /// </summary>
        public abstract void RemoveTimeoutReopenCommand(uint seqID);
        public abstract void AddSearchToken(SearchToken token);
        public abstract SearchToken GetSearchToken(uint nCnxID);
        public abstract SearchToken GetSearchTokenBySessID(uint nSessID);
        public abstract void DeleteSearchToken(uint nCnxID);
        public abstract bool IsEmptyBaseSearchToken();


        #endregion . For MediaDevice.cs .

        #region MediaSink Change
        //For MediaSink Change
        public abstract Dele_OnResponse GetResponseSink();
        public abstract Dele_OnEvent GetEventSink();
        public abstract Dele_OnVideo GetVideoSink();
        public abstract Dele_OnAudio GetAudioSink();
        public abstract Dele_OnMetadata GetMetadataSink();
        public abstract Dele_OnMetaImage GetMetaImageSink();
        public abstract Dele_OnPlaybackMedia GetPlaybackMediaSink();

        public abstract IntPtr GetResponseSinkPtr();
        public abstract IntPtr GetEventSinkPtr();
        public abstract IntPtr GetVideoSinkPtr();
        public abstract IntPtr GetAudioSinkPtr();
        public abstract IntPtr GetMetadataSinkPtr();
        public abstract IntPtr GetMetaImageSinkPtr();
        public abstract IntPtr GetAIMetaDataSinkPtr();
        public abstract IntPtr GetAIMetaImageSinkPtr();
        public abstract IntPtr GetAIOCRDataSinkPtr();
        public abstract IntPtr GetAIIVAEventSinkPtr();
        #endregion

        #region . For Media Operation .

        public abstract unsafe void OpenMediaAsync(xns_request_tag* tempXnsRequest, RequestObj reqObj, [MarshalAs(UnmanagedType.U1)] bool isRequestOnXNS, [MarshalAs(UnmanagedType.U1)] bool useDeviceTime, MD.DeleOnResponse onClientResponse);
        public abstract unsafe void OpenMediaAsync(xns_request_tag* xnsRequest, RequestObj reqObj, [MarshalAs(UnmanagedType.U1)] bool isRequestOnXNS, [MarshalAs(UnmanagedType.U1)] bool useDeviceTime);
        public abstract unsafe void CloseMediaAsync(xns_request_tag* tempXnsRequest, RequestObj reqObj, [MarshalAs(UnmanagedType.U1)] bool isRequestOnXNS, MD.DeleOnEvent onClientEvent);
        public abstract void ReopenMediaAsync(MediaInfo mediaInfo);
        public abstract void CloseMediaByClientSessionIDAsync(uint clientSessionID, [MarshalAs(UnmanagedType.U1)] bool closeLive, [MarshalAs(UnmanagedType.U1)] bool closeRecord);
        public abstract void CloseAllRecordMediaAsync(ushort channelIndex, [MarshalAs(UnmanagedType.U1)] bool closeDevice, [MarshalAs(UnmanagedType.U1)] bool closeLocal);

        public abstract void OpenMetadataAsync(RequestObj reqObj);
        public abstract void CloseMetadataAsync(RequestObj reqObj);

        public abstract unsafe void ControlMediaAsync(xns_request_tag* tempXnsRequest, RequestObj reqObj, [MarshalAs(UnmanagedType.U1)] bool isRequestOnXNS);

        /// <summary>
        /// StopRecord calls this once per profile that has a non-zero CMID, passing the session
        /// channel cast to ushort.
        /// </summary>
        public abstract void CloseMediaForRecordAsync(RecordProfileInfo recordProfileInfo, ushort channelIndex);
        public abstract void OpenMediaForRecordAsync(RecordProfileInfo recordProfileInfo, MediaReceiver mediaReceiver, ushort channelIndex, int fps, [MarshalAs(UnmanagedType.U1)] bool isRequestBestshot);

        public abstract int DoMediaRequestList();    // return : Count of RequestObj by Device Type

        #region For MediaInfo Operation

        public abstract void AddDisconnectedMediaInfo(MediaInfo mediaInfo);
        public abstract bool DeleteDisconnectedMediaInfo(uint deviceMID);

        /// <summary>
        /// RecordMediaReconnect relies on a null result to mean there is nothing to reopen for that
        /// device media ID.
        /// </summary>
        public abstract MediaInfo GetMediaInfoByDMID(uint deviceMID);
        public abstract MediaInfo GetMediaInfoByCMID(uint clientMID);
        public abstract bool GetMediaReceiverByClientSessionID(uint clientSessionID, ref List<MediaDataReceiver> receiverList);

        public abstract List<MediaInfo> GetAllLiveMediaInfo();
        public abstract MediaInfo GetLiveMediaInfo(Guid cameraUuid, ushort profile);

        public abstract void DeleteMediaSessionByCMID(uint clientMID);
        public abstract void DeleteAllMediaSession();

        #endregion > For MediaInfo Operation

        #endregion > For Media Operation .

        #region . For Recorder Operation .

        /// <summary>
        /// Takes the same two flags as StopRecord: keep database entries and delete recorded files.
        /// </summary>
        public abstract void DeleteAllRecorder([MarshalAs(UnmanagedType.U1)] bool isSkipDeleteDB, [MarshalAs(UnmanagedType.U1)] bool isDeleteRecFile);

        #endregion . For Recorder Operation .

        #region . Options Bit .

        /// <summary>
        /// The index meaning the whole device, not one channel; the m_channelIndex setter clears
        /// OidParts when it is assigned.
        /// </summary>
        public static int DEVICE_CHANNEL_INDEX = -1;

        #endregion . Options Bit .
    }
    #endregion > Abstract Class  - DeviceSession .
}
