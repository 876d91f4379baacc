/*
 * Tracks one connected device as the main session: its connection identity, its child channel
 * sessions, its sensor and relay registrations, and the maps that tie device-side media streams to
 * client receivers. Live media is shared per camera and profile, while record media is created per
 * request. Each MediaInfo is indexed by DeviceMID and each receiver by ClientMID and by client
 * session, and the add and delete helpers for these maps take _lockObj. Media requests are queued
 * by the *Async methods and run later, in order, by DoMediaRequestList. Device commands pass
 * through XnsExecute, which records their sequence IDs so timed-out commands can be listed and
 * released.
 */
using RENSATO.SSM.Libraries.DataStructure;
using RENSATO.SSM.Libraries.DataStructure.IManager;
using DllSystemMan;
using mediaserver.weldelor.objects;
using mediaserver.recorder;
using System;
using System.Collections.Generic;
using System.Runtime.ExceptionServices;
using System.Runtime.InteropServices;
using System.Text;
using static mediaserver.service.Lombok;
using System.Collections.Concurrent;

namespace mediaserver.service.device
{
    public partial class MainDeviceSession : DeviceSession
    {
        /// <summary>
        /// Connection ID returned by GetCnxID; IsEmptyBaseSearchToken uses it to find this
        /// session's own search token, and Cleanup writes it to the teardown log.
        /// </summary>
        private uint _nCnxID;

        private string _strAddress;

        private string _strDeviceID;

        private string _strMacAddress;

        private string _strModelName;

        private string _strDdnsId;

        private int _nPort;

        private bool _bEventOn;

        private DEVICE_PROTOCOL_TYPE _nDevProtocolType;

        /// <summary>
        /// Time zone reported by the device. GetTimeZoneInfo returns it only when asked for and not
        /// null; otherwise it falls back to _pcTimeZoneInfo.
        /// </summary>
        private TimeZoneInfo2 _timeZoneInfo;

        private TimeZoneInfo2 _pcTimeZoneInfo;

        private bool _isInit;

        private bool _isEventOn;

        private bool _isConnected;

        private bool _isSupportChannelAlarmInEvent;

        private bool _isSunapiServer;

        /// <summary>
        /// Counter passed by ref into every LiveMediaInfo and RecordMediaInfo this session creates.
        /// </summary>
        private MediaCheckCount _mediaCheckCount;

        /// <summary>
        /// Commands sent through XnsExecute that are still waiting, keyed by sequence ID. It is a
        /// concurrent map because XnsExecute fills it, and GetTimeOutXnsCommand and
        /// RemoveTimeoutWaitXnsCommand read and trim it without _lockObj.
        /// </summary>
        private ConcurrentDictionary<uint, WaitXnsCommand> _waitXnsCommandList;

        private Dele_OnPlaybackMedia _onPlaybackMediaSink;

        private IntPtr _pOnPlaybackMedia;

        private IntPtr _pOnResMediaControl;

        /// <summary>
        /// Cleanup frees this handle only when IsAllocated is true, because GCHandle.Free throws
        /// InvalidOperationException on a handle that was never allocated or was already freed.
        /// </summary>
        private GCHandle _gchOnResMediaControl;

        private IntPtr _pOnResRecorderMediaOpen;

        private GCHandle _gchOnResRecorderMediaOpen;

        /// <summary>
        /// Last multicast address handed out by getNextIP. It is static, so the sequence continues
        /// across every device session in the process; null or empty means the next call starts
        /// from MulticastStart.
        /// </summary>
        private static string _currentMulticastIP = null;

        /// <summary>
        /// Read from the MulticastPort setting, default 1000, when the type is first used, and read
        /// again on every getNextIP call.
        /// </summary>
        private static ushort _currentMulticastPort = (ushort)SystemConfig.GetValue("MulticastPort", 1000);

        /// <summary>
        /// Multicast addresses currently claimed, shared by all instances. isValidIP claims an
        /// address and removeIP releases it.
        /// </summary>
        private static List<string> _allocedMulticastIpList = new List<string>();

        /// <summary>
        /// Child sessions keyed by channel index. The main session is never stored here, so Count
        /// and GetAllSession add it separately.
        /// </summary>
        private Dictionary<int, DeviceSession> _subSessionList;

        /// <summary>
        /// Sensor registrations keyed by OID string, holding the channel UUID. AddSubDeviceSession
        /// ignores a second registration of the same OID and keeps the first UUID.
        /// </summary>
        private Dictionary<string, Guid> _sensorList;

        /// <summary>
        /// Relay-output registrations, with the same shape and duplicate rule as _sensorList.
        /// </summary>
        private Dictionary<string, Guid> _relayList;

        private IBaseMan _baseMan;

        private Dele_XnsExecute _xnsExecute;

        /// <summary>
        /// Live media shared by every client of one camera and profile. The key pairs the channel
        /// UUID with the profile cast to ushort.
        /// </summary>
        private Dictionary<Tuple<Guid, ushort>, MediaInfo> _liveMediaInfo;

        /// <summary>
        /// Every media entry, live or record, keyed by DeviceMID. CloseAllRecordMedia and the
        /// DeleteAll* methods iterate over a copy of its values, never over the map itself.
        /// </summary>
        private Dictionary<uint, MediaInfo> _mediaInfoByDMID;

        /// <summary>
        /// Maps each receiver's ClientMID to the media entry that owns it, so DeleteMediaReceiver
        /// can find a receiver from the client ID alone.
        /// </summary>
        private Dictionary<uint, MediaInfo> _mediaInfoByCMID;

        /// <summary>
        /// Receivers grouped by client session ID. AddMediaReceiver creates a group on the
        /// session's first receiver, and DeleteMediaReceiver drops the group when its last receiver
        /// goes.
        /// </summary>
        private Dictionary<uint, List<MediaDataReceiver>> _mediaReceiverBySessID;

        /// <summary>
        /// Media waiting to be reopened, keyed by sequence ID. RemoveTimeoutReopenCommand drops
        /// entries by that ID.
        /// </summary>
        private Dictionary<uint, MediaInfo> _mediaReopenList;

        private Dictionary<string, RtpMediaSession> _multicastSessionList;

        /// <summary>
        /// Media whose device link was lost, keyed by DeviceMID. AddDisconnectedMediaInfo ignores
        /// an entry already present.
        /// </summary>
        private Dictionary<uint, MediaInfo> _disconnectedMediaInfoList;

        /// <summary>
        /// Media being closed, keyed by DeviceMID. AddLiveMediaInfo checks it so that a request
        /// arriving during a close is flagged as a first request again.
        /// </summary>
        private ConcurrentDictionary<uint, MediaInfo> _closingMediaInfoList;

        /// <summary>
        /// Pending media commands. The *Async methods fill it, DoMediaRequestList drains it, and
        /// the list object itself is the lock for both sides.
        /// </summary>
        private List<DeviceCommand> _cmdQueue;

        /// <summary>
        /// Guards the media maps. Monitor locks are reentrant, so AddLiveMediaInfo and
        /// AddRecordMediaInfo can call AddMediaReceiver while already holding this lock.
        /// </summary>
        private object _lockObj;

        /// <summary>
        /// Builds a session reached by DDNS ID. It passes an empty address, port 0 and the given
        /// connection ID to init.
        /// </summary>
        public MainDeviceSession(uint nCnxID, IBaseMan man, IDeviceCenter dc, Guid uuid, string strDdnsId, DEVICE_PROTOCOL_TYPE nDevProtocolType, ref MediaCheckCount mediaCheckCount, Dele_XnsExecute xnsExecute)
        {
            _isInit = false;
            _isEventOn = false;
            _isConnected = false;
            _isSupportChannelAlarmInEvent = false;
            _isSunapiServer = false;
            _waitXnsCommandList = new ConcurrentDictionary<uint, WaitXnsCommand>();

            _onPlaybackMediaSink = null;

            _subSessionList = new Dictionary<int, DeviceSession>();
            _sensorList = new Dictionary<string, Guid>();
            _relayList = new Dictionary<string, Guid>();
            _xnsExecute = null;
            _liveMediaInfo = new Dictionary<Tuple<Guid, ushort>, MediaInfo>();
            _mediaInfoByDMID = new Dictionary<uint, MediaInfo>();
            _mediaInfoByCMID = new Dictionary<uint, MediaInfo>();
            _mediaReceiverBySessID = new Dictionary<uint, List<MediaDataReceiver>>();
            _mediaReopenList = new Dictionary<uint, MediaInfo>();
            _multicastSessionList = new Dictionary<string, RtpMediaSession>();
            _disconnectedMediaInfoList = new Dictionary<uint, MediaInfo>();
            _closingMediaInfoList = new ConcurrentDictionary<uint, MediaInfo>();
            _cmdQueue = new List<DeviceCommand>();
            _lockObj = new object();
            // If init throws, initialized stays false and the finally block runs the base
            // Dispose(true) on the half-built object before the exception leaves the constructor.
            // After a normal return, nothing is disposed.
            bool initialized = false;
            try
            {
                _mediaCheckCount = mediaCheckCount;
                init(nCnxID, man, dc, uuid, "", 0, strDdnsId, nDevProtocolType, xnsExecute);
                initialized = true;
            }
            finally
            {
                if (!initialized)
                {
                    base.Dispose(true);
                }
            }
        }

        /// <summary>
        /// Builds a session reached by address and port, passing a null DDNS ID to init.
        /// </summary>
        public MainDeviceSession(uint nCnxID, IBaseMan man, IDeviceCenter dc, Guid uuid, string strAddress, int nPort, DEVICE_PROTOCOL_TYPE nDevProtocolType, ref MediaCheckCount mediaCheckCount, Dele_XnsExecute xnsExecute)
        {
            _isInit = false;
            _isEventOn = false;
            _isConnected = false;
            _isSupportChannelAlarmInEvent = false;
            _isSunapiServer = false;
            _waitXnsCommandList = new ConcurrentDictionary<uint, WaitXnsCommand>();

            _onPlaybackMediaSink = null;

            _subSessionList = new Dictionary<int, DeviceSession>();
            _sensorList = new Dictionary<string, Guid>();
            _relayList = new Dictionary<string, Guid>();
            _xnsExecute = null;
            _liveMediaInfo = new Dictionary<Tuple<Guid, ushort>, MediaInfo>();
            _mediaInfoByDMID = new Dictionary<uint, MediaInfo>();
            _mediaInfoByCMID = new Dictionary<uint, MediaInfo>();
            _mediaReceiverBySessID = new Dictionary<uint, List<MediaDataReceiver>>();
            _mediaReopenList = new Dictionary<uint, MediaInfo>();
            _multicastSessionList = new Dictionary<string, RtpMediaSession>();
            _disconnectedMediaInfoList = new Dictionary<uint, MediaInfo>();
            _closingMediaInfoList = new ConcurrentDictionary<uint, MediaInfo>();
            _cmdQueue = new List<DeviceCommand>();
            _lockObj = new object();
            bool initialized = false;
            try
            {
                _mediaCheckCount = mediaCheckCount;
                init(nCnxID, man, dc, uuid, strAddress, nPort, null, nDevProtocolType, xnsExecute);
                initialized = true;
            }
            finally
            {
                if (!initialized)
                {
                    base.Dispose(true);
                }
            }
        }

        /// <summary>
        /// Builds a failover session. The connection ID passed to init is 0, and the failover flag
        /// is stored before init runs.
        /// </summary>
        public MainDeviceSession(bool isFailover, IBaseMan man, IDeviceCenter dc, Guid uuid, string strAddress, int nPort, DEVICE_PROTOCOL_TYPE nDevProtocolType, ref MediaCheckCount mediaCheckCount, Dele_XnsExecute xnsExecute)
        {
            _isInit = false;
            _isEventOn = false;
            _isConnected = false;
            _isSupportChannelAlarmInEvent = false;
            _isSunapiServer = false;
            _waitXnsCommandList = new ConcurrentDictionary<uint, WaitXnsCommand>();
            _onPlaybackMediaSink = null;
            _subSessionList = new Dictionary<int, DeviceSession>();
            _sensorList = new Dictionary<string, Guid>();
            _relayList = new Dictionary<string, Guid>();
            _xnsExecute = null;
            _liveMediaInfo = new Dictionary<Tuple<Guid, ushort>, MediaInfo>();
            _mediaInfoByDMID = new Dictionary<uint, MediaInfo>();
            _mediaInfoByCMID = new Dictionary<uint, MediaInfo>();
            _mediaReceiverBySessID = new Dictionary<uint, List<MediaDataReceiver>>();
            _mediaReopenList = new Dictionary<uint, MediaInfo>();
            _multicastSessionList = new Dictionary<string, RtpMediaSession>();
            _disconnectedMediaInfoList = new Dictionary<uint, MediaInfo>();
            _closingMediaInfoList = new ConcurrentDictionary<uint, MediaInfo>();
            _cmdQueue = new List<DeviceCommand>();
            _lockObj = new object();
            bool initialized = false;
            try
            {
                // Set before init, so any read of the failover state inside init already sees the
                // given value.
                _isFailover = isFailover;
                _mediaCheckCount = mediaCheckCount;
                init(0u, man, dc, uuid, strAddress, nPort, null, nDevProtocolType, xnsExecute);
                initialized = true;
            }
            finally
            {
                if (!initialized)
                {
                    base.Dispose(true);
                }
            }
        }

        /// <summary>
        /// Tears down everything this session holds: child sessions first, then every media entry,
        /// then the native callback handles. Dispose(true) calls it before the base class is
        /// disposed.
        /// </summary>
        private void Cleanup()
        {
            // The children are copied out and the map is cleared before any child is disposed.
            // Disposing a child therefore cannot change the dictionary being walked, and later
            // lookups find no disposed child.
            DeviceSession[] array = new DeviceSession[_subSessionList.Count];
            _subSessionList.Values.CopyTo(array, 0);
            _subSessionList.Clear();
            for (int i = 0; i < array.Length; i++)
            {
                array[i]?.Dispose();
            }
            // Runs after the children are gone. Record media has its playback closed, and every
            // receiver index is emptied.
            DeleteAllMediaSession();
            // The identity is logged after media teardown, so the entry records which connection
            // and channel were removed.
            object[] p = new object[]
            {
                GetCnxID(), //0
                GetAddress(), //1
                GetPort(), //2
                GetDdnsId(), //3
                GetDevProtocolType(), //4
                GetMacAddress(), //5
                GetDeviceID(), //6
                m_channelIndex, //7
                m_Uuid //8
            };
            log.info(string.Format("Deleted DeviceSession -> CnxID({0}) Address({1}:{2}) DDNS_ID({3}) DevPtcl({4}) Mac({5}) DeviceID({6}) ChannelIndex({7}) Uuid({8})", p));
            m_btOID = null;
            // Each Free is guarded, so a session whose callbacks were never set up still finishes
            // cleanup without an exception.
            if (_gchOnResMediaControl.IsAllocated)
            {
                _gchOnResMediaControl.Free();
            }
            if (_gchOnResRecorderMediaOpen.IsAllocated)
            {
                _gchOnResRecorderMediaOpen.Free();
            }
        }

        /// <summary>
        /// Registers a channel by OID. Analog cameras go through the index overload and return a
        /// session. Sensors and relays are only recorded by OID, and the method returns null for
        /// them, so only camera registrations give the caller a session.
        /// </summary>
        public override DeviceSession AddSubDeviceSession(CHANNEL_TYPE channelType, string oid, Guid uuid, bool isLiveChannel)
        {
            bool flag = true;
            int[] array = null;
            if (channelType == CHANNEL_TYPE.CH_ANALOG_CAM)
            {
                array = new int[3];
                // The OID string is parsed into three integers, and element 1 is used as the
                // channel index.
                CommUtil.ConvertstrOIDTbyteOID(ref array, oid);
                int channelIndex = array[1];
                return AddSubDeviceSession(channelIndex, uuid, isLiveChannel);
            }
            if (channelType == CHANNEL_TYPE.CH_SENSOR)
            {
                // ContainsKey != true means the OID is absent; a repeated OID is skipped rather
                // than causing Dictionary.Add to throw.
                if (_sensorList.ContainsKey(oid) != flag)
                {
                    _sensorList.Add(oid, uuid);
                }
            }
            else if (channelType == CHANNEL_TYPE.CH_RELAY_OUTPUT && _relayList.ContainsKey(oid) != flag)
            {
                _relayList.Add(oid, uuid);
            }
            return null;
        }

        /// <summary>
        /// Returns the session for a channel and creates a SubDeviceSession only when no existing
        /// session answers for it. The main session answers for its own index, and for every index
        /// while it holds a UUID with index -1.
        /// </summary>
        public override DeviceSession AddSubDeviceSession(int channelIndex, Guid uuid, bool isLiveChannel)
        {
            bool flag = true;
            DeviceSession deviceSession = null;
            if (m_channelIndex == channelIndex)
            {
                return this;
            }
            // Channel 1 with an empty UUID is taken by the main session itself: its index becomes
            // 1 and no child is created.
            if (channelIndex == 1 && uuid == Guid.Empty)
            {
                m_channelIndex = 1;
                return this;
            }
            deviceSession = null;
            // Trace: the main index is -1 and a UUID is set; a request for channel 3 makes
            // GetSubDeviceSession return this, so no child is added. If instead the main UUID is
            // empty and channel 3 is unknown, a new child is created and stored under 3.
            if (GetSubDeviceSession(channelIndex, ref deviceSession) != flag)
            {
                deviceSession = new SubDeviceSession(channelIndex, uuid, this, _dc, isLiveChannel);
                _subSessionList.Add(channelIndex, deviceSession);
            }
            return deviceSession;
        }

        /// <summary>
        /// Returns true with the main session when it has a UUID and either its index is -1 or the
        /// index matches. Otherwise it looks in the child map. With an empty main UUID, the main
        /// session never answers here, even for its own index.
        /// </summary>
        public override bool GetSubDeviceSession(int channelIndex, ref DeviceSession subSession)
        {
            if (m_Uuid != Guid.Empty && (m_channelIndex == -1 || m_channelIndex == channelIndex))
            {
                subSession = this;
                return true;
            }
            return _subSessionList.TryGetValue(channelIndex, out subSession);
        }

        /// <summary>
        /// Tells whether an OID is registered. The first parsed field picks the kind: 1 is a
        /// camera, 4 a sensor, and 5 to 7 a relay output. Any other value becomes the enum's
        /// default and is tested against the same three kinds.
        /// </summary>
        public override bool ContainSubDeviceSession(string oid)
        {
            int[] array = new int[3];
            CommUtil.ConvertstrOIDTbyteOID(ref array, oid);
            CHANNEL_TYPE channelType;
            switch (array[0])
            {
                case 1:
                    channelType = CHANNEL_TYPE.CH_ANALOG_CAM;
                    break;
                case 4:
                    channelType = CHANNEL_TYPE.CH_SENSOR;
                    break;
                case 5:
                case 6:
                case 7:
                    channelType = CHANNEL_TYPE.CH_RELAY_OUTPUT;
                    break;
                default:
                    channelType = default(CHANNEL_TYPE);
                    break;
            }

            if (channelType == CHANNEL_TYPE.CH_ANALOG_CAM)
            {
                int channelIndex = array[1];
                // Cameras are checked through GetSession, which returns the main session for index
                // -1 or its own index, so such an index counts as present without any child.
                bool flag = GetSession(channelIndex) != null;
                return flag;
            }

            if (channelType == CHANNEL_TYPE.CH_SENSOR)
            {
                return _sensorList.ContainsKey(oid);
            }

            if (channelType == CHANNEL_TYPE.CH_RELAY_OUTPUT)
            {
                return _relayList.ContainsKey(oid);
            }

            return false;
        }

        /// <summary>
        /// Only sensor and relay registrations can be removed here. Camera channels return false,
        /// and their child sessions stay in place.
        /// </summary>
        public override bool DeleteSubDeviceSession(CHANNEL_TYPE channelType, string oid)
        {
            if (channelType == CHANNEL_TYPE.CH_ANALOG_CAM)
            {
                return false;
            }
            if (channelType == CHANNEL_TYPE.CH_SENSOR)
            {
                return _sensorList.Remove(oid);
            }
            if (channelType == CHANNEL_TYPE.CH_RELAY_OUTPUT)
            {
                return _relayList.Remove(oid);
            }
            return false;
        }

        public override uint GetCnxID()
        {
            return _nCnxID;
        }

        public override string GetAddress()
        {
            return _strAddress;
        }

        public override string GetDeviceID()
        {
            return _strDeviceID;
        }

        public override string GetMacAddress()
        {
            return _strMacAddress;
        }

        public override string GetModelName()
        {
            return _strModelName;
        }

        public override string GetDdnsId()
        {
            return _strDdnsId;
        }

        public override int GetPort()
        {
            return _nPort;
        }

        public override DEVICE_PROTOCOL_TYPE GetDevProtocolType()
        {
            return _nDevProtocolType;
        }

        /// <summary>
        /// Returns the device zone when it is asked for and known, and the PC zone otherwise,
        /// including when the device zone is null.
        /// </summary>
        public override TimeZoneInfo2 GetTimeZoneInfo(bool getDeviceTimeZone)
        {
            if (getDeviceTimeZone && _timeZoneInfo != null)
            {
                return _timeZoneInfo;
            }
            return _pcTimeZoneInfo;
        }
        public override void SetCnxID(uint value)
        {
            _nCnxID = value;
        }

        public override void SetAddress(string value)
        {
            _strAddress = value;
        }

        public override void SetDeviceID(string value)
        {
            _strDeviceID = value;
        }

        public override void SetMacAddress(string value)
        {
            _strMacAddress = value;
        }

        public override void SetModelName(string value)
        {
            _strModelName = value;
        }

        public override void SetDdnsId(string value)
        {
            _strDdnsId = value;
        }

        public override void SetPortW(int value)
        {
            _nPort = value;
        }

        public override void SetDevProtocolType(DEVICE_PROTOCOL_TYPE value)
        {
            _nDevProtocolType = value;
        }

        public override void SetTimeZoneInfo(TimeZoneInfo2 value)
        {
            _timeZoneInfo = value;
        }

        public override bool IsEventOn()
        {
            return _isEventOn;
        }

        public override void SetEventOn(bool value)
        {
            _isEventOn = value;
        }

        public override bool IsConnected()
        {
            return _isConnected;
        }

        /// <summary>
        /// Stores the flag. Only when the flag is false does it stop recording on every session,
        /// this one included, keeping database entries and record files. Setting true touches no
        /// recorder.
        /// </summary>
        public override void SetConnected(bool isConnected)
        {
            bool flag = true;
            _isConnected = isConnected;
            List<DeviceSession> list = GetAllSession();
            if (list == null)
            {
                return;
            }
            using List<DeviceSession>.Enumerator enumerator = list.GetEnumerator();
            if (enumerator.MoveNext())
            {
                DeviceSession current;
                do
                {
                    current = enumerator.Current;
                    if (_isConnected != flag)
                    {
                        current.StopRecord(isSkipDeleteDB: true, isDeleteRecFile: false);
                    }
                }
                while (enumerator.MoveNext());
            }
        }

        public override bool IsFailover()
        {
            return _isFailover;
        }

        public override void SetFailover(bool value)
        {
            _isFailover = value;
        }

        public override bool IsSupportChannelAlarmInEvent()
        {
            return _isSupportChannelAlarmInEvent;
        }

        public override void SetSupportChannelAlarmInEvent(bool value)
        {
            _isSupportChannelAlarmInEvent = value;
        }

        public override bool IsSunapiServer()
        {
            return _isSunapiServer;
        }

        public override void SetSunapiServer(bool value)
        {
            _isSunapiServer = value;
        }

        /// <summary>
        /// Returns this when the main index is -1, for any UUID, or when the main UUID matches.
        /// Otherwise it searches a copy of the children by UUID and returns null if none matches.
        /// </summary>
        public override DeviceSession GetSession(Guid uuid)
        {
            if (m_channelIndex != -1 && !(m_Uuid == uuid))
            {
                using List<DeviceSession>.Enumerator enumerator = new List<DeviceSession>(_subSessionList.Values).GetEnumerator();
                if (enumerator.MoveNext())
                {
                    DeviceSession current;
                    while (true)
                    {
                        current = enumerator.Current;
                        if (!(current.m_Uuid == uuid))
                        {
                            if (enumerator.MoveNext())
                            {
                                continue;
                            }
                            break;
                        }
                        return current;
                    }
                }
                return null;
            }
            return this;
        }

        /// <summary>
        /// Applies the same rule by index: the main session for -1 or its own index, otherwise the
        /// child or null.
        /// </summary>
        public override DeviceSession GetSession(int channelIndex)
        {
            DeviceSession subSession = null;
            if (m_channelIndex != -1 && m_channelIndex != channelIndex)
            {
                subSession = null;
                _subSessionList.TryGetValue(channelIndex, out subSession);
                return subSession;
            }
            return this;
        }

        /// <summary>
        /// Always returns a new list with the children followed by this session, never null, so
        /// callers may change it without touching the map.
        /// </summary>
        public override List<DeviceSession> GetAllSession()
        {
            List<DeviceSession> list = new List<DeviceSession>(_subSessionList.Values);
            list.Add(this);
            return list;
        }

        /// <summary>
        /// Children plus one for the main session, which matches GetAllSession's length.
        /// </summary>
        public override int Count()
        {
            return _subSessionList.Count + 1;
        }

        public override IBaseMan GetBaseMan()
        {
            return _baseMan;
        }

        /// <summary>
        /// Forwards a device command to _xnsExecute after two side steps. A delete-videos command
        /// first makes every session with a recorder refresh its record status without a search
        /// check. The sequence ID is then entered in the wait list so timeouts can be found later.
        /// </summary>
        public override unsafe int XnsExecute(object obj, uint CnxID, uint nCommand, void* pData, uint* pnSeq, RequestObj ssmReqObj)
        {
            WaitXnsCommand waitXnsCommand = null;
            if (nCommand == (uint)XNSCMD.XNSC_DELETE_VIDEOS)
            {
                List<DeviceSession> allSession = GetAllSession();
                if (allSession != null)
                {
                    using List<DeviceSession>.Enumerator enumerator = allSession.GetEnumerator();
                    if (enumerator.MoveNext())
                    {
                        do
                        {
                            DeviceSession current = enumerator.Current;
                            if (current.GetRecorder() != null)
                            {
                                current.ChangeRecordStatus(isSearchCheck: false);
                            }
                        }
                        while (enumerator.MoveNext());
                    }
                }
            }
            waitXnsCommand = null;
            // The ID is read from *pnSeq before the send. A repeated ID is logged with a stack
            // trace and leaves the older entry and its send tick in place; for example, two sends
            // with sequence 42 keep only the first entry.
            if (_waitXnsCommandList.TryGetValue(*pnSeq, out waitXnsCommand))
            {
                object[] p = new object[3]
                {
                    *(uint*)pnSeq, //0
                    nCommand, //1
                    System.Environment.StackTrace.ToString() //2
                };
                log.errorf("Duplicated Xns SeqID({0}) Cmd({1}) StackTrace -> {2}", p);
            }
            else
            {
                _waitXnsCommandList.TryAdd(*pnSeq, new WaitXnsCommand(CnxID, nCommand, *pnSeq));
            }
            // The command is sent even when its ID was a duplicate, and the delegate's return
            // value is passed back unchanged.
            return _xnsExecute(obj, CnxID, nCommand, pData, pnSeq, ssmReqObj);
        }

        public override unsafe IRecorder* GetRecorder()
        {
            return _recorder;
        }

        /// <summary>
        /// Changes device-time use for every client receiver of one channel. It walks copies of the
        /// media and receiver maps, skips receivers without a client session (ID 0), and logs only
        /// real changes. An exception in one media entry is logged, and the loop moves on to the
        /// next entry.
        /// </summary>
        public override void SetUseDeviceTime(Guid uuid, bool value)
        {
            List<MediaInfo> list = new List<MediaInfo>(_mediaInfoByDMID.Values);
            foreach (MediaInfo item in list)
            {
                if (item.ChannelUuid != uuid)
                {
                    continue;
                }
                try
                {
                    foreach (MediaDataReceiver item2 in new List<MediaDataReceiver>(item.MediaReceivers.Values))
                    {
                        if (item2 != null && item2.ClientSessionID != 0)
                        {
                            if (item2.UseDeviceTime != value)
                            {
                                object[] p = new object[6]
                                {
                                GetCnxID(), //0
                                uuid, //1
                                item2.ClientMID, //2
                                item2.ClientSessionID, //3
                                item2.UseDeviceTime, //4
                                value //5
                                };
                                log.infof("Changed useDeviceTime : CnxID({0}) Uuid({1}) CMID({2}) SessionID({3}) [{4} -> {5}]", p);
                            }
                            item2.UseDeviceTime = value;
                        }
                    }
                }
                catch (Exception ex)
                {
                    log.exception(ex);
                }
            }
        }

        /// <summary>
        /// Attaches a client to the live stream of a channel and profile, creating the shared media
        /// entry on first use. It returns (media, receiver), or (null, null) when no session
        /// answers for the channel index. isFirstMediaRequest is only ever set to true, so the
        /// caller must pass it in as false.
        /// </summary>
        protected unsafe Tuple<MediaInfo, MediaDataReceiver> AddLiveMediaInfo(Guid channelUuid, int channelIndex, uint clientSessionId, uint profile, MEDIA_PROTOCOL_TYPE mediaProtocolType, OnMedia onMediaCallback, bool isMediaFromXNS, bool isMetadata, bool useDeviceTime, ref bool isFirstMediaRequest)
        {
            bool flag = true;
            MediaInfo mediaInfo = null;
            lock (_lockObj)
            {
                DeviceSession subSessionByChannelIndex = null;
                if (GetSubDeviceSession(channelIndex, ref subSessionByChannelIndex) != flag)
                {
                    object[] p = new object[2]
                    {
                        channelIndex, //0
                        GetDeviceID() //1
                    };
                    log.errorf("[AddLiveMediaInfo] Failed Find Session, ChannelIndex({0}) DeviceID({1})", p);
                    return new Tuple<MediaInfo, MediaDataReceiver>(null, null);
                }

                // The profile is cast to ushort for the key, so profiles that differ only above 16
                // bits share an entry: 65537 and 1 both map to key profile 1.
                Tuple<Guid, ushort> key = new Tuple<Guid, ushort>(channelUuid, (ushort)profile);
                if (_liveMediaInfo.TryGetValue(key, out mediaInfo) != flag)
                {
                    isFirstMediaRequest = true;
                    // The new entry takes the recorder of whichever session answered for the
                    // channel, which can be the main session itself.
                    _liveMediaInfo.Add(key, new LiveMediaInfo(channelUuid, (uint)channelIndex, isMediaFromXNS, isMetadata, profile, subSessionByChannelIndex.GetRecorder(), ref _mediaCheckCount));
                    mediaInfo = _liveMediaInfo[key];
                    _mediaInfoByDMID.Add(mediaInfo.DeviceMID, mediaInfo);
                }
                else if (_closingMediaInfoList.ContainsKey(mediaInfo.DeviceMID) == flag)
                {
                    // An existing entry whose DeviceMID is being closed is reused as it is but
                    // reported as a first request; the log calls this a request to XNS.
                    isFirstMediaRequest = true;
                    object[] p = new object[3]
                        {
                        channelIndex, //0
                        GetDeviceID(), //1
                        mediaInfo.DeviceMID //2
                        };
                    log.infof("[AddLiveMediaInfo] Request to XNS(requested open while closing media), ChannelIndex({0}) DeviceID({1}) DMID({2})", p);
                }
                // Stores the entry by DeviceMID again. On the new-entry path this repeats the Add
                // above; on the reuse path it restores the index if a delete had removed it.
                _mediaInfoByDMID[mediaInfo.DeviceMID] = mediaInfo;
                // Each call adds a new receiver, so two clients on the same camera and profile
                // share one media entry with two receivers.
                MediaDataReceiver item = AddMediaReceiver(mediaInfo, channelUuid, clientSessionId, mediaProtocolType, STREAM_TYPE.MEDIA_STREAM_MEDIA, useDeviceTime, onMediaCallback);
                Tuple<MediaInfo, MediaDataReceiver> result = new Tuple<MediaInfo, MediaDataReceiver>(mediaInfo, item);
                return result;
            }
        }

        /// <summary>
        /// Creates a receiver and links it three ways: into the media's own map and the CMID map by
        /// ClientMID, and into the list for its client session. Dictionary.Add throws
        /// ArgumentException if that ClientMID is already present in either map.
        /// </summary>
        protected MediaDataReceiver AddMediaReceiver(MediaInfo mediaInfo, Guid uuid, uint clientSessionId, MEDIA_PROTOCOL_TYPE mediaProtocolType, STREAM_TYPE streamType, bool useDeviceTime, OnMedia mediaCallback)
        {
            bool flag = true;
            MediaDataReceiver mediaReceiver = null;
            List<MediaDataReceiver> value = null;

            lock (_lockObj)
            {
                mediaReceiver = new MediaDataReceiver(uuid, clientSessionId, mediaProtocolType, streamType, useDeviceTime, mediaCallback);
                mediaInfo.MediaReceivers.Add(mediaReceiver.ClientMID, mediaReceiver);
                _mediaInfoByCMID.Add(mediaReceiver.ClientMID, mediaInfo);
                value = null;
                if (_mediaReceiverBySessID.TryGetValue(clientSessionId, out value) != flag)
                {
                    value = new List<MediaDataReceiver>();
                    _mediaReceiverBySessID.Add(clientSessionId, value);
                }
                value.Add(mediaReceiver);
            }
            return mediaReceiver;
        }
        /// <summary>
        /// Removes a media entry by DeviceMID, together with its camera-and-profile key if it is
        /// live, and then disposes it. Its receivers are left alone; callers remove them with
        /// DeleteMediaReceiver, which still finds the media through the CMID map. Returns false for
        /// an unknown ID.
        /// </summary>
        protected bool DeleteMediaInfo(uint deviceMID)
        {
            MediaInfo value = null;
            lock (_lockObj)
            {
                value = null;
                if (!_mediaInfoByDMID.TryGetValue(deviceMID, out value))
                {
                    return false;
                }

                if (value.IsLiveMedia)
                {
                    // Uses the same ushort cast as AddLiveMediaInfo, so the exact key that was
                    // stored is removed.
                    Tuple<Guid, ushort> key = new Tuple<Guid, ushort>(value.ChannelUuid, (ushort)((LiveMediaInfo)value).Profile);
                    _liveMediaInfo.Remove(key);
                }
                if (_mediaInfoByDMID.Remove(deviceMID))
                {
                    value?.Dispose();
                }
            }
            return true;
        }
        /// <summary>
        /// Removes one receiver by ClientMID from all three indexes and disposes it. Returns false
        /// if the CMID map or the owning media's map lacks it; in the second case the CMID entry
        /// stays as it was.
        /// </summary>
        protected bool DeleteMediaReceiver(uint clientMID)
        {
            MediaDataReceiver value = null;
            List<MediaDataReceiver> value2 = null;
            MediaInfo value3 = null;
            lock (_lockObj)
            {
                value3 = null;
                if (!_mediaInfoByCMID.TryGetValue(clientMID, out value3))
                {
                    return false;
                }

                value = null;
                if (!value3.MediaReceivers.TryGetValue(clientMID, out value))
                {
                    return false;
                }

                value2 = null;
                if (_mediaReceiverBySessID.TryGetValue(value.ClientSessionID, out value2))
                {
                    value2.Remove(value);
                    // An emptied session list is dropped, so GetMediaReceiverByClientSessionID
                    // returns false rather than an empty list.
                    if (value2.Count == 0)
                    {
                        _mediaReceiverBySessID.Remove(value.ClientSessionID);
                    }
                }
                value3.MediaReceivers.Remove(clientMID);
                _mediaInfoByCMID.Remove(clientMID);
                value?.Dispose();
            }
            return true;
        }

        /// <summary>
        /// Snapshot copy of the values, taken without _lockObj.
        /// </summary>
        protected List<MediaInfo> GetAllMediaInfo()
        {
            return new List<MediaInfo>(_mediaInfoByDMID.Values);
        }


        /// <summary>
        /// Unlike live media, every call creates its own RecordMediaInfo with one receiver, and
        /// nothing is shared or looked up by camera. The receiver uses MEDIA_PROTOCOL_NONE and the
        /// given stream type.
        /// </summary>
        protected Tuple<MediaInfo, MediaDataReceiver> AddRecordMediaInfo(Guid channelUuid, int channelIndex, uint clientSessionId, bool isMetadata, bool isPlayback, STREAM_TYPE streamType, bool useDeviceTime, OnMedia onMediaCallback, bool isMediaFromXNS)
        {
            MediaInfo value = null;
            Tuple<MediaInfo, MediaDataReceiver> result;
            lock (_lockObj)
            {
                value = new RecordMediaInfo(channelUuid, (uint)channelIndex, isMediaFromXNS, isMetadata, isPlayback, ref _mediaCheckCount);
                _mediaInfoByDMID.Add(value.DeviceMID, value);
                MediaDataReceiver item = AddMediaReceiver(value, channelUuid, clientSessionId, MEDIA_PROTOCOL_TYPE.MEDIA_PROTOCOL_NONE, streamType, useDeviceTime, onMediaCallback);
                result = new Tuple<MediaInfo, MediaDataReceiver>(value, item);
            }
            return result;
        }

        /// <summary>
        /// Claims a multicast address. It returns false if the address is already in the shared
        /// list; otherwise it adds the address and returns true, so the address stays claimed until
        /// removeIP.
        /// </summary>
        private bool isValidIP(string ip)
        {
            if (_allocedMulticastIpList.Contains(ip))
            {
                return false;
            }
            _allocedMulticastIpList.Add(ip);
            return true;
        }

        /// <summary>
        /// Releases an address claimed by isValidIP; an address not in the list is ignored.
        /// </summary>
        private void removeIP(string ip)
        {
            _allocedMulticastIpList.Remove(ip);
        }

        private string getNextIP()
        {
            try
            {
                _currentMulticastPort = (ushort)SystemConfig.GetValue("MulticastPort", 1000);
                if (string.IsNullOrEmpty(_currentMulticastIP))
                {
                    _currentMulticastIP = SystemConfig.GetValue("MulticastStart", "224.0.0.1");
                    return _currentMulticastIP;
                }
                // GetAddressBytes gives network byte order. NetworkToHostOrder turns the
                // BitConverter value into a number where adding one moves to the next address.
                int num = System.Net.IPAddress.NetworkToHostOrder(BitConverter.ToInt32(System.Net.IPAddress.Parse(SystemConfig.GetValue("MulticastEnd", "224.0.0.254")).GetAddressBytes(), 0));
                int num2 = System.Net.IPAddress.NetworkToHostOrder(BitConverter.ToInt32(System.Net.IPAddress.Parse(_currentMulticastIP).GetAddressBytes(), 0));
                num2++;
                if (num < num2)
                {
                    _currentMulticastIP = SystemConfig.GetValue("MulticastStart", "224.0.0.1");
                    return _currentMulticastIP;
                }
                // Converts back to network order so that IPAddress gets the bytes in address
                // order.
                _currentMulticastIP = new System.Net.IPAddress(BitConverter.GetBytes(System.Net.IPAddress.NetworkToHostOrder(num2))).ToString();
                return _currentMulticastIP;
            }
            catch (Exception ex)
            {
                log.exception(ex);
            }
            // After a parse or configuration error, the sequence restarts at MulticastStart.
            _currentMulticastIP = SystemConfig.GetValue("MulticastStart", "224.0.0.1");
            return _currentMulticastIP;
        }

        /// <summary>
        /// Lists the waiting commands whose tick difference from SendTickCount to one tick taken at
        /// the start exceeds the limit. Entries are not removed here; RemoveTimeoutWaitXnsCommand
        /// does that for each sequence ID. One log entry lists all matches, and nothing is logged
        /// when there are none.
        /// </summary>
        public override List<WaitXnsCommand> GetTimeOutXnsCommand(uint timeoutMillisec)
        {
            WaitXnsCommand waitXnsCommand;
            List<WaitXnsCommand> list = new List<WaitXnsCommand>();
            uint tickCount = Win32API.GetTickCount();
            List<WaitXnsCommand> commandList = new List<WaitXnsCommand>(_waitXnsCommandList.Values);
            string msg = string.Format("TimeOutXnsCommand List : timeoutMillisec({0}) \n", timeoutMillisec);
            foreach (var command in commandList)
            {
                waitXnsCommand = command;
                // The comparison is strict, so a command whose difference equals the limit is not
                // returned yet.
                if (Win32API.GetTickDiff(waitXnsCommand.SendTickCount, tickCount) > timeoutMillisec)
                {
                    list.Add(waitXnsCommand);
                    msg += string.Format("\tCmd({0}) Seq({1}) CnxID({2})\n", waitXnsCommand.Command, waitXnsCommand.SeqID, waitXnsCommand.CnxID);
                }
            }
            if (list.Count > 0)
            {
                object[] p = new object[0];
                log.infof(msg, p);
            }
            return list;
        }

        /// <summary>
        /// Drops the wait entry, logging only if one existed, and always releases the ID in
        /// device_service. The ID is cast to ushort there, so 70000 becomes 4464.
        /// </summary>
        public override void RemoveTimeoutWaitXnsCommand(uint seqID)
        {
            if (_waitXnsCommandList.TryRemove(seqID, out _)) {
                object[] p = new object[1] { seqID };
                log.infof("Remove XnsSeqID({0}) from WaitXnsCommandList", p);
            }
            device_service.deleteXnsSeqID((ushort)seqID);
        }

        /// <summary>
        /// Drops a pending reopen by sequence ID and logs it with a stack trace; an unknown ID does
        /// nothing.
        /// </summary>
        public override void RemoveTimeoutReopenCommand(uint seqID)
        {
            if (_mediaReopenList.Remove(seqID))
            {
                object[] p = new object[2]
                {
                    seqID, //0
                    System.Environment.StackTrace.ToString()
                };
                log.infof("Remove XnsSeqID({0}) from mediaReopenList\n{1}", p);
            }
        }
        /// <summary>
        /// Appends a token while holding the list's own monitor, which is the lock for every
        /// search-token method here. Repeated CnxIDs are allowed, and lookups then return the
        /// earliest token.
        /// </summary>
        public override void AddSearchToken(SearchToken token)
        {
            try
            {
                System.Threading.Monitor.Enter(m_lstSearchToken);
                m_lstSearchToken.Add(token);
            }
            catch (Exception ex)
            {
                log.exception(ex);
            }
            finally
            {
                System.Threading.Monitor.Exit(m_lstSearchToken);
            }
        }
        /// <summary>
        /// Returns the first token whose m_nCnxID matches, or null. The early return still passes
        /// through finally, so the monitor is released.
        /// </summary>
        public override SearchToken GetSearchToken(uint nCnxID)
        {
            SearchToken result = null;
            try
            {
                System.Threading.Monitor.Enter(m_lstSearchToken);
                foreach (SearchToken item in m_lstSearchToken)
                {
                    if (item.m_nCnxID == nCnxID)
                    {
                        result = item;
                        break;
                    }
                }
                return result;
            }
            catch (Exception ex)
            {
                log.exception(ex);
            }
            finally
            {
                System.Threading.Monitor.Exit(m_lstSearchToken);
            }

            return result;
        }
        /// <summary>
        /// The same first-match scan, keyed by m_nSessID.
        /// </summary>
        public override SearchToken GetSearchTokenBySessID(uint nSessID)
        {
            SearchToken result = null;
            try
            {
                System.Threading.Monitor.Enter(m_lstSearchToken);
                foreach (SearchToken item in m_lstSearchToken)
                {
                    if (item.m_nSessID == nSessID)
                    {
                        result = item;
                        break;
                    }
                }
                return result;
            }
            catch (Exception ex)
            {
                log.exception(ex);
            }
            finally
            {
                System.Threading.Monitor.Exit(m_lstSearchToken);
            }

            return result;
        }
        /// <summary>
        /// Removes only the first token for the connection; a later token with the same CnxID stays
        /// and is then found by GetSearchToken.
        /// </summary>
        public override void DeleteSearchToken(uint nCnxID)
        {
            try
            {
                System.Threading.Monitor.Enter(m_lstSearchToken);
                for (int i = 0; i < m_lstSearchToken.Count; i++)
                {
                    if (m_lstSearchToken[i].m_nCnxID == nCnxID)
                    {
                        m_lstSearchToken.RemoveAt(i);
                        break;
                    }
                }
            }
            catch (Exception ex)
            {
                log.exception(ex);
            }
            finally
            {
                System.Threading.Monitor.Exit(m_lstSearchToken);
            }
        }

        /// <summary>
        /// True when no token is stored for this session's own connection ID; tokens for other IDs
        /// are not considered.
        /// </summary>
        public override bool IsEmptyBaseSearchToken()
        {
            bool flag = GetSearchToken(GetCnxID()) == null;
            return flag;
        }
        public override Dele_OnResponse GetResponseSink()
        {
            return _onResponseSink;
        }

        public override Dele_OnEvent GetEventSink()
        {
            return _onEventSink;
        }

        public override Dele_OnVideo GetVideoSink()
        {
            return _onVideoSink;
        }

        public override Dele_OnAudio GetAudioSink()
        {
            return _onAudioSink;
        }

        public override Dele_OnMetadata GetMetadataSink()
        {
            return _onMetadataSink;
        }

        public override Dele_OnMetaImage GetMetaImageSink()
        {
            return _onMetaImageSink;
        }

        public override Dele_OnPlaybackMedia GetPlaybackMediaSink()
        {
            return _onPlaybackMediaSink;
        }

        /// <summary>
        /// Marshal.GetFunctionPointerForDelegate creates a native-callable pointer that is valid
        /// only while the delegate object stays reachable, which the field reference provides. A
        /// null sink makes it throw ArgumentNullException. The other delegate-backed getters below
        /// follow the same rule.
        /// </summary>
        public override IntPtr GetResponseSinkPtr()
        {
            return Marshal.GetFunctionPointerForDelegate(_onResponseSink);
        }

        public override IntPtr GetEventSinkPtr()
        {
            return Marshal.GetFunctionPointerForDelegate(_onEventSink);
        }

        public override IntPtr GetVideoSinkPtr()
        {
            return Marshal.GetFunctionPointerForDelegate(_onVideoSink);
        }

        public override IntPtr GetAudioSinkPtr()
        {
            return Marshal.GetFunctionPointerForDelegate(_onAudioSink);
        }

        public override IntPtr GetMetadataSinkPtr()
        {
            return Marshal.GetFunctionPointerForDelegate(_onMetadataSink);
        }

        public override IntPtr GetMetaImageSinkPtr()
        {
            return Marshal.GetFunctionPointerForDelegate(_onMetaImageSink);
        }

        /// <summary>
        /// The AI sinks are kept as ready-made pointers and returned as stored, without marshaling.
        /// </summary>
        public override IntPtr GetAIMetaDataSinkPtr()
        {
            return _pOnAIMetaData;
        }

        public override IntPtr GetAIMetaImageSinkPtr()
        {
            return _pOnAIBestShotData;
        }
        public override IntPtr GetAIOCRDataSinkPtr()
        {
            return _pOnAIOCRData;
        }

        public override IntPtr GetAIIVAEventSinkPtr()
        {
            return _aiIvaEventHandler;
        }
        /// <summary>
        /// Queues an open with an explicit response callback. Nothing reaches the device until
        /// DoMediaRequestList drains the queue, and commands run in the order they were queued.
        /// </summary>
        public override unsafe void OpenMediaAsync(xns_request_tag* tempXnsRequest, RequestObj reqObj, bool isRequestOnXNS, bool useDeviceTime, DeleOnResponse onClientResponse)
        {
            lock (_cmdQueue)
            {
                DeviceCommand deviceCommand = new DeviceCommand();
                deviceCommand.SetOpenMediaCmd(tempXnsRequest, reqObj, isRequestOnXNS, useDeviceTime, onClientResponse);
                _cmdQueue.Add(deviceCommand);
            }
        }

        /// <summary>
        /// Queues an open like the overload above, but sends the response to the request's own
        /// callback when set and to the base manager's OnResponse otherwise.
        /// </summary>
        public override unsafe void OpenMediaAsync(xns_request_tag* xnsRequest, RequestObj reqObj, bool isRequestOnXNS, bool useDeviceTime)
        {
            lock (_cmdQueue)
            {
                DeviceCommand deviceCommand = new DeviceCommand();
                if (reqObj.funcOnResponse != null)
                {
                    deviceCommand.SetOpenMediaCmd(xnsRequest, reqObj, isRequestOnXNS, useDeviceTime, reqObj.funcOnResponse);
                }
                else
                {
                    deviceCommand.SetOpenMediaCmd(xnsRequest, reqObj, isRequestOnXNS, useDeviceTime, GetBaseMan().OnResponse);
                }
                _cmdQueue.Add(deviceCommand);
            }
        }

        /// <summary>
        /// Queues a close by request object; the event callback travels with the command.
        /// </summary>
        public override unsafe void CloseMediaAsync(xns_request_tag* tempXnsRequest, RequestObj reqObj, bool isRequestOnXNS, DeleOnEvent onClientEvent)
        {
            lock (_cmdQueue)
            {
                DeviceCommand deviceCommand = new DeviceCommand();
                deviceCommand.SetCloseMediaCmd(tempXnsRequest, reqObj, isRequestOnXNS, onClientEvent);
                _cmdQueue.Add(deviceCommand);
            }
        }

        /// <summary>
        /// Queues a close keyed by client session ID, carrying closeLive and closeRecord to
        /// CloseMediaByClientSessionID.
        /// </summary>
        public override void CloseMediaByClientSessionIDAsync(uint clientSessionID, bool closeLive, bool closeRecord)
        {
            lock (_cmdQueue)
            {
                DeviceCommand deviceCommand = new DeviceCommand();
                deviceCommand.CmdType = CMD_TYPE.CMD_CLOSE_MEDIA_CLIENT;
                deviceCommand.ClientSessionID = clientSessionID;
                deviceCommand.CloseLive = closeLive;
                deviceCommand.CloseRecord = closeRecord;
                _cmdQueue.Add(deviceCommand);
            }
        }

        /// <summary>
        /// Queues a CloseAllRecordMedia call; the flags choose device-sourced, local or both kinds
        /// of record media.
        /// </summary>
        public override void CloseAllRecordMediaAsync(ushort channelIndex, bool closeDevice, bool closeLocal)
        {
            lock (_cmdQueue)
            {
                DeviceCommand deviceCommand = new DeviceCommand();
                deviceCommand.CmdType = CMD_TYPE.CMD_CLOSE_MEDIA_RECORD;
                deviceCommand.ChannelIndex = channelIndex;
                deviceCommand.CloseDevice = closeDevice;
                deviceCommand.CloseLocal = closeLocal;
                _cmdQueue.Add(deviceCommand);
            }
        }

        /// <summary>
        /// Queues a metadata open for the next DoMediaRequestList pass.
        /// </summary>
        public override void OpenMetadataAsync(RequestObj reqObj)
        {
            lock (_cmdQueue)
            {
                DeviceCommand deviceCommand = new DeviceCommand();
                deviceCommand.SetOpenMetadataCmd(reqObj);
                _cmdQueue.Add(deviceCommand);
            }
        }

        /// <summary>
        /// Queues a metadata close for the next DoMediaRequestList pass.
        /// </summary>
        public override void CloseMetadataAsync(RequestObj reqObj)
        {
            lock (_cmdQueue)
            {
                DeviceCommand deviceCommand = new DeviceCommand();
                deviceCommand.SetCloseMetadataCmd(reqObj);
                _cmdQueue.Add(deviceCommand);
            }
        }

        /// <summary>
        /// Queues a media control request for the next DoMediaRequestList pass.
        /// </summary>
        public override unsafe void ControlMediaAsync(xns_request_tag* tempXnsRequest, RequestObj reqObj, bool isRequestOnXNS)
        {
            lock (_cmdQueue)
            {
                DeviceCommand deviceCommand = new DeviceCommand();
                deviceCommand.SetControlMediaCmd(tempXnsRequest, reqObj, isRequestOnXNS);
                _cmdQueue.Add(deviceCommand);
            }
        }
        /// <summary>
        /// Runs the queued commands once on the caller's thread and returns how many were taken
        /// from the queue.
        /// </summary>
        public override unsafe int DoMediaRequestList()
        {
            List<DeviceCommand> list = null;
            try
            {
                // The queue is copied and cleared under its lock and then run outside it, so
                // *Async calls made meanwhile, or from inside a command, do not block and wait for
                // the next pass.
                lock (_cmdQueue)
                {
                    list = new List<DeviceCommand>(_cmdQueue);
                    _cmdQueue.Clear();
                }
            }
            catch (Exception ex)
            {
                log.exception(ex);
            }
            // The whole batch shares one try block. An exception from one command is logged, and
            // the rest of this batch is not run, because the queue was already cleared.
            try
            {
                if (list.Count == 0)
                {
                    return 0;
                }
                foreach (DeviceCommand item in list)
                {
                    // A command type not listed here is skipped without a log entry.
                    switch (item.CmdType)
                    {
                        case CMD_TYPE.CMD_OPEN_MEDIA:
                            OpenMedia(item.pXnsRequest, item.ReqObj, item.IsRequestOnXNS, item.UseDeviceTime, item.OnClientResponse);
                            break;
                        case CMD_TYPE.CMD_CLOSE_MEDIA_OBJ:
                            CloseMedia(item.pXnsRequest, item.ReqObj, item.IsRequestOnXNS, item.OnClientEvent);
                            break;
                        case CMD_TYPE.CMD_CLOSE_MEDIA_CLIENT:
                            CloseMediaByClientSessionID(item.ClientSessionID, item.CloseLive, item.CloseRecord, item.OnClientEvent);
                            break;
                        case CMD_TYPE.CMD_CLOSE_MEDIA_RECORD:
                            CloseAllRecordMedia(item.ChannelIndex, item.CloseDevice, item.CloseLocal);
                            break;
                        case CMD_TYPE.CMD_OPEN_MEDIA_REOPEN:
                            ReopenMedia(item.ReopenMediaInfo);
                            break;
                        case CMD_TYPE.CMD_OPEN_METADATA:
                            OpenMetadata(item.ReqObj);
                            break;
                        case CMD_TYPE.CMD_CLOSE_METADATA:
                            CloseMetadata(item.ReqObj);
                            break;
                        case CMD_TYPE.CMD_CONTROL_MEDIA:
                            ControlMedia(item.pXnsRequest, item.ReqObj, item.IsRequestOnXNS);
                            break;
                    }
                }
            }
            catch (Exception ex)
            {
                log.exception(ex);
            }
            // Returns the batch size even when a command threw partway through.
            return (list != null) ? list.Count : 0;
        }

        /// <summary>
        /// Closes non-live media under _lockObj: device-sourced entries (IsMediaFromXNS) when
        /// closeDevice is set, and local ones when closeLocal is set. Both flags close both kinds;
        /// with neither flag nothing is closed.
        /// </summary>
        private void CloseAllRecordMedia(ushort channelIndex, bool closeDevice, bool closeLocal)
        {
            bool flag = true;
            lock (_lockObj)
            {
                foreach (MediaInfo item in new List<MediaInfo>(_mediaInfoByDMID.Values))
                {
                    if (!item.IsLiveMedia)
                    {
                        if (item.IsMediaFromXNS && closeDevice)
                        {
                            CloseRecordMedia(item);
                        }
                        if (item.IsMediaFromXNS != flag && closeLocal)
                        {
                            CloseRecordMedia(item);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Builds an open request carrying one MediaReq for the camera and profile, a fresh
        /// sequence ID, and the response and media callbacks.
        /// </summary>
        private RequestObj MakeMediaOpenRequest(Guid uuid, ushort profile, DeleOnResponse responseCallback, OnMedia mediaCallback)
        {
            RequestObj requestObj = new RequestObj();
            MediaReq obj = new MediaReq
            {
                Uuid = uuid,
                m_nStreamType = STREAM_TYPE.MEDIA_STREAM_MEDIA,
                m_nProfile = profile,
                funcOnRecMedia = mediaCallback
            };
            requestObj.m_nCommand = REQ_TYPE.REQ_MEDIA_OPEN_OBJ;
            requestObj.m_nSeqID = CommUtil.GetNextSeqID();
            requestObj.funcOnResponse = responseCallback;
            requestObj.m_lstData.Add(obj);
            return requestObj;
        }

        /// <summary>
        /// Builds a request that names the stream by client media ID, with a fresh sequence ID and
        /// the given response callback.
        /// </summary>
        private RequestObj MakeMediaCloseRequest(uint clientMID, DeleOnResponse responseCallback)
        {
            RequestObj requestObj = new RequestObj();
            MediaReq mediaReq = new MediaReq();
            mediaReq.m_nStreamType = STREAM_TYPE.MEDIA_STREAM_MEDIA;
            mediaReq.m_nMediaID = clientMID;
            requestObj.m_nCommand = REQ_TYPE.REQ_MEDIA_OPEN_OBJ;
            requestObj.m_nSeqID = CommUtil.GetNextSeqID();
            requestObj.funcOnResponse = responseCallback;
            requestObj.m_lstData.Add(mediaReq);
            return requestObj;
        }

        /// <summary>
        /// Returns the base manager's OnResponse, the same fallback OpenMediaAsync uses.
        /// </summary>
        private DeleOnResponse GetDefaultResponseCallback()
        {
            return GetBaseMan().OnResponse;
        }

        /// <summary>
        /// Records a media entry whose device link dropped and logs the new count; an entry already
        /// present returns without logging.
        /// </summary>
        public override void AddDisconnectedMediaInfo(MediaInfo mediaInfo)
        {
            bool flag = true;
            lock (_lockObj)
            {
                if (_disconnectedMediaInfoList.ContainsKey(mediaInfo.DeviceMID) == flag)
                {
                    return;
                }
                _disconnectedMediaInfoList.Add(mediaInfo.DeviceMID, mediaInfo);
                object[] p = new object[2]
                {
                    mediaInfo.DeviceMID, //0
                    _disconnectedMediaInfoList.Count //1
                };
                log.infof("Add Disconnected DMID({0}) DisconnectedMediaInfoListCount({1})", p);
            }
        }

        /// <summary>
        /// Returns false, without logging, when the ID is not in the list.
        /// </summary>
        public override bool DeleteDisconnectedMediaInfo(uint deviceMID)
        {
            lock (_lockObj)
            {
                if (!_disconnectedMediaInfoList.Remove(deviceMID))
                {
                    return false;
                }
                object[] p = new object[2]
                {
                    deviceMID, //0
                    _disconnectedMediaInfoList.Count //1
                };
                log.infof("Delete Disconnected DMID({0}) DisconnectedMediaInfoListCount({1})", p);
            }
            return true;
        }

        /// <summary>
        /// These lookups read the maps without _lockObj and return null when the ID is absent.
        /// </summary>
        public override MediaInfo GetMediaInfoByDMID(uint deviceMID)
        {
            MediaInfo value = null;
            _mediaInfoByDMID.TryGetValue(deviceMID, out value);
            return value;
        }

        public override MediaInfo GetMediaInfoByCMID(uint clientMID)
        {
            MediaInfo value = null;
            _mediaInfoByCMID.TryGetValue(clientMID, out value);
            return value;
        }

        /// <summary>
        /// On a hit, receiverList is the stored list itself, not a copy; on a miss it becomes null
        /// and the result is false.
        /// </summary>
        public override bool GetMediaReceiverByClientSessionID(uint clientSessionID, ref List<MediaDataReceiver> receiverList)
        {
            bool flag = true;
            return _mediaReceiverBySessID.TryGetValue(clientSessionID, out receiverList) == flag;
        }

        public override List<MediaInfo> GetAllLiveMediaInfo()
        {
            return new List<MediaInfo>(_liveMediaInfo.Values);
        }

        /// <summary>
        /// Looks up by the same UUID-and-profile key that AddLiveMediaInfo builds.
        /// </summary>
        public override MediaInfo GetLiveMediaInfo(Guid cameraUuid, ushort profile)
        {
            MediaInfo value = null;
            _liveMediaInfo.TryGetValue(new Tuple<Guid, ushort>(cameraUuid, profile), out value);
            return value;
        }

        /// <summary>
        /// Removes the whole media entry the CMID belongs to, then that receiver. Deleting the
        /// media first still works, because DeleteMediaReceiver finds the media through the CMID
        /// map.
        /// </summary>
        public override void DeleteMediaSessionByCMID(uint clientMID)
        {
            bool flag = true;
            MediaInfo value = null;
            if (_mediaInfoByCMID.TryGetValue(clientMID, out value) == flag)
            {
                DeleteMediaInfo(value.DeviceMID);
                DeleteMediaReceiver(clientMID);
            }
        }


        /// <summary>
        /// Closes the high and/or low record stream whose stored profile matches, deleting its
        /// media and receiver through the stored CMID. It resets the matching ID on the recorder's
        /// MediaReceiver even when no media was found. If both stored profiles equal the given one,
        /// both streams are closed.
        /// </summary>
        public void DeleteRecordMediaSession(Guid uuid, ushort profile)
        {
            MediaReceiver mediaReceiver = recorder_service.GetMediaReceiver(uuid.ToString());
            MediaInfo value = null;
            RecordProfileInfo recHighInfo = _recHighInfo;
            if (recHighInfo.Profile == profile)
            {
                if (_mediaInfoByCMID.TryGetValue(recHighInfo.CMID, out value))
                {
                    DeleteMediaInfo(value.DeviceMID);
                    DeleteMediaReceiver(_recHighInfo.CMID);
                }
                if (mediaReceiver != null)
                {
                    mediaReceiver.ResetNormalID();
                }
            }
            RecordProfileInfo recLowInfo = _recLowInfo;
            if (recLowInfo.Profile == profile)
            {
                if (_mediaInfoByCMID.TryGetValue(recLowInfo.CMID, out value))
                {
                    DeleteMediaInfo(value.DeviceMID);
                    DeleteMediaReceiver(recLowInfo.CMID);
                }
                if (mediaReceiver != null)
                {
                    mediaReceiver.ResetLowID();
                }
            }
        }

        /// <summary>
        /// Deletes non-live media chosen by the flags, closing each stream's playback first. Trace
        /// of the skip test: with neither flag, all record media is deleted; closeDevice alone
        /// deletes only XNS-sourced media; closeLocal alone deletes only local media; both flags
        /// together skip every entry.
        /// </summary>
        public void DeleteAllRecordMediaSession(bool closeDevice, bool closeLocal)
        {
            bool flag = true;
            List<MediaInfo> list = new List<MediaInfo>(_mediaInfoByDMID.Values);

            List<MediaInfo> list2 = new List<MediaInfo>();
            foreach (MediaInfo item in list)
            {
                if (item.IsLiveMedia != flag)
                {
                    list2.Add(item);
                }
            }
            MediaInfo[] array = new MediaInfo[list2.Count];
            list2.CopyTo(array);
            for (int i = 0; i < array.Length; i++)
            {
                if (closeDevice && array[i].IsMediaFromXNS != flag || closeLocal && array[i].IsMediaFromXNS == flag)
                {
                    continue;
                }
                MediaInfo mediaInfo = array[i];
                if (mediaInfo.IsLiveMedia != flag)
                {
                    // Every entry here passed the non-live filter, so playback is closed for each
                    // one before it is deleted.
                    recorder_service.Req_PlaybackClose(0u, mediaInfo.DeviceMID);
                }
                DeleteMediaInfo(array[i].DeviceMID);
                List<MediaDataReceiver> list3 = new List<MediaDataReceiver>(array[i].MediaReceivers.Values);
                // The receivers are deleted from a copy, and the media's own map cleared after
                // them, as DeleteMediaReceiver looks each one up in it.
                MediaDataReceiver[] array2 = new MediaDataReceiver[list3.Count];
                list3.CopyTo(array2);
                for (int j = 0; j < array2.Length; j++)
                {
                    DeleteMediaReceiver(array2[j].ClientMID);
                }
                array[i].MediaReceivers.Clear();
                array[i]?.Dispose();

            }
        }

        /// <summary>
        /// Deletes every live entry and its receivers. Receivers are read from the media's own map
        /// after DeleteMediaInfo has removed the entry from the indexes; DeleteMediaReceiver still
        /// reaches it through the CMID map. Null receivers are skipped.
        /// </summary>
        public void DeleteAllLiveMediaSession()
        {
            bool flag = true;
            MediaInfo[] array = new MediaInfo[_liveMediaInfo.Count];
            List<MediaInfo> list = new List<MediaInfo>(_liveMediaInfo.Values);
            list.CopyTo(array);
            for (int i = 0; i < array.Length; i++)
            {
                MediaInfo mediaInfo = array[i];
                // The entries come from the live map, so this branch runs only for an entry that
                // reports IsLiveMedia false.
                if (mediaInfo.IsLiveMedia != flag)
                {
                    recorder_service.Req_PlaybackClose(0u, mediaInfo.DeviceMID);
                }
                DeleteMediaInfo(array[i].DeviceMID);
                List<MediaDataReceiver> list2 = new List<MediaDataReceiver>(array[i].MediaReceivers.Values);
                MediaDataReceiver[] array2 = new MediaDataReceiver[list2.Count];
                list2.CopyTo(array2);
                for (int j = 0; j < array2.Length; j++)
                {
                    MediaDataReceiver mediaDataReceiver = array2[j];
                    if (mediaDataReceiver != null)
                    {
                        DeleteMediaReceiver(mediaDataReceiver.ClientMID);
                    }
                }
                array[i]?.Dispose();
            }
        }

        /// <summary>
        /// Deletes every media entry, live or record, together with its receivers, and closes
        /// playback first for non-live entries. Cleanup calls it during teardown after the children
        /// are disposed.
        /// </summary>
        public override void DeleteAllMediaSession()
        {
            bool flag = true;
            List<MediaInfo> list = new List<MediaInfo>(_mediaInfoByDMID.Values);
            MediaInfo[] array = new MediaInfo[list.Count];
            list.CopyTo(array);
            for (int i = 0; i < array.Length; i++)
            {
                MediaInfo mediaInfo = array[i];
                if (mediaInfo.IsLiveMedia != flag)
                {
                    recorder_service.Req_PlaybackClose(0u, mediaInfo.DeviceMID);
                }
                DeleteMediaInfo(array[i].DeviceMID);
                List<MediaDataReceiver> list2 = new List<MediaDataReceiver>(array[i].MediaReceivers.Values);
                MediaDataReceiver[] array2 = new MediaDataReceiver[list2.Count];
                list2.CopyTo(array2);
                for (int j = 0; j < array2.Length; j++)
                {
                    DeleteMediaReceiver(array2[j].ClientMID);
                }
                // The media's own map is emptied only after every receiver has been deleted,
                // because DeleteMediaReceiver looks each receiver up in it.
                array[i].MediaReceivers.Clear();
                array[i]?.Dispose();
            }
        }

        /// <summary>
        /// Stops recording on every session, the main one included, passing both flags through
        /// unchanged.
        /// </summary>
        public override void DeleteAllRecorder(bool isSkipDeleteDB, bool isDeleteRecFile)
        {
            List<DeviceSession> allSession = GetAllSession();
            if (allSession != null)
            {
                using List<DeviceSession>.Enumerator enumerator = allSession.GetEnumerator();
                if (enumerator.MoveNext())
                {
                    do
                    {
                        enumerator.Current.StopRecord(isSkipDeleteDB, isDeleteRecFile);
                    }
                    while (enumerator.MoveNext());
                }
            }
        }
        /// <summary>
        /// Maps a device IV event to its recording type. An unlisted event returns 0, the enum's
        /// zero value.
        /// </summary>
        public media_iv_record_type_e ConvertIVEventType(XNSE_IV_EVENT_TYPE ivType)
        {
            if (ivType == XNSE_IV_EVENT_TYPE.IV_EVENT_INACTIVE_ALARM)
            {
                return media_iv_record_type_e.IV_RECORD_INACTIVE_ALARM;
            }
            if (ivType == XNSE_IV_EVENT_TYPE.IV_EVENT_IN_ALARM)
            {
                return media_iv_record_type_e.IV_RECORD_IN_ALARM;
            }
            if (ivType == XNSE_IV_EVENT_TYPE.IV_EVENT_OUT_ALARM)
            {
                return media_iv_record_type_e.IV_RECORD_OUT_ALARM;
            }
            if (ivType == XNSE_IV_EVENT_TYPE.IV_EVENT_SCENE_CHANGE_ALARM)
            {
                return media_iv_record_type_e.IV_RECORD_SCENECHANGE_ALARM;
            }
            if (ivType == XNSE_IV_EVENT_TYPE.IV_EVENT_TAMPERING_ALARM)
            {
                return media_iv_record_type_e.IV_RECORD_TAMPERING_ALARM;
            }
            if (ivType == XNSE_IV_EVENT_TYPE.IV_EVENT_DEFOCUS_ALARM)
            {
                return media_iv_record_type_e.IV_RECORD_DEFOCUS_ALARM;
            }
            if (ivType == XNSE_IV_EVENT_TYPE.IV_EVENT_LOITERING_DETECTION_ALARM)
            {
                return media_iv_record_type_e.IV_RECORD_LOITERING_DETECTION_ALARM;
            }
            if (ivType != XNSE_IV_EVENT_TYPE.IV_EVENT_ENTERING_DETECTION)
            {
                return 0;
            }
            return media_iv_record_type_e.IV_RECORD_ENTERING_DETECTION_ALARM;
        }

        /// <summary>
        /// Maps an audio-analytics event to its recording type; an unlisted event returns 0.
        /// </summary>
        public media_aa_record_type_e ConvertAAEventType(XNSE_AUDIO_ANALYTICS_EVENT_TYPE aaType)
        {
            if (aaType == XNSE_AUDIO_ANALYTICS_EVENT_TYPE.AA_EVENT_GUNSHOT_DETECTION)
            {
                return media_aa_record_type_e.AA_RECORDE_GUNSHOT_DETECTION;
            }
            if (aaType == XNSE_AUDIO_ANALYTICS_EVENT_TYPE.AA_EVENT_GLASS_BREAK_DETECTION)
            {
                return media_aa_record_type_e.AA_RECORD_GLASS_BREAK_DETECTION;
            }
            if (aaType == XNSE_AUDIO_ANALYTICS_EVENT_TYPE.AA_EVENT_CRYING_DETECTION)
            {
                return media_aa_record_type_e.AA_RECORD_CRYING_DETECTION;
            }
            if (aaType != XNSE_AUDIO_ANALYTICS_EVENT_TYPE.AA_EVENT_SIREN_DETECTION)
            {
                return 0;
            }
            return media_aa_record_type_e.AA_RECORD_SIREN_DETECTION;
        }

        /// <summary>
        /// Maps an object-detection event to its recording type; an unlisted event returns 0.
        /// </summary>
        public media_object_record_type_e ConvertObjectEventType(XNSE_OBJECT_DETECTION_EVENT_TYPE objectType)
        {
            if (objectType == XNSE_OBJECT_DETECTION_EVENT_TYPE.OBJECT_DETECTION_FACE_DETECTION)
            {
                return media_object_record_type_e.OBJECT_RECORD_FACE_DETECTION;
            }
            if (objectType == XNSE_OBJECT_DETECTION_EVENT_TYPE.OBJECT_DETECTION_PERSON_DETECTION)
            {
                return media_object_record_type_e.OBJECT_RECORD_PERSON_DETECTION;
            }
            if (objectType == XNSE_OBJECT_DETECTION_EVENT_TYPE.OBJECT_DETECTION_VEHICLE_DETECTION)
            {
                return media_object_record_type_e.OBJECT_RECORD_VEHICLE_DETECTION;
            }
            if (objectType != XNSE_OBJECT_DETECTION_EVENT_TYPE.OBJECT_DETECTION_ANIMAL_DETECTION)
            {
                return 0;
            }
            return media_object_record_type_e.OBJECT_RECORD_ANIMAL_DETECTION;
        }

        /// <summary>
        /// Asks every session, the main one included, to fetch its IV rules.
        /// </summary>
        public void RequestGetIVRuleAll()
        {
            List<DeviceSession> allSession = GetAllSession();
            if (allSession != null)
            {
                using List<DeviceSession>.Enumerator enumerator = allSession.GetEnumerator();
                if (enumerator.MoveNext())
                {
                    do
                    {
                        enumerator.Current.RequestGetIVRule();
                    }
                    while (enumerator.MoveNext());
                }
            }
        }

        /// <summary>
        /// On explicit disposal, runs Cleanup and then the base Dispose(true) in a finally block,
        /// so the base is disposed even if Cleanup throws. The finalizer path skips Cleanup and
        /// calls only the base Dispose(false).
        /// </summary>
        [HandleProcessCorruptedStateExceptions]
        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                try
                {
                    Cleanup();
                }
                finally
                {
                    base.Dispose(true);
                }
            }
            else
            {
                base.Dispose(false);
            }
        }
    }
}
