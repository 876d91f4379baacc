/*
 * Turns frames from a MEDIA object into RTP packets for one RTSP session and passes them to a send
 * callback, and also builds audio frames from received RTP packets. SendMedia looks only at the
 * first frame. It drops or skips frames by media type, session mode and codec, and may swap a
 * video frame for a fixed JPEG image through ChangeImage. It converts non-G.711 audio to G.711
 * through TranscodeAudio, then picks a packetizer, using the recorded-time variants for playback.
 * State that lasts between calls is kept on the session: RTP sequence numbers, last send times,
 * codec values, native decoder and encoder handles, and scratch buffers.
 */
using RENSATO.SSM.Libraries.DataStructure;
using RENSATO.SSM.Libraries.Media;
using RENSATO.SSM.Libraries.Network;
using RENSATO.SSM.MediaServer.Library;
using RENSATO.SSM.MediaServer.Library.DataCenter;
using mediaserver.weldelor.log;
using mediaserver.weldelor.objects;
using RTPLib;
using System;
using System.Collections.Generic;
using System.Linq;
namespace DllRtspServerMan
{
    /// <summary>
    /// Every member is static, so one instance serves all sessions; per-stream state belongs on the
    /// RtspBaseSession argument.
    /// </summary>
    class RtspMedia
    {
        private static readonly Log log = Logs.GET(typeof(RtspMedia));
        /// <summary>
        /// True only when all three hold: a recorder unit is attached, a Require type was
        /// negotiated, and the stream is DVR playback or jog. SendMedia uses this to choose the
        /// recorded-time video packetizers.
        /// </summary>
        public static bool IsPlaybackSession(RtspBaseSession session)
        {
            if (session.RecorderUnit == null)
            {
                return false;
            }
            if (session.RtspRequireype == RTSP_REQUIRE_TYPE.RTSP_REQUIRE_NONE)
            {
                return false;
            }
            if (session.RtspStreamType == RTSP_STREAM_TYPE.RTSP_STREAM_DVR_PLAYBACK || session.RtspStreamType == RTSP_STREAM_TYPE.RTSP_STREAM_DVR_JOG)
            {
                return true;
            }
            return false;
        }
        /// <summary>
        /// Returns -1 when a frame is dropped by a session rule or cannot be packetized. Returns 0
        /// when the frame was sent, filtered out, refused for lack of queue space, or an exception
        /// was caught, so 0 does not by itself mean packets went out.
        /// </summary>
        public static int SendMedia(RtspBaseSession session, MEDIA MedObj, SendRTPPacket SendPacketCallback)
        {
            try
            {
                // Nothing is sent until the RTSP exchange has completed.
                if (session.IsCompleteConversation == false) return -1;
                // Only the first frame is examined and packetized. If indexing fails, the catch at
                // the end logs it and 0 is returned.
                Frame frame = MedObj.frames[0];
                List<byte[]> PacketArrList = null;
                // Metadata frames are accepted but never sent.
                if (frame.nMediaType == MEDIA_TYPE.MEDIA_TYPE_POSITION || frame.nMediaType == MEDIA_TYPE.MEDIA_TYPE_INPUT_EVENT || frame.nMediaType == MEDIA_TYPE.MEDIA_TYPE_OBJECT_INFO)
                {
                    return 0;
                }
                else if (frame.nMediaType == MEDIA_TYPE.MEDIA_TYPE_VIDEO)
                {
                    // Recorded before any filtering, so the session reflects the latest codec seen
                    // even when this frame is dropped.
                    session.CurrentVideoCodecType = frame.m_nCodecType;
                    if (session.RtspStreamType == RTSP_STREAM_TYPE.RTSP_STREAM_LIVE
                    || session.RtspStreamType == RTSP_STREAM_TYPE.RTSP_STREAM_RECV_MODE)
                    {
                        // On live or receive streams, a codec change is fatal unless the session
                        // allows several video codecs, a substitute image has already been sent,
                        // or no codec was negotiated yet (VideoCodec 0). The session is closed
                        // only if still connected; either way this frame is discarded.
                        if (session.IsMultiVideoCodecOutput == false
                            && session.IsChangedImage == false
                            && session.VideoCodec != 0
                            && session.VideoCodec != frame.m_nCodecType)
                        {
                            if (session.IsConnected == true)
                            {
                                log.infof("RtspSession.OnMedia : Video Codec Changed! ({0} -> {1}) Disconnect!)", session.VideoCodec, frame.m_nCodecType);
                                session.Close();
                            }
                            return 0;
                        }
                    }
                    // In I-frame-only mode, P and B frames are refused before any image
                    // substitution or packetizing.
                    if (session.IsOnlyIFrameSendMode && ((VideoFrame)frame).m_nFrameType != FRAME_TYPE.I_FRAME)
                    {
                        return -1;
                    }

                    // Any video codec other than JPEG, H.264 or H.265 is replaced by the fixed
                    // unsupported-codec JPEG image, so each frame below is one of these three
                    // codecs.
                    if ((frame.m_nCodecType != CODEC_TYPE.VIDEO_JPEG) &&
                        (frame.m_nCodecType != CODEC_TYPE.VIDEO_H264) &&
                        (frame.m_nCodecType != CODEC_TYPE.VIDEO_H265))
                    {
                        ChangeImage(ref session, ref MedObj, ref frame, RtspBaseSession.NotSupportCodecImageArray);
                    }

                    // The pixel count is compared with the session limit; for example 1920 × 1080
                    // = 2,073,600 exceeds a limit of 2,000,000 and the frame is replaced by the HD
                    // notice image.
                    if (session.LimitResolution > 0 &&
                        (ulong)(((VideoFrame)frame).m_nWidth * ((VideoFrame)frame).m_nHeight) > session.LimitResolution)
                    {
                        ChangeImage(ref session, ref MedObj, ref frame, RtspBaseSession.HdImageArray);
                    }
                    if (session.RtspStreamType == RTSP_STREAM_TYPE.RTSP_STREAM_DVR_PLAYBACK)
                    {
                        // Kept for the session's playback position even when the frame is later
                        // skipped.
                        session.LastPlaybackTime = frame.m_tRecTime;
                        // For scaled (fast or reverse) JPEG playback, at most one frame is sent
                        // per change of the seconds field. Frames at 05.1 s and 05.6 s share
                        // wSecond 5, so the second one returns -1.
                        if (session.RtspReq.scale != 1.0 && frame.m_nCodecType == CODEC_TYPE.VIDEO_JPEG)
                        {
                            if (session.LastSendTime.wSecond != frame.m_tRecTime.wSecond)
                            {
                                session.LastSendTime = frame.m_tRecTime;
                            }
                            else
                            {
                                return -1;
                            }
                        }
                        //종료 시작값 비교
                        if (session.RtspRequireype == RTSP_REQUIRE_TYPE.RTSP_REQUIRE_RECTIME)
                        {
                            // With a scale above 0, a frame later than the end time is past the
                            // range; with a scale below 0, a frame earlier than the end time is.
                            // Either case swaps in the end-of-range image, which is still sent.
                            if ((session.RtspReq.scale > 0 && session.GetPlaybackEndTime() < frame.m_tRecTime) ||
                                    (session.RtspReq.scale < 0 && session.GetPlaybackEndTime() > frame.m_tRecTime))
                            {
                                log.infof("session.RtspReq.scale {0}  session.GetPlaybackEndTime() {1} frame.m_tRecTime {2})",
                                            session.RtspReq.scale,
                                            session.GetPlaybackEndTime(),
                                            frame.m_tRecTime);
                                ChangeImage(ref session, ref MedObj, ref frame, RtspBaseSession.EndFrameImageArray);
                            }
                        }
                    }
                    // The same once-per-second throttle applied to live JPEG in I-frame-only mode.
                    if (session.IsOnlyIFrameSendMode && ((VideoFrame)frame).m_nFrameType == FRAME_TYPE.I_FRAME && frame.m_nCodecType == CODEC_TYPE.VIDEO_JPEG && session.RtspStreamType == RTSP_STREAM_TYPE.RTSP_STREAM_LIVE)
                    {
                        if (session.LastSendTime.wSecond != frame.m_tRecTime.wSecond)
                        {
                            session.LastSendTime = frame.m_tRecTime;
                        }
                        else
                        {
                            return -1;
                        }
                    }

                    // The packetizers advance a local copy by ref; it is written back at 179 after
                    // the codec branch.
                    ushort videoSeqNum = session.VideoRtpSeqNum;
                    if (frame.m_nCodecType == CODEC_TYPE.VIDEO_H265)
                    {
                        // Playback packetizers also receive the record time as time_t, the PLAY
                        // response CSeq, the Require type and a time-zone value.
                        if (IsPlaybackSession(session))
                        {
                            if (session.RecorderUnit == null) return -1;
                            uint tt = 0;
                            // With UseUTCTime the recorder's own time zone converts the record
                            // time; otherwise the local conversion is used.
                            if (session.UseUTCTime)
                                tt = session.RecorderUnit.m_TimeZone.ConvertSystemTimeToTimeT(MedObj.frames[0].m_tRecTime);
                            else
                                tt = CommUtil.ConvertSystemTimeToLocalTimeT(MedObj.frames[0].m_tRecTime);
                            // The time-zone value is the negated recorder bias, so a bias of -540
                            // gives 540.
                            short tz = (short)(-1 * session.RecorderUnit.m_TimeZone.GetBias());
                            PacketArrList = RtpH265StandardRectime.GetH265_ONVIF(MedObj, ref videoSeqNum, tt, session.PlayResCSeq, session.RtspRequireype, tz);
                        }
                        else
                        {
                            PacketArrList = RtpH265Standard.GetH265(MedObj, ref videoSeqNum);
                        }
                    }
                    else if (frame.m_nCodecType == CODEC_TYPE.VIDEO_H264)
                    {
                        if (IsPlaybackSession(session))
                        {
                            if (session.RecorderUnit == null) return -1;
                            uint tt = 0;
                            if (session.UseUTCTime)
                                tt = session.RecorderUnit.m_TimeZone.ConvertSystemTimeToTimeT(MedObj.frames[0].m_tRecTime);
                            else
                                tt = CommUtil.ConvertSystemTimeToLocalTimeT(MedObj.frames[0].m_tRecTime);
                            short tz = (short)(-1 * session.RecorderUnit.m_TimeZone.GetBias());
                            PacketArrList = RtpH264StandardRectime.GetH264(MedObj, ref videoSeqNum, tt, session.PlayResCSeq, session.RtspRequireype, tz);
                        }
                        else
                        {
                            PacketArrList = RtpH264Standard.GetH264(MedObj, ref videoSeqNum);
                        }
                    }
                    else if (frame.m_nCodecType == CODEC_TYPE.VIDEO_JPEG)
                    {
                        if (IsPlaybackSession(session))
                        {
                            if (session.RecorderUnit == null) return -1;
                            uint tt = 0;
                            if (session.UseUTCTime)
                                tt = session.RecorderUnit.m_TimeZone.ConvertSystemTimeToTimeT(MedObj.frames[0].m_tRecTime);
                            else
                                tt = CommUtil.ConvertSystemTimeToLocalTimeT(MedObj.frames[0].m_tRecTime);
                            short tz = (short)(-1 * session.RecorderUnit.m_TimeZone.GetBias());

                            PacketArrList = RtpMJpegStandardRectime.GetMJPEG_ONVIF(MedObj, ref videoSeqNum, tt, session.PlayResCSeq, session.RtspRequireype, tz);
                        }
                        else
                        {
                            PacketArrList = RtpMJpegStandard.GetMJPEG(MedObj, ref videoSeqNum);
                        }
                    }


                    // Stored even if the packetizer produced nothing, so the next frame continues
                    // from the advanced number.
                    session.VideoRtpSeqNum = videoSeqNum;
                }
                else if (frame.nMediaType == MEDIA_TYPE.MEDIA_TYPE_AUDIO ||
                                frame.nMediaType == MEDIA_TYPE.MEDIA_TYPE_TWO_WAY_AUDIO)
                {
                    // Recorded before the permission checks, as with video.
                    session.CurrentAudioCodecType = frame.m_nCodecType;
                    // Audio is dropped when the session turned it off or the client lacks
                    // permission to listen.
                    if (session.AudioOff || session.HasAudioListenAuthority == false)
                    {
                        return -1;
                    }
                    else
                    {
                        // Non-G.711 audio is converted in place on the frame object shared with
                        // MedObj.frames[0], so the G.711 packetizer below reads the converted
                        // bytes.
                        if (frame.m_nCodecType != CODEC_TYPE.AUDIO_G711)
                        {
                            AudioFrame tempFrame = (AudioFrame)frame;
                            if (TranscodeAudio(ref tempFrame, session) != 0) return -1;

                        }

                        ushort audioSeqNum = session.AudioRtpSeqNum;
                        // Unlike video, audio uses the recorded-time packetizer whenever a Require
                        // type was negotiated, whatever the stream type.
                        if (session.RtspRequireype != RTSP_REQUIRE_TYPE.RTSP_REQUIRE_NONE)
                        {
                            if (session.RecorderUnit == null) return -1;
                            uint tt = 0;
                            if (session.UseUTCTime)
                                tt = session.RecorderUnit.m_TimeZone.ConvertSystemTimeToTimeT(MedObj.frames[0].m_tRecTime);
                            else
                                tt = CommUtil.ConvertSystemTimeToLocalTimeT(MedObj.frames[0].m_tRecTime);
                            short tz = (short)(-1 * session.RecorderUnit.m_TimeZone.GetBias());
                            PacketArrList = RtpG711StandardRectime.GetG711(MedObj, ref audioSeqNum, tt, session.PlayResCSeq, session.RtspRequireype, tz);
                        }
                        else
                        {
                            PacketArrList = RtpG711Standard.GetG711(MedObj, ref audioSeqNum);
                        }
                        session.AudioRtpSeqNum = audioSeqNum;
                    }
                }

                // Null means no branch produced packets, for example an unhandled media type; an
                // empty list passes this check but nothing is sent.
                if (PacketArrList == null) return -1;
                bool isFrameSendSkip = false;
                if (PacketArrList.Count != 0)
                {
                    if (frame.nMediaType == MEDIA_TYPE.MEDIA_TYPE_VIDEO)
                    {
                        // The queue check applies only when the negotiated session codec is H.264
                        // or H.265.
                        if (session.VideoCodec == CODEC_TYPE.VIDEO_H264 || session.VideoCodec == CODEC_TYPE.VIDEO_H265)
                        {
                            // While the session is in skip mode, every frame except an I-frame is
                            // discarded with 0, so sending resumes on a decodable frame.
                            if (session.IsFrameSendSkip)
                            {
                                if (((VideoFrame)frame).m_nFrameType == FRAME_TYPE.I_FRAME)
                                {
                                    isFrameSendSkip = false;
                                }
                                else
                                {
                                    return 0;
                                }
                            }

                            int nQueueCnt = 0;
                            nQueueCnt = session.nSendQueueCount;


                            // The whole frame is refused if its packets would not fit in the free
                            // queue slots. With a maximum of 500, 480 queued and 30 packets, 20 <
                            // 30, so OnBlockSendBuffer is called and nothing is sent.
                            if ((int)session.nMaxQueueCount - nQueueCnt < PacketArrList.Count)
                            {
                                session.OnBlockSendBuffer();
                                isFrameSendSkip = true;
                                return 0;
                            }

                        }
                    }
                    if (SendPacketCallback != null)
                    {
                        // Always a first send (bRetry false), tagged with the frame's codec.
                        SendPacketCallback(ref PacketArrList, false, frame.m_nCodecType, isFrameSendSkip);

                        long ticks = DateTime.UtcNow.Ticks;
                        // RTCP reports need a recorder for time conversion, and they always use
                        // the recorder's time zone regardless of UseUTCTime.
                        if (session.RecorderUnit != null)
                        {
                            uint tt = session.RecorderUnit.m_TimeZone.ConvertSystemTimeToTimeT(MedObj.frames[0].m_tRecTime);
                            if (frame.nMediaType == MEDIA_TYPE.MEDIA_TYPE_VIDEO)
                            {
                                // DateTime ticks are 100 ns, so dividing by TicksPerMillisecond
                                // gives the milliseconds since the last video report.
                                if ((ticks - session.LastVideoRtcpSentTimeTicks) / TimeSpan.TicksPerMillisecond > RtcpUtil.RTCP_SENT_PERIOD_MILLISECONDS)
                                {
                                    // Video uses a 90 kHz RTP clock: a 1,000 ms timestamp becomes
                                    // 90,000.
                                    session.SendRtcpSenderReport(frame.nMediaType, frame.m_nTimeStamp * 90u, (uint)tt, frame.m_nTimeStamp * 90u);
                                }
                            }
                            else if (frame.nMediaType == MEDIA_TYPE.MEDIA_TYPE_AUDIO)
                            {
                                if ((ticks - session.LastAudioRtcpSentTimeTicks) / TimeSpan.TicksPerMillisecond > RtcpUtil.RTCP_SENT_PERIOD_MILLISECONDS)
                                {
                                    // Audio uses an 8 kHz clock: a 1,000 ms timestamp becomes
                                    // 8,000.
                                    session.SendRtcpSenderReport(frame.nMediaType, frame.m_nTimeStamp * 8u, (uint)tt, frame.m_nTimeStamp * 8u);
                                }
                            }
                        }

                    }
                }

            }
            catch (Exception e)
            {
                // Exceptions are logged and swallowed, so the caller sees 0.
                log.exception(e);
            }
            return 0;
        }

        /// <summary>
        /// The packet list is passed by ref; bRetry marks a resend and isFrameSendSkip travels with
        /// the packets.
        /// </summary>
        public delegate void SendRTPPacket(ref List<byte[]> PacketArrList, bool bRetry, CODEC_TYPE codecType, bool isFrameSendSkip);

        /// <summary>
        /// Builds an audio frame from a raw RTP packet, taking a fixed 12-byte header. Returns null
        /// when the packet is shorter than that header.
        /// </summary>
        public static AudioFrame MakeAudioFrame(int payloadType, RecvPacket audioPkt)
        {
            if (audioPkt.RecvLength < 12) return null;

            AudioFrame frame = new AudioFrame();
            byte[] RawData = null;
            uint recordtime = 0;

            // The payload is everything after the 12 header bytes.
            RawData = new byte[audioPkt.RecvLength - 12];
            Buffer.BlockCopy(audioPkt.Buffer, 12, RawData, 0, audioPkt.RecvLength - 12);

            recordtime = 0;
            // Bytes 4 to 7 hold the RTP timestamp in network (big-endian) order.
            recordtime = (uint)(audioPkt.Buffer[4]) << 24;
            recordtime |= (uint)(audioPkt.Buffer[5]) << 16;
            recordtime |= (uint)(audioPkt.Buffer[6]) << 8;
            recordtime |= (uint)(audioPkt.Buffer[7]);

            frame.raw = RawData;

            // Mono at sampling value 8; with 8 bits this gives a bits × sampling product of 64,
            // which TranscodeAudio compares against.
            frame.m_nChannel = 1;
            frame.m_nSampling = 8;
            // This divides by the 8 kHz audio clock to give milliseconds. For example, 80,000
            // becomes 10,000.
            frame.m_nTimeStamp = recordtime / 8;

            // Static RTP payload types 0 and 8 are the G.711 µ-law and A-law types.
            if (payloadType == 0 || payloadType == 8)
            {
                frame.m_nBits = 8;
                frame.m_nCodecType = CODEC_TYPE.AUDIO_G711;
            }
            else
            {
                // Each listed dynamic type sets the bit width, for example 99 gives 2; any other
                // type keeps the default bit width, and all of them are labelled AAC.
                if (payloadType == 97)
                {
                    frame.m_nBits = 4;
                }
                else if (payloadType == 99)
                {
                    frame.m_nBits = 2;
                }
                else if (payloadType == 100)
                {
                    frame.m_nBits = 3;
                }
                else if (payloadType == 101)
                {
                    frame.m_nBits = 5;
                }
                frame.m_nCodecType = CODEC_TYPE.AUDIO_AAC;
            }
            return frame;
        }


        /// <summary>
        /// Replaces the caller's MEDIA and frame with a one-frame MEDIA holding btImage as a JPEG
        /// I-frame that keeps the original timestamps, media ID and session ID. SendMedia's MedObj
        /// parameter is not ref, so only its local variable changes and the caller's object is
        /// untouched. Width and height are not copied.
        /// </summary>
        private static int ChangeImage(ref RtspBaseSession session, ref MEDIA MedObj, ref Frame frame, byte[] btImage)
        {
            MEDIA MedObj2 = new MEDIA();
            MedObj2.m_nMediaID = MedObj.m_nMediaID;
            MedObj2.m_nSessID = MedObj.m_nSessID;
            // Clearing leaves the substitute as the only frame, so frames[0] reads it later.
            MedObj2.frames.Clear();

            VideoFrame Null_Video = new VideoFrame();
            Null_Video.m_nTimeStamp = ((VideoFrame)frame).m_nTimeStamp;
            Null_Video.m_tRecTime = ((VideoFrame)frame).m_tRecTime;
            Null_Video.m_nCodecType = CODEC_TYPE.VIDEO_JPEG;
            Null_Video.m_nFrameType = FRAME_TYPE.I_FRAME;
            Null_Video.raw = btImage;
            MedObj2.frames.Add(Null_Video);

            MedObj = MedObj2;
            frame = Null_Video;
            // Setting this suppresses the live codec-change disconnect on later frames.
            session.IsChangedImage = true;

            return 0;
        }


        /// <summary>
        /// Decodes the frame to PCM, then encodes it with the encoder created from 4099 (the same
        /// ID AudioCodecConv gives G.711), and rewrites the frame's codec and bytes. Returns -1 on
        /// any native failure, 0 on success.
        /// </summary>
        private static unsafe int TranscodeAudio(ref AudioFrame medObj, RtspBaseSession session)
        {
            int pcm_outSize = 0;
            uint samplingrate = 0;

            if (session.m_pADecID != IntPtr.Zero)
            {
                // A decoder made for a different codec or bitrate is released along with the
                // encoder and both scratch buffers, so both are rebuilt for the new stream.
                if (session._decoderAudioCodec != medObj.m_nCodecType ||
                    session._audioBitrate != (medObj.m_nBits * medObj.m_nSampling))
                {
                    RtspBaseSession.DEC_Release(session.m_pADecID);
                    session.m_pADecID = IntPtr.Zero;
                    session._tempDecodedFrame = null;
                    if (session.m_pAEncID != IntPtr.Zero)
                        RtspBaseSession.DEC_Release(session.m_pAEncID);
                    session.m_pAEncID = IntPtr.Zero;
                    session._tempEncodedFrame = null;

                }
            }
            // Already-PCM input skips the decoder and is used as the decoded buffer directly.
            if (medObj.m_nCodecType == CODEC_TYPE.AUDIO_PCM_S16LE || medObj.m_nCodecType == CODEC_TYPE.AUDIO_MP3) //G711_Ex에서 MP3는 PCM의 alias이다. //AUDIO_PCM_S16LE = 0x00010000, AUDIO_MP3 = 0x1000000
            {
                session._tempDecodedFrame = medObj.raw;
                pcm_outSize = medObj.raw.Length;
            }
            else
            {
                // The decoder is created lazily; its codec and bitrate are remembered for the
                // change check above.
                if (session.m_pADecID == IntPtr.Zero)
                {
                    session.m_pADecID = RtspBaseSession.DEC_CreateAudio(AudioCodecConv(medObj.m_nCodecType));
                    session._decoderAudioCodec = medObj.m_nCodecType;
                    session._audioBitrate = (medObj.m_nBits * medObj.m_nSampling * medObj.m_nChannel);
                }

                // The decode buffer holds 20,000 bytes for every frame, and ADPCM narrows it to
                // 2048, so the decoder never writes into a trimmed or caller's earlier array.
                session._tempDecodedFrame = new byte[1000 * 20 * 1];
                if (medObj.m_nCodecType == CODEC_TYPE.AUDIO_ADPCM)
                {
                    Array.Resize(ref session._tempDecodedFrame, 2048);
                }
                // Pinning keeps both arrays in place while the native decoder holds raw pointers.
                fixed (void* pSrc = medObj.raw)
                {
                    fixed (void* pDst = session._tempDecodedFrame)
                    {
                        IntPtr ptrSrc = new IntPtr(pSrc);
                        IntPtr ptrDst = new IntPtr(pDst);
                        // pcm_outSize goes in as the buffer capacity and comes back as the number
                        // of bytes written.
                        pcm_outSize = session._tempDecodedFrame.Length;

                        uint g722Bit = 0;
                        // Only ADPCM passes a sampling rate; other codecs pass 0.
                        if (medObj.m_nCodecType == CODEC_TYPE.AUDIO_ADPCM)
                        {
                            samplingrate = medObj.m_nSampling;
                        }
                        // The bitrate argument is bits × channels × sampling, for example 4 × 1 ×
                        // 8 = 32.
                        g722Bit = medObj.m_nBits * medObj.m_nChannel * medObj.m_nSampling;
                        if (RtspBaseSession.DEC_DecodeAudio(session.m_pADecID, (int)g722Bit, (int)samplingrate, ptrSrc, medObj.raw.Length, ptrDst, ref pcm_outSize) == 0)
                        {
                            // On success the buffer is trimmed to the written length by copying
                            // into a new array.
                            if (session._tempDecodedFrame.Length > pcm_outSize)
                            {
                                byte[] pcmFrame = new byte[pcm_outSize];
                                Array.Copy(session._tempDecodedFrame, 0, pcmFrame, 0, pcm_outSize);
                                session._tempDecodedFrame = null;
                                session._tempDecodedFrame = pcmFrame;
                            }
                        }
                        else
                        {
                            // On failure the buffer is sized to the reported length before
                            // returning -1.
                            if (session._tempDecodedFrame.Length != pcm_outSize)
                            {
                                Array.Resize(ref session._tempDecodedFrame, pcm_outSize);

                            }
                            return -1;
                        }
                    }
                }
            }

            byte[] pcm_out = null;
            switch (medObj.m_nCodecType)
            {
                // Keeps the first two bytes of every four, which is every other 16-bit sample: 8
                // bytes give 4, from offsets 0, 1, 4 and 5.
                case CODEC_TYPE.AUDIO_PCM_S16BE:
                case CODEC_TYPE.AUDIO_MP3:
                    pcm_out = new byte[pcm_outSize / 2];
                    for (int i = 0; i < (pcm_outSize / 4); ++i)
                    {
                        pcm_out[i * 2] = session._tempDecodedFrame[i * 4];
                        pcm_out[i * 2 + 1] = session._tempDecodedFrame[i * 4 + 1];
                    }
                    break;
                case CODEC_TYPE.AUDIO_ADPCM:
                    // A rate of 16000 is halved the same way; other rates pass through unchanged.
                    if (samplingrate == 16000)        //16K샘플링 보정 8K로
                    {
                        pcm_out = new byte[pcm_outSize / 2];
                        for (int i = 0; i < (pcm_outSize / 4); ++i)
                        {
                            pcm_out[i * 2] = session._tempDecodedFrame[i * 4];
                            pcm_out[i * 2 + 1] = session._tempDecodedFrame[i * 4 + 1];
                        }
                    }
                    else if (samplingrate == 8000)
                        pcm_out = session._tempDecodedFrame;
                    else
                        pcm_out = session._tempDecodedFrame;
                    break;
                default:
                    pcm_out = session._tempDecodedFrame;
                    break;
            }
            if (pcm_out == null)
            {
                return -1;
            }

            // The G.711 encoder is created once per session and kept until a codec or bitrate
            // change releases it.
            if (session.m_pAEncID == IntPtr.Zero)
            {
                session.m_pAEncID = RtspBaseSession.DEC_CreateAudio(4099);
            }
            // 16-bit PCM becomes one G.711 byte per sample, so 320 PCM bytes need 160; a larger
            // existing buffer is reused.
            if (session._tempEncodedFrame == null || session._tempEncodedFrame.Length < pcm_out.Length / 2)
            {
                session._tempEncodedFrame = new byte[pcm_out.Length / 2];
            }
            fixed (void* pSrc = pcm_out)
            {
                fixed (void* pDst = session._tempEncodedFrame)
                {
                    IntPtr ptrSrc = new IntPtr(pSrc);
                    IntPtr ptrDst = new IntPtr(pDst);
                    pcm_outSize = session._tempEncodedFrame.Length;
                    // As with decoding, pcm_outSize carries the capacity in and the encoded length
                    // out.
                    if (RtspBaseSession.DEC_EncodeAudio(session.m_pAEncID, ptrSrc,  pcm_out.Length, ptrDst,ref pcm_outSize) == 0)
                    {
                        if (session._tempEncodedFrame.Length > pcm_outSize)
                        {
                            byte[] pcmFrame = new byte[pcm_outSize];
                            Array.Copy(session._tempEncodedFrame, 0, pcmFrame, 0, pcm_outSize);
                            session._tempEncodedFrame = pcmFrame;
                        }
                    }
                    else
                    {
                        // On failure the buffer is replaced by a new array of the reported size,
                        // and -1 is returned.
                        if (session._tempEncodedFrame.Length != pcm_outSize)
                            session._tempEncodedFrame = new byte[pcm_outSize];
                        return -1;
                    }
                }
            }

            medObj.m_nCodecType = CODEC_TYPE.AUDIO_G711;
            // raw now refers to the session's scratch array; when that array is reused, a later
            // call for this session overwrites it in place.
            medObj.raw = session._tempEncodedFrame;
            return 0;
        }


        /// <summary>
        /// Maps a codec type to the numeric ID passed to DEC_CreateAudio. MP3 and PCM_S16LE share
        /// one ID, as do LPCM and G723; an unlisted type gives 0.
        /// </summary>
        private static int AudioCodecConv(CODEC_TYPE nCodecType)
        {
            switch (nCodecType)
            {
                case CODEC_TYPE.AUDIO_MP3:
                    return 4096;
                case CODEC_TYPE.AUDIO_PCM_S16LE:
                    return 4096;
                case CODEC_TYPE.AUDIO_ADPCM:
                    return 4109;
                case CODEC_TYPE.AUDIO_AAC:
                    return 4106;
                case CODEC_TYPE.AUDIO_G722:
                    return 4105;
                case CODEC_TYPE.AUDIO_MS_ADPCM:
                    return 4104;
                case CODEC_TYPE.AUDIO_LPCM:
                    return 4102;
                case CODEC_TYPE.AUDIO_ADPCM_IMA:
                    return 4103;
                case CODEC_TYPE.AUDIO_G723:
                    return 4102;
                case CODEC_TYPE.AUDIO_G721:
                    return 4101;
                case CODEC_TYPE.AUDIO_PCM_S16BE:
                    return 4100;
                case CODEC_TYPE.AUDIO_G711:
                    return 4099;
                case CODEC_TYPE.AUDIO_PCM_ALAW:
                    return 4098;
                case CODEC_TYPE.AUDIO_PCM_MULAW:
                    return 4097;
                default:
                    return 0;
            }
        }
    }
}
