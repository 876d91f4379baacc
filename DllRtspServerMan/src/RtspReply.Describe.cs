/*
 * Builds the 200 OK answer to DESCRIBE. The SDP is derived from the camera profile's video codec,
 * the connection's local address, the stream type and whether the user may listen to audio. CSeq
 * is filled in from a placeholder, and the request travels inside a RequestObj to ResCallback.
 * GetVideoCodec is also used by RtspRequest to pick the interleaved channel of a video SETUP, so
 * the SDP payload type and that channel follow the same codec choice.
 */
using System;
using RENSATO.SSM.Libraries.DataStructure;
using RENSATO.SSM.Libraries.DataStructure.Channels;
using RENSATO.SSM.Libraries.DataStructure.Control;
using RENSATO.SSM.MediaServer.Library.DataCenter;
using mediaserver.weldelor.objects;
using mediaserver.weldelor.units;

namespace DllRtspServerMan
{
    partial class RtspReply
    {
        /// <summary>
        /// DESCRIBE answer: the SDP of the camera profile's stream, a video track "trackID=v"
        /// with the payload type the RTP packetizers write (98 for H.264/H.265, 26 for JPEG) and,
        /// when the user may listen and the profile has audio, a G.711 track "trackID=a".
        /// </summary>
        public static void replyDescribe(RtspRequest rtspRequest, RtspBaseSession session, RtspResponseCallback ResCallback)
        {
            RequestObj resObj = new RequestObj();
            string rtspDate = getDateHeaderValue();

            CODEC_TYPE videoCodec = GetVideoCodec(session.CameraUuid, session.Profile);
            string host = "0.0.0.0";
            try
            {
                if (session.Client is System.Net.Sockets.Socket && ((System.Net.Sockets.Socket)session.Client).LocalEndPoint != null)
                    host = ((System.Net.IPEndPoint)((System.Net.Sockets.Socket)session.Client).LocalEndPoint).Address.ToString();
            }
            catch (Exception)
            {
            }

            // The session-level control is the request URI with the track part already removed;
            // each track appends "/trackID=v" or "/trackID=a".
            string sdp = "v=0\r\n"
                + "o=- " + session.nSessID + " 1 IN IP4 " + host + "\r\n"
                + "s=Media Presentation\r\n"
                + "c=IN IP4 0.0.0.0\r\n"
                + "t=0 0\r\n"
                + "a=control:" + rtspRequest.m_sUri + "\r\n";

            // An open-ended range is advertised only for live streams.
            if (session.RtspStreamType == RTSP_STREAM_TYPE.REALTIME)
                sdp += "a=range:npt=now-\r\n";

            if (videoCodec == CODEC_TYPE.VIDEO_JPEG)
            {
                sdp += "m=video 0 RTP/AVP 26\r\n"
                    + "a=rtpmap:26 JPEG/90000\r\n";
            }
            else
            {
                string name = videoCodec == CODEC_TYPE.VIDEO_H265 ? "H265" : "H264";
                sdp += "m=video 0 RTP/AVP 98\r\n"
                    + "a=rtpmap:98 " + name + "/90000\r\n";
                // packetization-mode=1 is written only for H.264, never for H.265.
                if (name == "H264")
                    sdp += "a=fmtp:98 packetization-mode=1\r\n";
            }
            sdp += "a=control:" + rtspRequest.m_sUri + "/trackID=v\r\n";

            VideoProfileInfo profileInfo = session.CameraUnit != null ? session.CameraUnit.GetVideoProfileInfo(session.Profile) : null;
            // The audio track is added only when the user may listen, the profile is known and its
            // audio codec is nonzero. The track is always PCMU, payload type 0, whatever the
            // camera's own codec.
            if (session.HasAudioListenAuthority && profileInfo != null && profileInfo.m_nAudioCodec != 0)
            {
                sdp += "m=audio 0 RTP/AVP 0\r\n"
                    + "a=rtpmap:0 PCMU/8000\r\n"
                    + "a=control:" + rtspRequest.m_sUri + "/trackID=a\r\n";
            }

            // Content-Length counts the UTF-8 bytes of the SDP, not its characters.
            rtspRequest.m_sReply = "RTSP/1.0 200 OK\r\n"
               + "CSeq: CSeqValue\r\n"
               + "Date: " + rtspDate + "\r\n"
               + "Expires: " + rtspDate + "\r\n"
               + "Content-Base: " + rtspRequest.m_sUri + "/\r\n"
               + "Cache-Control: must-revalidate\r\n"
               + "Content-Type: application/sdp\r\n"
               + "Content-Length: " + System.Text.Encoding.UTF8.GetByteCount(sdp) + "\r\n"
               + "\r\n"
               + sdp;

            // The CSeq placeholder is replaced after the whole text is built.
            rtspRequest.m_sReply = rtspRequest.m_sReply.Replace("CSeqValue", rtspRequest.m_nSeq.ToString());
            resObj.m_lstData.Add(rtspRequest);
            // Without a callback the reply is left in m_sReply and nothing is sent.
            if (ResCallback != null)
                ResCallback(resObj);
        }

        /// <summary>Video codec of a camera profile; H.264 when the profile is not known.</summary>
        public static CODEC_TYPE GetVideoCodec(Guid cameraUuid, uint nProfile)
        {
            CameraEx camera = ((DataCenter)Units.inst()).GetChannel(cameraUuid) as CameraEx;
            VideoProfileInfo info = camera != null ? camera.GetVideoProfileInfo(nProfile) : null;
            // Only H.265 and JPEG are kept. Any other codec, an unknown camera or an unknown
            // profile gives H.264.
            if (info != null && (info.m_nVideoCodec == CODEC_TYPE.VIDEO_H265 || info.m_nVideoCodec == CODEC_TYPE.VIDEO_JPEG))
                return info.m_nVideoCodec;
            return CODEC_TYPE.VIDEO_H264;
        }
    }
}
