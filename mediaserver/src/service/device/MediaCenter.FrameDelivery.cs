/*
 * Turns frames from the native connection into MEDIA objects for media sessions. Each header's
 * media ID selects a session, the payload is copied into a managed frame, and Deliver hands the
 * frame to the session's agent. Frames without a session or an agent give -1, and each kind of
 * frame is counted in _mediaCheckCount. Sessions can also be looked up by profile and stream type,
 * or all closed at once.
 */
using System;
using System.Collections.Generic;
using System.Runtime.InteropServices;
using RENSATO.SSM.Libraries.DataStructure;
using mediaserver.recorder;
using mediaserver.weldelor.objects;

namespace mediaserver.service.device
{
    public partial class MediaCenter
    {
        /// <summary>
        /// Video of a media session (by its media ID): checked for sequence gaps, made into a MEDIA
        /// and handed to the session's agent.
        /// </summary>
        public unsafe int OnVideo(uint cnxID, xns_video_header2_tag* header)
        {
            MediaSession session = GetMediaSession(header->media_id);
            if (session == null || session.m_MediaAgent == null)
            {
                return -1;
            }
            bool isKey = header->key_frame != 0;
            // A frame refused by the session's sequence check is counted and dropped with 0 rather
            // than -1, so the caller sees it as handled. It also leaves the session's video
            // counter where it was.
            if (!session.isValidFrameSequence(isKey, header->sequence))
            {
                _mediaCheckCount.videoSkipCount++;
                return 0;
            }
            _mediaCheckCount.videoCount++;
            VideoFrame frame = new VideoFrame();
            frame.raw = new byte[header->data_size];
            // The payload is copied into a managed array of data_size bytes, so the frame keeps no
            // pointer into the header's buffer.
            Marshal.Copy((IntPtr)header->data, frame.raw, 0, (int)header->data_size);
            frame.m_nFrameType = isKey ? FRAME_TYPE.I_FRAME : FRAME_TYPE.P_FRAME;
            frame.m_nWidth = (ushort)header->width;
            frame.m_nHeight = (ushort)header->height;
            frame.m_nFrameRate = (ushort)header->frame_rate;
            // The delivered sequence comes from the session's own counter, not from
            // header->sequence: with m_nVideoSequence at 5, this frame gets 5 and the next
            // accepted one gets 6.
            frame.m_nSequence = session.m_nVideoSequence++;
            frame.m_nDeviceUtcTimeSec = header->utc_sec;
            frame.m_nDeviceUtcTimeMSec = header->utc_msec;
            // Recording time is utc_sec seconds after the Unix epoch, without the milliseconds:
            // utc_sec 86400 gives 1970-01-02 00:00:00 UTC.
            frame.m_tRecTime = new SYSTEM_TIME(new DateTime(1970, 1, 1, 0, 0, 0, DateTimeKind.Utc).AddSeconds(header->utc_sec));
            session.m_nFrameWidth = header->width;
            session.m_nFrameHeight = header->height;
            return Deliver(session, frame);
        }

        public unsafe int OnAudio(uint cnxID, xns_audio_header2_tag* header)
        {
            MediaSession session = GetMediaSession(header->media_id);
            if (session == null || session.m_MediaAgent == null)
            {
                return -1;
            }
            _mediaCheckCount.audioCount++;
            AudioFrame frame = new AudioFrame();
            frame.raw = new byte[header->data_size];
            Marshal.Copy((IntPtr)header->data, frame.raw, 0, (int)header->data_size);
            // Audio has no sequence check and numbers its frames with a counter separate from the
            // video one.
            frame.m_nSequence = session.m_nAudioSequence++;
            frame.m_nDeviceUtcTimeSec = header->utc_sec;
            frame.m_nDeviceUtcTimeMSec = header->utc_msec;
            return Deliver(session, frame);
        }

        public unsafe int OnMetadata(uint cnxID, xns_metadata_header_tag* header)
        {
            MediaSession session = GetMediaSession(header->media_id);
            if (session == null || session.m_MediaAgent == null)
            {
                return -1;
            }
            _mediaCheckCount.metadataCount++;
            MetaFrame frame = new MetaFrame();
            frame.raw = new byte[header->data_size];
            Marshal.Copy((IntPtr)header->data, frame.raw, 0, (int)header->data_size);
            frame.m_nDeviceUtcTimeSec = header->utc_sec;
            return Deliver(session, frame);
        }

        /// <summary>
        /// Playback frames of the native recorder. Its header is opaque here (no field of it is
        /// known), so a frame cannot be placed and is counted as skipped.
        /// </summary>
        public unsafe int OnPlaybackMedia(playback_media_header_s* header, int frameSize, byte* frameData)
        {
            // Nothing is delivered, and every call returns -1.
            _mediaCheckCount.playbackVideoSkipCount++;
            return -1;
        }

        /// <summary>
        /// Each frame reaches the agent in a MEDIA of its own, stamped with the session's media ID,
        /// UUID and stream type. The agent's result is ignored and 0 is returned.
        /// </summary>
        private int Deliver(MediaSession session, Frame frame)
        {
            MEDIA media = new MEDIA();
            media.m_nMediaID = session.m_nMediaID;
            media.m_Uuid = session.m_Uuid;
            media.m_nStreamType = session.m_nStreamType;
            media.frames.Add(frame);
            session.m_MediaAgent.onMedia(media);
            return 0;
        }

        public MediaSession GetMediaSession(uint nVideoUID, STREAM_TYPE nType)
        {
            // Linear search under the session lock: the first session whose video profile and
            // stream type both match is returned, or null if none matches.
            lock (m_dicMediaSess)
            {
                foreach (MediaSession s in m_dicMediaSess.Values)
                {
                    if (s.m_nVideoProfile == nVideoUID && s.m_nStreamType == nType)
                    {
                        return s;
                    }
                }
            }
            return null;
        }

        /// <summary>Closes every media session (each sends its close to the device center).</summary>
        public void DeleteAllMediaSession()
        {
            List<uint> ids;
            // Keys are copied under the lock and the sessions are closed after it is released, so
            // the loop does not enumerate the dictionary while CloseMediaSession runs.
            lock (m_dicMediaSess)
            {
                ids = new List<uint>(m_dicMediaSess.Keys);
            }
            foreach (uint id in ids)
            {
                CloseMediaSession(id);
            }
        }
    }
}
