/*
 * Wraps one G.711 audio frame in a single RTP packet whose header is 28 bytes long. That header is
 * the 12-byte fixed part plus an extension whose profile bytes, record time, CSeq and time zone
 * depend on the RTSP client type. GetG711 fills the header and copies the raw samples after it.
 * RtpHeaderCopy then marshals the header and advances the sequence number, which returns through
 * the caller's ref counter.
 */
using System;
using System.Collections.Generic;

using mediaserver.weldelor.objects;

namespace RTPLib
{
    public class RtpG711StandardRectime
    {
        static readonly int nExtensionHeaderSize = 16;
        /// <summary>
        /// 12 fixed bytes plus a 16-byte extension: 4 for profile and length, and 12 for data,
        /// matching nExtLength 0x300 = 3 words.
        /// </summary>
        static readonly int nRtpHeaderSize = 12 + RtpG711StandardRectime.nExtensionHeaderSize;

        public static List<byte[]> GetG711(MEDIA MedObj, ref ushort nSeqNum, uint rectime, byte nPlayResCSeq, RENSATO.SSM.MediaServer.Library.DataCenter.RTSP_REQUIRE_TYPE requireType, short nTimeZone)
        {
            RENSATO.SSM.Libraries.DataStructure.AudioFrame frame = (RENSATO.SSM.Libraries.DataStructure.AudioFrame)MedObj.frames[0];

            List<byte[]> MediaList = new List<byte[]>();

            RTP_STANDARD_HEADER_EX_ONVIF rtpHeader = new RTP_STANDARD_HEADER_EX_ONVIF();

            rtpHeader.nRTPHead = 0x8090;
            rtpHeader.nSeqNumber = nSeqNum;
            // G.711 uses an 8 kHz clock, 8 samples per millisecond; a frame at 20 ms gets
            // timestamp 160.
            rtpHeader.nTimeStamp = frame.m_nTimeStamp * 8;
            // The H.264 packers use the media ID itself as SSRC, so adding 1000 keeps audio and
            // video of one media on different SSRCs.
            rtpHeader.nSyncSrcID = MedObj.m_nMediaID + 1000;
            rtpHeader.bExtProfile = new byte[2];
            // Profile bytes: ONVIF gives 0xab 0xac, SUNAPI 0xab 0xad, SSM_MOBILE 0x4d 0x47, and
            // any other type 0x4d 0x48.
            rtpHeader.bExtProfile[0] = (requireType == RENSATO.SSM.MediaServer.Library.DataCenter.RTSP_REQUIRE_TYPE.ONVIF || requireType == RENSATO.SSM.MediaServer.Library.DataCenter.RTSP_REQUIRE_TYPE.SUNAPI) ? (byte)0xab : (byte)0x4d;
            rtpHeader.bExtProfile[1] = requireType == RENSATO.SSM.MediaServer.Library.DataCenter.RTSP_REQUIRE_TYPE.ONVIF ? (byte)0xac : requireType == RENSATO.SSM.MediaServer.Library.DataCenter.RTSP_REQUIRE_TYPE.SUNAPI ? (byte)0xad : requireType == RENSATO.SSM.MediaServer.Library.DataCenter.RTSP_REQUIRE_TYPE.SSM_MOBILE ? (byte)0x47 : (byte)0x48;
            rtpHeader.nExtLength = 0x300;
            rtpHeader.nRecTime1 = rectime + RTP_DEF_VALUE.NTP_VALUE;
            rtpHeader.nRecTime2 = (requireType == RENSATO.SSM.MediaServer.Library.DataCenter.RTSP_REQUIRE_TYPE.ONVIF || requireType == RENSATO.SSM.MediaServer.Library.DataCenter.RTSP_REQUIRE_TYPE.SUNAPI) ? 0 : frame.m_nTimeStamp;
            rtpHeader.nCSeq = (requireType == RENSATO.SSM.MediaServer.Library.DataCenter.RTSP_REQUIRE_TYPE.ONVIF || requireType == RENSATO.SSM.MediaServer.Library.DataCenter.RTSP_REQUIRE_TYPE.SUNAPI) ? nPlayResCSeq : (byte)0;
            // The time zone uses a different pair than the fields above: it is zeroed for ONVIF
            // and SSM_CLIENT_SDK, while SUNAPI keeps nTimeZone.
            rtpHeader.TimeZone = (requireType == RENSATO.SSM.MediaServer.Library.DataCenter.RTSP_REQUIRE_TYPE.ONVIF || requireType == RENSATO.SSM.MediaServer.Library.DataCenter.RTSP_REQUIRE_TYPE.SSM_CLIENT_SDK) ? (short)0 : nTimeZone;

            byte[] nGetData = new byte[frame.raw.Length + nRtpHeaderSize];

            Buffer.BlockCopy(frame.raw, 0, nGetData, nRtpHeaderSize, frame.raw.Length);
            RtpHeaderCopy(ref rtpHeader, ref nGetData);

            // Swaps the extension's 4-byte field at offset 16 and its 2-byte field at offset 26;
            // RtpHeaderCopy has already handled offsets 2, 4 and 8.
            RtpUtil.ConvertEndian(ref nGetData, 16, 4);
            RtpUtil.ConvertEndian(ref nGetData, 26, 2);

            MediaList.Add(nGetData);

            // RtpHeaderCopy advances the number after marshaling, so the packet carries the
            // incoming value and the caller gets it plus one: 41 in, packet 41, 42 out.
            nSeqNum = rtpHeader.nSeqNumber;

            return MediaList;
        }

        static void RtpHeaderCopy(ref RTP_STANDARD_HEADER_EX_ONVIF rtpHeader, ref byte[] src)
        {
            byte[] rtpbuf = new byte[nRtpHeaderSize];

            int size = System.Runtime.InteropServices.Marshal.SizeOf(typeof(RTP_STANDARD_HEADER_EX_ONVIF));
            IntPtr structPtr = System.Runtime.InteropServices.Marshal.AllocHGlobal(size);
            System.Runtime.InteropServices.Marshal.StructureToPtr(rtpHeader, structPtr, false);
            System.Runtime.InteropServices.Marshal.Copy(structPtr, rtpbuf, 0, nRtpHeaderSize);
            System.Runtime.InteropServices.Marshal.FreeHGlobal(structPtr);

            Buffer.BlockCopy(rtpbuf, 0, src, 0, nRtpHeaderSize);

            RtpUtil.ConvertEndian(ref src, 2, 2);
            RtpUtil.ConvertEndian(ref src, 4, 4);
            RtpUtil.ConvertEndian(ref src, 8, 4);

            // Incremented after the header bytes are written; the ref parameter carries the new
            // value back to GetG711.
            rtpHeader.nSeqNumber += 1;
        }
    }
}
