/*
 * Keeps a table of media sessions keyed by agent media ID, with every access locked on the
 * dictionary itself. AddMediaSession builds a session from a MediaReq and, if that ID is already
 * taken, closes the old one first. CloseMediaSession removes a session and then sends a MEDIA_STOP
 * request through the device center. The constructor pins a playback delegate and exposes its
 * function pointer, and Release frees that pin after the sessions are cleared.
 */
using System;
using System.Collections.Generic;
using System.Runtime.InteropServices;

using System.Timers;

using mediaserver.weldelor.objects;
using mediaserver.weldelor.log;
using mediaserver.weldelor.units;

using RENSATO.SSM.Libraries.Data.Dynamic;
using RENSATO.SSM.Libraries.DataStructure.Channels;
using RENSATO.SSM.Libraries.DataStructure.Events;
using RENSATO.SSM.Libraries.DataStructure;

using mediaserver.service.media;

namespace mediaserver.service.device
{
    public partial class MediaCenter : IDisposable
    {
        public IDeviceCenter    m_DevCenter;
        public Dictionary<uint, MediaSession> m_dicMediaSess;

        public bool             m_bInit;

        private Log log;

        public Dele_OnVideo OnVideoSink;
        public Dele_OnAudio OnAudioSink;
        public Dele_OnMetadata OnMetadataSink;
		
		/// <summary>
		/// Function pointer for OnPlaybackMedia, for native code to call; it stays valid only while
		/// gchOnPlaybackMedia is allocated.
		/// </summary>
		public IntPtr  pOnPlaybackMedia;

        /// <summary>
        /// Keeps the playback delegate from being collected while pOnPlaybackMedia is in use;
        /// Release frees it.
        /// </summary>
        private GCHandle gchOnPlaybackMedia;

        private MediaCheckCount _mediaCheckCount;

        public MediaCheckCount GetMediaCheckCount()
        {
            return _mediaCheckCount;
        }

        /// <summary>
        /// Builds the delegate sinks once, so the same instances can be handed out for the whole
        /// lifetime of this object.
        /// </summary>
        public unsafe MediaCenter(IDeviceCenter DevCen, ref MediaCheckCount mediaCheckCount)
        {
            log = Logs.GET(GetType());

            _mediaCheckCount = mediaCheckCount;

            m_DevCenter      = DevCen;

            m_dicMediaSess = new Dictionary<uint, MediaSession>();

            Dele_OnPlaybackMedia OnPlaybackMediaSink = new Dele_OnPlaybackMedia(OnPlaybackMedia);
            // The handle must be allocated before the pointer is taken, or the delegate could be
            // collected and leave the pointer dangling.
            gchOnPlaybackMedia = GCHandle.Alloc(OnPlaybackMediaSink);
            pOnPlaybackMedia = Marshal.GetFunctionPointerForDelegate(OnPlaybackMediaSink);

            OnVideoSink = new Dele_OnVideo(OnVideo);
            OnAudioSink = new Dele_OnAudio(OnAudio);
            OnMetadataSink = new Dele_OnMetadata(OnMetadata);
        }

        private void Destroy()
        {
            Release();
        }

        public void Release()
        {
            DeleteAllMediaSession();

            // The IsAllocated check lets Release run again, for example through both Dispose and
            // Destroy, without freeing the handle twice.
            if (gchOnPlaybackMedia.IsAllocated)
            {
                gchOnPlaybackMedia.Free();
            }
        }

        public MediaSession AddMediaSession(MediaReq MedReq, MediaAgent agent)
        {
            MediaSession        s;

            Unit unit = Units.inst().GetChannel(MedReq.ParentUuid);

            s = new MediaSession();
            s.m_ComponentUuid = MedReq.ParentUuid;
            s.m_Uuid = MedReq.Uuid;
            s.m_nMediaID = MedReq.m_nAgentMID;
            s.m_nVideoProfile = MedReq.m_nProfile;
            s.m_nStreamType = MedReq.m_nStreamType;
            // The time zone is set only when the channel is a BaseComponent with a non-null zone;
            // otherwise it is null.
            s.m_TzInfo = (unit as BaseComponent)?.m_TimeZone?.Copy();
            s.m_MediaAgent = agent;

            lock (m_dicMediaSess)
            {
                try
                {
                    // A duplicate ID closes the old session and sends its stop request while this
                    // lock is held. The lock is re-entered by the same thread inside
                    // CloseMediaSession, which is allowed, and the entry is gone before Add runs.
                    if (m_dicMediaSess.ContainsKey(s.m_nMediaID))
                    {
                        CloseMediaSession(s.m_nMediaID);
                    }

                    // If Add throws, the exception is only logged and the session is still
                    // returned.
                    m_dicMediaSess.Add(s.m_nMediaID, s);
                }
                catch (Exception e)
                {
                    log.exception(string.Format("MediaCenter::AddMediaSession(UInt32 nMediaID) MID({0})", s.m_nMediaID), e);
                }
            }

            return s;
        }

        public MediaSession GetMediaSession(uint nMediaID)
        {
            MediaSession ms = null;
            lock (m_dicMediaSess)
            {
                try
                {
                    m_dicMediaSess.TryGetValue(nMediaID, out ms);
                }
                catch (Exception e)
                {
                    log.exception(string.Format("MediaCenter::GetMediaSession(UInt32 nMediaID) MID({0})", nMediaID), e);
                }
            }

            return ms;
        }

        /// <summary>
        /// Returns -1 when no session has this ID, otherwise 0 once the stop request has been
        /// passed to the device center.
        /// </summary>
        public int CloseMediaSession(uint nMediaID)
        {
            MediaSession MediaSess = GetMediaSession(nMediaID);

            if (MediaSess == null)
            {
                return -1;
            }

            RequestObj req = new RequestObj();

            MediaReq MedReq = new MediaReq();
            MedReq.ParentUuid = MediaSess.m_ComponentUuid;
            MedReq.Uuid = MediaSess.m_Uuid;
            MedReq.m_nProfile = MediaSess.m_nVideoProfile;
            MedReq.m_nAgentMID = MediaSess.m_nMediaID;
            MedReq.m_nStreamType = MediaSess.m_nStreamType;

            req.m_nCommand = REQ_TYPE.MEDIA_STOP;
            req.m_nSeqID = CommUtil.GetNextSeqID();
            req.m_lstData.Add(MedReq);

            MedReq.ParentUuid = MediaSess.m_ComponentUuid;
            MedReq.Uuid = MediaSess.m_Uuid;
            MedReq.m_nProfile = MediaSess.m_nVideoProfile;
            MedReq.m_nStreamType = MediaSess.m_nStreamType;

            // The entry is removed before the close request is sent, so lookups made during or
            // after the request no longer find it.
            DeleteMediaSession(nMediaID);

            m_DevCenter.Req_MediaClose(req);

            return 0;
        }

        /// <summary>
        /// Matches by video UID and stream type through another GetMediaSession overload, then
        /// removes the entry by its media ID. Returns -1 when nothing matches.
        /// </summary>
        public int DeleteMediaSession(uint nVideoUID, STREAM_TYPE nType)
        {
            MediaSession MediaSess;
            int          nRet = 0;

            lock (m_dicMediaSess)
            {
                try
                {
                    MediaSess = GetMediaSession(nVideoUID, nType);

                    if (MediaSess == null)
                        nRet = -1;
                    else
                        m_dicMediaSess.Remove(MediaSess.m_nMediaID);
                }
                catch (Exception e)
                {
                    log.exception(string.Format("MediaCenter::DeleteMediaSession(UInt32 nVideoUID, STREAM_TYPE nType) VideoUID({0}), StreamType({1})", nVideoUID, nType), e);
                }
            }

            return nRet;
        }

        /// <summary>
        /// Returns 0 when the entry existed and was removed, and -1 when the ID was absent.
        /// </summary>
        public int DeleteMediaSession(uint nMediaID)
        {
            int ret = 0;
            MediaSession ms = null;
            lock (m_dicMediaSess)
            {
                try
                {
                    if (m_dicMediaSess.TryGetValue(nMediaID, out ms))
                    {
                        m_dicMediaSess.Remove(nMediaID);
                        ret = 0;
                    }
                    else
                        ret = -1;
                }
                catch (Exception e)
                {
                    log.exception(string.Format("MediaCenter::DeleteMediaSession(UInt32 nMediaID) MID({0})", nMediaID), e);
                }
            }

            return ret;
        }

        #region IDisposable 멤버

        /// <summary>
        /// Release runs only when disposing is true.
        /// </summary>
        protected virtual void Dispose([MarshalAs(UnmanagedType.U1)] bool disposing)
        {
            if (disposing)
            {
                Release();
            }
        }

        public void Dispose()
        {
            Dispose(true);
            // Tells the runtime not to finalize this object once Dispose has run.
            GC.SuppressFinalize(this);
        }

        #endregion
    }
}
