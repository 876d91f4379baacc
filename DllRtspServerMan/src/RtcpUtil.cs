using System;
using RENSATO.SSM.Libraries.DataStructure;

namespace DllRtspServerMan
{
    /// <summary>RTCP sender reports (RFC 3550 6.4.1) of an RTSP session's streams.</summary>
    internal static class RtcpUtil
    {
        public const int RTCP_SENT_PERIOD_MILLISECONDS = 5000;

        public const byte RTCP_SR = 200;

        /// <summary>
        /// 28-byte SR: header, SSRC (the media ID, as the RTP packetizers use), NTP time, RTP
        /// time, and the packet and octet counts the session has sent for that media.
        /// </summary>
        public static byte[] MakeSenderReport(MEDIA_TYPE mediaType, uint rtpTimestamp, uint ntpTimestampMsw, uint ntpTimestampLsw, RtspBaseSession session)
        {
            byte[] sr = new byte[28];
            sr[0] = 0x80;
            sr[1] = RTCP_SR;
            WriteBE16(sr, 2, 6);
            WriteBE32(sr, 4, session.MediaID);
            WriteBE32(sr, 8, ntpTimestampMsw);
            WriteBE32(sr, 12, ntpTimestampLsw);
            WriteBE32(sr, 16, rtpTimestamp);
            if (mediaType == MEDIA_TYPE.MEDIA_TYPE_AUDIO)
            {
                WriteBE32(sr, 20, session.AudioSendCount);
                WriteBE32(sr, 24, session.AudioDataSendCount);
            }
            else
            {
                WriteBE32(sr, 20, session.VideoSendCount);
                WriteBE32(sr, 24, session.VideoDataSendCount);
            }
            return sr;
        }

        private static void WriteBE16(byte[] buf, int pos, ushort v)
        {
            buf[pos] = (byte)(v >> 8);
            buf[pos + 1] = (byte)v;
        }

        private static void WriteBE32(byte[] buf, int pos, uint v)
        {
            buf[pos] = (byte)(v >> 24);
            buf[pos + 1] = (byte)(v >> 16);
            buf[pos + 2] = (byte)(v >> 8);
            buf[pos + 3] = (byte)v;
        }
    }
}
