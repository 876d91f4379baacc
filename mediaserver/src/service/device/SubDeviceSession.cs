/*
 * Represents one channel of a device as a session that shares its parent session's connection. It
 * keeps its own channel index, UUID, device center, live flag and event flag, and returns its own
 * inherited recorder pointer. Apart from disposal, every other override hands the call to the
 * parent DeviceSession given to the constructor. So identity, connection state, XNS commands,
 * callback sinks, search tokens and media requests all act on the parent's state, and a setter
 * called here changes what every sibling channel sees. Disposing logs the deletion through the
 * parent's getters before base cleanup, so the parent must still be usable at that point.
 */
using RENSATO.SSM.Libraries.DataStructure;
using RENSATO.SSM.Libraries.DataStructure.MediaInfoCollection;
using RENSATO.SSM.Libraries.DataStructure.IManager;
using System;
using mediaserver.auth;
using mediaserver.weldelor;
using mediaserver.recorder;
using mediaserver.weldelor.objects;
using System.Runtime.InteropServices;
using System.Runtime.ExceptionServices;
using System.Collections.Generic;
using Obnetra.SystemApi.Exception;
using mediaserver.util;


namespace mediaserver.service.device
{
    public class SubDeviceSession : DeviceSession
    {
        /// <summary>
        /// Per-channel event flag, kept here rather than on the parent so each channel can turn
        /// events on or off independently; starts false.
        /// </summary>
        bool _isEventOn = false;
        /// <summary>
        /// Parent session that owns the connection. Almost every override dereferences it, so it
        /// must be non-null for the object to be usable. Only the public constructor sets it, and
        /// nothing in this class clears it.
        /// </summary>
        DeviceSession _parent = null;
        /// <summary>
        /// Private, so code outside the class cannot build a sub-session without a parent.
        /// </summary>
        SubDeviceSession() { }
        /// <summary>
        /// Only stores the channel identity; no device connection or request is made here.
        /// </summary>
        public SubDeviceSession(int channelIndex, Guid uuid, DeviceSession parent, IDeviceCenter dc, bool isLiveChannel)
        {
            // Assigned before the try block, so _parent is already set even if a later assignment
            // throws.
            _parent = parent;
            try
            {
                m_channelIndex = channelIndex;
                m_Uuid = uuid;
                _dc = dc;
                IsLiveChannel = isLiveChannel;
            }
            catch
            {
                // If any assignment throws, base cleanup runs directly rather than through this
                // class's Dispose. No "Deleted" log line is then written for a session that was
                // never fully built, and the bare throw rethrows the original exception unchanged.
                base.Dispose(true);
                throw;
            }
        }

        /// <summary>
        /// Builds the deletion log entry. Apart from the channel index and UUID, every value comes
        /// from the parent through the forwarding getters below.
        /// </summary>
        private void LogDeleted()
        {
            log.info(string.Format("Deleted DeviceSession -> CnxID({0}) Address({1}:{2}) DDNS_ID({3}) DevPtcl({4}) Mac({5}) DeviceID({6}) ChannelIndex({7}) Uuid({8})",
                this.GetCnxID(), this.GetAddress(), this.GetPort(), this.GetDdnsId(), this.GetDevProtocolType(), this.GetMacAddress(), this.GetDeviceID(), this.m_channelIndex, this.m_Uuid));
        }

        [HandleProcessCorruptedStateExceptions]
        protected override void Dispose(bool disposing)
        {
            // On the managed path the log is written first and base disposal runs in a finally
            // block. If LogDeleted throws, for example from a parent getter, base resources are
            // still released before the exception propagates.
            if (disposing)
            {
                try
                {
                    LogDeleted();
                }
                finally
                {
                    base.Dispose(true);
                }
                // Returns here so base.Dispose is not also called with false after the managed
                // path has already run.
                return;
            }

            // Finalizer path: logging is skipped, so this path does not touch _parent, and only
            // base state is released.
            base.Dispose(false);
        }

        /// <summary>
        /// Adding through a sub-session registers the new channel with the parent, so the result is
        /// a sibling of this session, not a child of it.
        /// </summary>
        public override DeviceSession AddSubDeviceSession(CHANNEL_TYPE channelType, string oid, Guid uuid, bool isLiveChannel)
        {
            return _parent.AddSubDeviceSession(channelType, oid, uuid, isLiveChannel);
        }
        public override DeviceSession AddSubDeviceSession(int channelIndex, Guid uuid, bool isLiveChannel)
        {
            return _parent.AddSubDeviceSession(channelIndex, uuid, isLiveChannel);
        }

        /// <summary>
        /// Sub-session lookups, containment checks and deletions search the parent's collection, so
        /// any channel can reach its siblings.
        /// </summary>
        public override bool GetSubDeviceSession(int channelIndex, ref DeviceSession subSession)
        {
            return _parent.GetSubDeviceSession(channelIndex, ref subSession);
        }
        public override bool ContainSubDeviceSession(string oid)
        {
            return _parent.ContainSubDeviceSession(oid);
        }
        public override bool DeleteSubDeviceSession(CHANNEL_TYPE channelType, string oid)
        {
            return _parent.DeleteSubDeviceSession(channelType, oid);
        }
        /// <summary>
        /// These identity getters and setters all read or write the parent's values. For example,
        /// SetCnxID on one channel changes what GetCnxID returns on every sub-session sharing that
        /// parent.
        /// </summary>
        public override uint GetCnxID()
        {
            return _parent.GetCnxID();
        }
        public override string GetAddress()
        {
            return _parent.GetAddress();
        }
        public override string GetDeviceID()
        {
            return _parent.GetDeviceID();
        }
        public override string GetMacAddress()
        {
            return _parent.GetMacAddress();
        }
        public override string GetModelName()
        {
            return _parent.GetModelName();
        }
        public override string GetDdnsId()
        {
            return _parent.GetDdnsId();
        }
        public override int GetPort()
        {
            return _parent.GetPort();
        }
        /// <summary>
        /// Unlike the connection flags, event state is per channel and does not consult the parent.
        /// </summary>
        public override bool IsEventOn()
        {
            return _isEventOn;
        }
        public override void SetEventOn(bool value)
        {
            _isEventOn = value;
        }
        public override DEVICE_PROTOCOL_TYPE GetDevProtocolType()
        {
            return _parent.GetDevProtocolType();
        }
        public override TimeZoneInfo2 GetTimeZoneInfo(bool getDeviceTimeZone)
        {
            return _parent.GetTimeZoneInfo(getDeviceTimeZone);
        }
        public override void SetCnxID(uint value)
        {
            _parent.SetCnxID(value);
        }
        public override void SetAddress(string value)
        {
            _parent.SetAddress(value);
        }
        public override void SetDeviceID(string value)
        {
            _parent.SetDeviceID(value);
        }
        public override void SetMacAddress(string value)
        {
            _parent.SetMacAddress(value);
        }
        public override void SetModelName(string value)
        {
            _parent.SetModelName(value);
        }
        public override void SetDdnsId(string value)
        {
            _parent.SetDdnsId(value);
        }
        public override void SetPortW(int value)
        {
            _parent.SetPortW(value);
        }
        public override void SetDevProtocolType(DEVICE_PROTOCOL_TYPE value)
        {
            _parent.SetDevProtocolType(value);
        }
        public override void SetTimeZoneInfo(TimeZoneInfo2 value)
        {
            _parent.SetTimeZoneInfo(value);
        }
        /// <summary>
        /// Connection, failover, alarm-in support and server-type flags are the parent's, so all
        /// channels report and change the same values.
        /// </summary>
        public override bool IsConnected()
        {
            return _parent.IsConnected();
        }
        public override void SetConnected(bool isConnected)
        {
            _parent.SetConnected(isConnected);
        }
        public override bool IsFailover()
        {
            return _parent.IsFailover();
        }
        public override void SetFailover(bool value)
        {
            _parent.SetFailover(value);
        }
        public override bool IsSupportChannelAlarmInEvent()
        {
            return _parent.IsSupportChannelAlarmInEvent();
        }
        public override void SetSupportChannelAlarmInEvent(bool value)
        {
            _parent.SetSupportChannelAlarmInEvent(value);
        }
        public override bool IsSunapiServer() {
            return _parent.IsSunapiServer();
        }
	    public override void SetSunapiServer(bool value) {
            _parent.SetSunapiServer( value );
        }
        /// <summary>
        /// Session queries answer for the parent's whole set. Count and GetAllSession therefore do
        /// not describe this sub-session alone.
        /// </summary>
        public override DeviceSession GetSession(Guid uuid)
        {
            return _parent.GetSession(uuid);
        }
        public override DeviceSession GetSession(int channelIndex)
        {
            return _parent.GetSession(channelIndex);
        }
        public override int Count()
        {
            return _parent.Count();
        }
        public override List<DeviceSession> GetAllSession()
        {
            return _parent.GetAllSession();
        }
        public override IBaseMan GetBaseMan()
        {
            return _parent.GetBaseMan();
        }
        /// <summary>
        /// Native XNS commands are sent through the parent. The CnxID argument is passed on as
        /// given and is not replaced by this session's value.
        /// </summary>
        public override unsafe int XnsExecute(object obj, uint CnxID, uint nCommand, void* pData, uint* pnSeq, RequestObj ssmReqObj)
        {
            return _parent.XnsExecute(obj, CnxID, nCommand, pData, pnSeq, ssmReqObj);
        }
        /// <summary>
        /// Returns this instance's inherited _recorder field, not the parent's, so each channel can
        /// hold its own recorder pointer.
        /// </summary>
        public override unsafe IRecorder* GetRecorder()
        {
            return _recorder;
        }
        /// <summary>
        /// The uuid argument tells the parent which channel the setting applies to, because the
        /// call itself carries no channel of this session.
        /// </summary>
        public override void SetUseDeviceTime(Guid uuid, bool value)
        {
            _parent.SetUseDeviceTime(uuid, value);
        }
        
        /// <summary>
        /// Timed-out command lists, reopen tracking and search tokens live in the parent's tables,
        /// keyed by the sequence, connection or session IDs the caller passes.
        /// </summary>
        public override List<WaitXnsCommand> GetTimeOutXnsCommand(uint timeoutMillisec)
        {
            return _parent.GetTimeOutXnsCommand(timeoutMillisec);
        }
        public override void RemoveTimeoutWaitXnsCommand(uint seqID)
        {
            _parent.RemoveTimeoutWaitXnsCommand(seqID);
        }
        public override void RemoveTimeoutReopenCommand(uint seqID)
        {
            _parent.RemoveTimeoutReopenCommand(seqID);
        }
        public override void AddSearchToken(SearchToken token)
        {
            _parent.AddSearchToken(token);
        }
        public override SearchToken GetSearchToken(uint nCnxID)
        {
            return _parent.GetSearchToken(nCnxID);
        }
        public override SearchToken GetSearchTokenBySessID(uint nSessID)
        {
            return _parent.GetSearchTokenBySessID(nSessID);
        }
        public override void DeleteSearchToken(uint nCnxID)
        {
            _parent.DeleteSearchToken(nCnxID);
        }
        public override bool IsEmptyBaseSearchToken()
        {
            return _parent.IsEmptyBaseSearchToken();
        }
        /// <summary>
        /// Managed callback delegates come from the parent, so responses, events and media for this
        /// channel reach the parent's handlers.
        /// </summary>
        public override Dele_OnResponse GetResponseSink()
        {
            return _parent.GetResponseSink();
        }
        public override Dele_OnEvent GetEventSink()
        {
            return _parent.GetEventSink();
        }
        public override Dele_OnVideo GetVideoSink()
        {
            return _parent.GetVideoSink();
        }
        public override Dele_OnAudio GetAudioSink()
        {
            return _parent.GetAudioSink();
        }
        public override Dele_OnMetadata GetMetadataSink()
        {
            return _parent.GetMetadataSink();
        }
        public override Dele_OnMetaImage GetMetaImageSink()
        {
            return _parent.GetMetaImageSink();
        }
        public override Dele_OnPlaybackMedia GetPlaybackMediaSink()
        {
            return _parent.GetPlaybackMediaSink();
        }
        /// <summary>
        /// Native function pointers for the callbacks are the parent's too, so native code sees one
        /// set of entry points per device whichever channel asks.
        /// </summary>
        public override IntPtr GetResponseSinkPtr()
        {
            return _parent.GetResponseSinkPtr();
        }
        public override IntPtr GetEventSinkPtr()
        {
            return _parent.GetEventSinkPtr();
        }
        public override IntPtr GetVideoSinkPtr()
        {
            return _parent.GetVideoSinkPtr();
        }
        public override IntPtr GetAudioSinkPtr()
        {
            return _parent.GetAudioSinkPtr();
        }
        public override IntPtr GetMetadataSinkPtr()
        {
            return _parent.GetMetadataSinkPtr();
        }
        public override IntPtr GetMetaImageSinkPtr()
        {
            return _parent.GetMetaImageSinkPtr();
        }
        public override IntPtr GetAIMetaDataSinkPtr()
        {
            return _parent.GetAIMetaDataSinkPtr();
        }
        public override IntPtr GetAIMetaImageSinkPtr()
        {
            return _parent.GetAIMetaImageSinkPtr();
        }
        public override IntPtr GetAIOCRDataSinkPtr()
        {
            return _parent.GetAIOCRDataSinkPtr();
        }
        public override IntPtr GetAIIVAEventSinkPtr()
        {
            return _parent.GetAIIVAEventSinkPtr();
        }
        /// <summary>
        /// These overloads forward the raw XNS request pointer, RequestObj and callbacks untouched.
        /// Nothing from this session, such as m_channelIndex or m_Uuid, is added.
        /// </summary>
        public override unsafe void OpenMediaAsync(XNS.xns_request_tag* tempXnsRequest, RequestObj reqObj, 
            bool isRequestOnXNS, bool useDeviceTime, DeleOnResponse onClientResponse)
        {
            _parent.OpenMediaAsync(tempXnsRequest, reqObj, isRequestOnXNS, useDeviceTime, onClientResponse);
        }
        public override unsafe void OpenMediaAsync(XNS.xns_request_tag* xnsRequest, 
            RequestObj reqObj, bool isRequestOnXNS, bool useDeviceTime)
        {
            _parent.OpenMediaAsync(xnsRequest, reqObj, isRequestOnXNS, useDeviceTime);
        }
        public override unsafe void CloseMediaAsync(XNS.xns_request_tag* tempXnsRequest, RequestObj reqObj, 
            bool isRequestOnXNS, DeleOnEvent onClientEvent)
        {   
            // with eventhandler func
            _parent.CloseMediaAsync(tempXnsRequest, reqObj, isRequestOnXNS, onClientEvent);
        }
        /// <summary>
        /// Record media calls take the channel index explicitly as a ushort; callers must pass the
        /// channel, because this session does not supply its own.
        /// </summary>
        public override void CloseMediaForRecordAsync(RecordProfileInfo recordProfileInfo, ushort channelIndex)
        {
            _parent.CloseMediaForRecordAsync(recordProfileInfo, channelIndex);
        }
        public override void OpenMediaForRecordAsync(RecordProfileInfo recordProfileInfo, MediaReceiver mediaReceiver,
                                                     ushort channelIndex, int fps, bool isRequestBestshot)
        {
            _parent.OpenMediaForRecordAsync(recordProfileInfo, mediaReceiver, channelIndex, fps, isRequestBestshot);
        }
        public override void ReopenMediaAsync(MediaInfo mediaInfo)
        {
            _parent.ReopenMediaAsync(mediaInfo);
        }
        public override void CloseMediaByClientSessionIDAsync(uint clientSessionID, bool closeLive, bool closeRecord)
        {
            _parent.CloseMediaByClientSessionIDAsync(clientSessionID, closeLive, closeRecord);
        }
        public override void CloseAllRecordMediaAsync(ushort channelIndex, bool closeDevice, bool closeLocal)
        {
            _parent.CloseAllRecordMediaAsync(channelIndex, closeDevice, closeLocal);
        }
        public override void OpenMetadataAsync(RequestObj reqObj)
        {
            _parent.OpenMetadataAsync(reqObj);
        }
        public override void CloseMetadataAsync(RequestObj reqObj)
        {
            _parent.CloseMetadataAsync(reqObj);
        }
        public override unsafe void ControlMediaAsync(XNS.xns_request_tag* tempXnsRequest, RequestObj reqObj, bool isRequestOnXNS)
        {
            _parent.ControlMediaAsync(tempXnsRequest, reqObj, isRequestOnXNS);
        }
        /// <summary>
        /// Runs the parent's DoMediaRequestList, so the work done and the int result are the
        /// parent's, not limited to this channel.
        /// </summary>
        public override int DoMediaRequestList()
        {
            return _parent.DoMediaRequestList();
        }
        /// <summary>
        /// Disconnected-media bookkeeping and media-info lookups by device MID or client MID use
        /// the parent's tables.
        /// </summary>
        public override void AddDisconnectedMediaInfo(MediaInfo mediaInfo)
        {
            _parent.AddDisconnectedMediaInfo(mediaInfo);
        }
        public override bool DeleteDisconnectedMediaInfo(uint deviceMID)
        {
            return _parent.DeleteDisconnectedMediaInfo(deviceMID);
        }
        public override MediaInfo GetMediaInfoByDMID(uint deviceMID)
        {
            return _parent.GetMediaInfoByDMID(deviceMID);
        }
        public override MediaInfo GetMediaInfoByCMID(uint clientMID)
        {
            return _parent.GetMediaInfoByCMID(clientMID);
        }
        public override bool GetMediaReceiverByClientSessionID(uint clientSessionID, ref List<MediaDataReceiver> receiverList)
        {
            return _parent.GetMediaReceiverByClientSessionID(clientSessionID, ref receiverList);
        }
        public override List<MediaInfo> GetAllLiveMediaInfo()
        {
            return _parent.GetAllLiveMediaInfo();
        }
       
        /// <summary>
        /// Looks up live media by camera UUID and profile in the parent, so any channel's live
        /// media can be found through any sibling.
        /// </summary>
        public override MediaInfo GetLiveMediaInfo(Guid cameraUuid, ushort profile)
        {
            return _parent.GetLiveMediaInfo(cameraUuid, profile);
        }
       
        public override void DeleteMediaSessionByCMID(uint clientMID)
        {
            _parent.DeleteMediaSessionByCMID(clientMID);
        }
        public override void DeleteAllMediaSession()
        {
            _parent.DeleteAllMediaSession();
        }
        /// <summary>
        /// Forwarded to the parent, so what gets removed is decided by the parent's state, not by
        /// the _recorder field this session returns from GetRecorder. Both flags pass through
        /// unchanged.
        /// </summary>
        public override void DeleteAllRecorder(bool isSkipDeleteDB, bool isDeleteRecFile)
        {
            _parent.DeleteAllRecorder(isSkipDeleteDB, isDeleteRecFile);
        }

    }
}
