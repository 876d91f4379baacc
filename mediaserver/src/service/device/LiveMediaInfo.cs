/*
 * Describes one media channel and the helpers a device service uses around it. MediaInfo takes a
 * media ID when it is built, fans each incoming MEDIA packet out to its registered receivers, and
 * checks XNS video sequence continuity. LiveMediaInfo and RecordMediaInfo add live-profile or
 * playback details and log before the shared release runs. RecordProfileInfo stores the client and
 * device media IDs from a request and passes them to a recorder callback. DeviceCommand holds one
 * queued command plus an optional unmanaged XNS request block, and WaitXnsCommand stamps when an
 * XNS command was sent.
 */
using RENSATO.SSM.Libraries.DataStructure;
using mediaserver.weldelor.log;
using mediaserver.weldelor.objects;
using mediaserver.recorder;
using mediaserver.service.media;
using mediaserver.service.network.xns;
using System;
using System.Collections.Generic;
using System.Runtime.ExceptionServices;
using System.Runtime.InteropServices;
using IManager = RENSATO.SSM.Libraries.DataStructure.IManager;

namespace mediaserver.service.device
{
    /// <summary>
    /// Release goes through Dispose(true), which returns the media ID and disposes every receiver;
    /// Dispose(false) releases nothing.
    /// </summary>
    public class MediaInfo : IDisposable
    {
        /// <summary>
        /// Taken from MediaUtil.getNextMediaID in the constructor and returned in ReleaseMediaInfo.
        /// </summary>
        public uint DeviceMID;
        /// <summary>
        /// Keyed by client media ID, as GetMediaReceiver looks receivers up by clientMID.
        /// </summary>
        public Dictionary<uint, MediaDataReceiver> MediaReceivers;
        public bool IsLiveMedia;
        public bool IsMediaFromXNS;
        public bool IsMetadata;
        public MediaCheckCount MediaCheck;
        public ushort VideoSequence;
        public ushort AudioSequence;
        public uint VideoFrameWidth;
        public uint VideoFrameHeight;

        public Guid ChannelUuid;

        protected Log _log;

        /// <summary>
        /// Starts as XNSE_NONE.
        /// </summary>
        public XNSE_ERROR LastOpenXnsResCode;

        public uint ChNum;

        /// <summary>
        /// Starts at 0, so the first non-key frame is accepted only if its sequence is 1.
        /// </summary>
        private uint _lastXnsVideoSequence;

        /// <summary>
        /// Reset to 1 by each key frame in isValidFrameSequence.
        /// </summary>
        private ushort _videoFrameCount;

        public MediaInfo(Guid channelUuid, uint chNum, [MarshalAs(UnmanagedType.U1)] bool isLiveMedia, [MarshalAs(UnmanagedType.U1)] bool isMediaFromXNS, [MarshalAs(UnmanagedType.U1)] bool isMetadata, ref MediaCheckCount mediaCheckCount)
        {
            MediaReceivers = new Dictionary<uint, MediaDataReceiver>();
            LastOpenXnsResCode = XNSE_ERROR.XNSE_NONE;
            _log = Logs.GET(base.GetType());

            // The ID is taken here and handed back in ReleaseMediaInfo, so every instance must be
            // disposed to return it.
            DeviceMID = MediaUtil.getNextMediaID();

            ChannelUuid = channelUuid;
            IsLiveMedia = isLiveMedia;
            IsMetadata = isMetadata;
            IsMediaFromXNS = isMediaFromXNS;
            VideoSequence = 0;
            AudioSequence = 0;
            VideoFrameWidth = 0;
            VideoFrameHeight = 0;
            MediaCheck = mediaCheckCount;
            ChNum = chNum;
        }

        private void ReleaseMediaInfo()
        {
            MediaUtil.deleteMediaID((ushort)DeviceMID);
            // Receivers are disposed silently here, because no event callback is passed.
            DeleteAllMediaReceiver(sendCloseEvent: false, null);
        }

        /// <summary>
        /// Disposes each receiver, first raising a DEVICE_CLOSED event per receiver when
        /// sendCloseEvent is set and a callback is given. The entries stay in MediaReceivers
        /// afterwards.
        /// </summary>
        public void DeleteAllMediaReceiver([MarshalAs(UnmanagedType.U1)] bool sendCloseEvent, IManager.DeleOnEvent onClientEvent)
        {
            if (MediaReceivers.Count <= 0)
            {
                return;
            }
            // Works on a copied array, so a receiver that changes the dictionary while disposing
            // does not break the loop.
            MediaDataReceiver[] array = new MediaDataReceiver[MediaReceivers.Count];
            new List<MediaDataReceiver>(MediaReceivers.Values).CopyTo(array);
            uint num = 0;
            if (0 < array.Length)
            {
                do
                {
                    if (sendCloseEvent && onClientEvent != null)
                    {
                        EventObj eventObj = new EventObj(EVENT_TYPE.DEVICE_CLOSED);
                        MediaReq mediaReq = new MediaReq();
                        mediaReq.Uuid = ChannelUuid;
                        mediaReq.m_nAgentMID = DeviceMID;
                        // Each event carries the agent's DeviceMID and the receiver's own
                        // ClientMID, so the client can tell which stream closed.
                        mediaReq.m_nMediaID = array[num].ClientMID;
                        eventObj.m_lstData.Add(mediaReq);
                        onClientEvent(eventObj);
                    }
                    // A null slot is skipped for disposal, but when events are sent its ClientMID
                    // is read first.
                    array[num]?.Dispose();
                    num++;
                }
                while (num < array.Length);
            }
        }

        /// <summary>
        /// 수신한 MEDIA 시퀀스가 정상적인지 체크합니다
        /// 다음 2가지 경우가 정상적인 시퀀스로 판단하여 true를 반환합니다.
        /// 1. I frame
        /// 2. 현재 xns 시퀀스 - 마지막 xns 비디오 시퀀스 == 1
        /// </summary>
        [return: MarshalAs(UnmanagedType.U1)]
        public bool isValidFrameSequence([MarshalAs(UnmanagedType.U1)] bool is_key_frame, uint reply_sequence)
        {
            if (!is_key_frame)
            {
                // Unsigned subtraction wraps, so a sequence rolling from 4294967295 to 0 still
                // gives 1 and counts as in order.
                uint num = reply_sequence - _lastXnsVideoSequence;
                if (num != 1)
                {
                    // A rejected frame leaves the stored sequence as it was. With last=10, frame
                    // 11 passes, but after frame 13 is rejected frame 14 fails too, since 14-10=4.
                    // Only the next key frame resynchronises.
                    return false;
                }
            }
            else
            {
                _videoFrameCount = 1;
            }
            // Key frames are accepted at any sequence and set the baseline for the frames that
            // follow.
            _lastXnsVideoSequence = reply_sequence;
            return true;
        }

        /// <summary>
        /// Sums the raw length of all frames, adds that total to the receive counter when
        /// fromRemote is set, then for each receiver stamps the frame times and sends.
        /// </summary>
        public void SendMedia(MEDIA media, MediaCheckCount mediaCheckCount, SYSTEM_TIME localRecTime, SYSTEM_TIME deviceRecTime, [MarshalAs(UnmanagedType.U1)] bool fromRemote)
        {
            uint count = (uint)MediaReceivers.Values.Count;
            MediaDataReceiver[] array = new MediaDataReceiver[(int)count];
            // Sends to a snapshot, so receivers added or removed during the loop do not affect
            // this packet.
            MediaReceivers.Values.CopyTo(array, 0);
            ulong num = 0uL;
            uint num2 = 0;
            if (0 < media.frames.Count)
            {
                do
                {
                    // Uses a 64-bit total. Frames of 1000 and 500 bytes give 1500.
                    num = (ulong)media.frames[(int)num2].rawLength + num;
                    num2++;
                }
                while ((uint)num2 < (uint)media.frames.Count);
            }
            if (fromRemote)
            {
                mediaCheckCount.mediaRecvBytes += num;
            }
            uint num3 = 0;
            if (0 < count)
            {
                do
                {
                    MediaDataReceiver mediaDataReceiver = array[(int)num3];
                    if (mediaDataReceiver != null)
                    {
                        if (mediaDataReceiver.ClientSessionID != 0)
                        {
                            // Each receiver with a nonzero session ID adds the whole packet size,
                            // so two such receivers add 3000 bytes for the 1500-byte packet above.
                            mediaCheckCount.mediaSendBytes += num;
                        }
                        // The same MEDIA object goes to every receiver, so its frame times are
                        // rewritten just before each send to that receiver's chosen clock.
                        if (array[(int)num3].UseDeviceTime)
                        {
                            uint num4 = 0u;
                            if (0 < media.frames.Count)
                            {
                                do
                                {
                                    media.frames[(int)num4].m_tRecTime = deviceRecTime;
                                    num4++;
                                }
                                while (num4 < media.frames.Count);
                            }
                        }
                        else
                        {
                            uint num5 = 0u;
                            if (0 < media.frames.Count)
                            {
                                do
                                {
                                    media.frames[(int)num5].m_tRecTime = localRecTime;
                                    num5++;
                                }
                                while (num5 < media.frames.Count);
                            }
                        }
                        array[(int)num3].SendMedia(media);
                    }
                    num3++;
                }
                while (num3 < count);
            }
        }

        [return: MarshalAs(UnmanagedType.U1)]
        public bool GetMediaReceiver(uint clientMID, ref MediaDataReceiver receiver)
        {
            // On a miss this returns false and sets receiver to null.
            return MediaReceivers.TryGetValue(clientMID, out receiver);
        }

        protected virtual void Dispose([MarshalAs(UnmanagedType.U1)] bool A_0)
        {
            if (A_0)
            {
                ReleaseMediaInfo();
            }
        }

        public void Dispose()
        {
            Dispose(A_0: true);
            GC.SuppressFinalize(this);
        }
    }
    public class LiveMediaInfo : MediaInfo
    {
        public uint Profile;

        public uint LastMediaReceivedTickCount;

        /// <summary>
        /// Stored from the constructor argument and not dereferenced in the code here.
        /// </summary>
        private unsafe IRecorder* _recorder;

        public unsafe LiveMediaInfo(Guid channelUuid, uint chNum, [MarshalAs(UnmanagedType.U1)] bool isMediaFromXNS, [MarshalAs(UnmanagedType.U1)] bool isMetadata, uint profile, IRecorder* recorder, ref MediaCheckCount mediaCheckCount)
            : base(channelUuid, chNum, isLiveMedia: true, isMediaFromXNS, isMetadata, ref mediaCheckCount)
        {
            // The flag is set only after every assignment succeeds. If one throws, the finally
            // block disposes the base, which returns the media ID taken in the base constructor.
            bool flag = false;
            try
            {
                Profile = profile;
                _recorder = recorder;
                LastMediaReceivedTickCount = 0;
                flag = true;
            }
            finally
            {
                if (!flag)
                {
                    base.Dispose(A_0: true);
                }
            }
        }

        private void LogDeleted()
        {
            _log.debugf("[LiveMediaInfo] Deleted - Uuid({0}) Profile({1}) DeviceMID({2}) IsMediaFromXNS({3}) IsMetadata({4}) RemainReceiverCount({5})", ChannelUuid, Profile, DeviceMID, IsMediaFromXNS, IsMetadata, MediaReceivers.Count);
        }

        /// <summary>
        /// Logs before releasing, so the logged receiver count is the count before the receivers
        /// are disposed.
        /// </summary>
        [HandleProcessCorruptedStateExceptions]
        protected override void Dispose([MarshalAs(UnmanagedType.U1)] bool A_0)
        {
            if (A_0)
            {
                try
                {
                    LogDeleted();
                    // The finally block still runs after this return, so the base release happens
                    // even if logging throws. The base.Dispose(false) line below is reached only
                    // when not disposing.
                    return;
                }
                finally
                {
                    base.Dispose(A_0: true);
                }
            }
            base.Dispose(false);
        }
    }
    public class RecordMediaInfo : MediaInfo
    {
        public bool IsPlayback;

        public RecordMediaInfo(Guid channelUuid, uint chNum, [MarshalAs(UnmanagedType.U1)] bool isMediaFromXNS, [MarshalAs(UnmanagedType.U1)] bool isMetadata, [MarshalAs(UnmanagedType.U1)] bool isPlayback, ref MediaCheckCount mediaCheckCount)
            : base(channelUuid, chNum, isLiveMedia: false, isMediaFromXNS, isMetadata, ref mediaCheckCount)
        {
            // Follows the same guard as LiveMediaInfo: if construction fails after the base
            // constructor, the media ID is released.
            bool flag = false;
            try
            {
                IsPlayback = isPlayback;
                flag = true;
            }
            finally
            {
                if (!flag)
                {
                    base.Dispose(A_0: true);
                }
            }
        }

        private void LogDeleted()
        {
            _log.debugf("[RecordMediaInfo] Deleted - Uuid({0}) DeviceMID({1}) IsMediaFromXNS({2}) IsMetadata({3}) IsPlayback({4}) RemainReceiverCount({5})", ChannelUuid, DeviceMID, IsMediaFromXNS, IsMetadata, IsPlayback, MediaReceivers.Count);
        }

        /// <summary>
        /// Logs first, then base.Dispose(true) in the finally block releases the ID and receivers
        /// even if logging fails.
        /// </summary>
        [HandleProcessCorruptedStateExceptions]
        protected override void Dispose([MarshalAs(UnmanagedType.U1)] bool A_0)
        {
            if (A_0)
            {
                try
                {
                    LogDeleted();
                    return;
                }
                finally
                {
                    base.Dispose(A_0: true);
                }
            }
            base.Dispose(false);
        }
    }
    /// <summary>
    /// CMID and DMID are 0 until SetMediaID runs. ClearMediaID sets them back to 0.
    /// </summary>
    public class RecordProfileInfo
    {
        public ushort Profile;

        public uint CMID;

        public uint DMID;

        /// <summary>
        /// Only initialised to false here; nothing shown sets it.
        /// </summary>
        public bool WasOpenRequested;

        public bool IsHighRecordProfile;

        private SetMediaIDHandler _recorderSetMediaIDHandler;

        public RecordProfileInfo(SetMediaIDHandler setMediaIDHandler, [MarshalAs(UnmanagedType.U1)] bool isHighRecordProfile)
        {
            Profile = 0;
            CMID = 0u;
            DMID = 0u;
            _recorderSetMediaIDHandler = setMediaIDHandler;
            WasOpenRequested = false;
            IsHighRecordProfile = isHighRecordProfile;
        }

        public int SetMediaID(RequestObj resObj)
        {
            // The first entry of m_lstData must be a MediaReq; otherwise the cast or index throws
            // before any field changes.
            MediaReq mediaReq = (MediaReq)resObj.m_lstData[0];
            DMID = mediaReq.m_nAgentMID;
            uint mediaIDFromMspMsg = (CMID = mediaReq.m_nMediaID);
            // The recorder callback gets the client media ID, the device (agent) media ID and the
            // profile, in that order. The method always returns 0.
            _recorderSetMediaIDHandler(mediaIDFromMspMsg, DMID, Profile);
            return 0;
        }

        public int ClearMediaID(RequestObj resObj)
        {
            // The cast is kept, so the same MediaReq precondition applies before the IDs are
            // cleared.
            _ = (MediaReq)resObj.m_lstData[0];
            DMID = 0u;
            CMID = 0u;
            // All-zero arguments tell the recorder that the IDs are cleared.
            _recorderSetMediaIDHandler(0u, 0u, 0u);
            return 0;
        }
    }
    public partial class DeviceCommand : IDisposable
    {
        public unsafe xns_request_tag* pXnsRequest;

        public RequestObj ReqObj;

        public bool IsRequestOnXNS;

        public bool UseDeviceTime;

        public IManager.DeleOnResponse OnClientResponse;

        public IManager.DeleOnEvent OnClientEvent;

        public uint ClientSessionID;

        public ushort ChannelIndex;

        public CMD_TYPE CmdType;

        public bool CloseLive;

        public bool CloseRecord;

        public bool CloseDevice;

        public bool CloseLocal;

        public MediaInfo ReopenMediaInfo;

        /// <summary>
        /// Each Set…Cmd method sets CmdType and only the fields that command uses. Fields from an
        /// earlier use of the same object keep their values.
        /// </summary>
        public void SetReopenMediaCmd(MediaInfo mediaInfo)
        {
            CmdType = CMD_TYPE.REOPEN;
            ReopenMediaInfo = mediaInfo;
        }

        public void SetCloseMediaByClientSessionIDCmd(uint clientSessionID, [MarshalAs(UnmanagedType.U1)] bool closeLive, [MarshalAs(UnmanagedType.U1)] bool closeRecord)
        {
            CmdType = CMD_TYPE.CLOSE;
            ClientSessionID = clientSessionID;
            CloseLive = closeLive;
            CloseRecord = closeRecord;
        }

        public void SetCloseAllRecordMediaCmd(ushort channelIndex, [MarshalAs(UnmanagedType.U1)] bool closeDevice, [MarshalAs(UnmanagedType.U1)] bool closeLocal)
        {
            CmdType = CMD_TYPE.CMD_CLOSE_MEDIA_RECORD;
            ChannelIndex = channelIndex;
            CloseDevice = closeDevice;
            CloseLocal = closeLocal;
        }

        public void SetOpenMetadataCmd(RequestObj reqObj)
        {
            CmdType = CMD_TYPE.OPEN_METADATA;
            // The request is copied, so the caller may reuse or change its RequestObj after
            // queuing.
            ReqObj = reqObj.Copy();
        }

        public void SetCloseMetadataCmd(RequestObj reqObj)
        {
            CmdType = CMD_TYPE.CLOSE_MATADATA;
            ReqObj = reqObj.Copy();
        }

        public DeviceCommand()
        {
            CmdType = CMD_TYPE.NONE;
        }

        protected unsafe virtual void Dispose([MarshalAs(UnmanagedType.U1)] bool A_0)
        {
            if (A_0)
            {
                // Disposing frees the native request block (a 32-byte xns_request_tag from
                // unmanaged memory), when the command carries one.
                if (pXnsRequest != null)
                {
                    Marshal.FreeHGlobal((IntPtr)pXnsRequest);
                    // Setting the pointer to null means a second Dispose frees nothing.
                    pXnsRequest = null;
                }
            }
        }

        public void Dispose()
        {
            Dispose(A_0: true);
            GC.SuppressFinalize(this);
        }
    }
    public class WaitXnsCommand
    {
        public uint CnxID;

        public uint Command;

        public uint SeqID;

        /// <summary>
        /// Stamped once in the constructor, so a wait time is measured from creation, not from the
        /// actual send.
        /// </summary>
        public uint SendTickCount;

        public WaitXnsCommand(uint cnxID, uint command, uint seqID)
        {
            SendTickCount = Win32API.GetTickCount();
            CnxID = cnxID;
            Command = command;
            SeqID = seqID;
        }
    }
}
