using System;
using System.Collections.Generic;

using mediaserver.weldelor.objects;

namespace RTPLib
{
    public class RtpH264StandardRectime
    {
        /// <summary>
        /// 12 fixed bytes + 4 extension-header bytes + 12 extension data bytes, matching nExtLength
        /// 0x300 = 3 words.
        /// </summary>
        static readonly int nRtpHeaderSize = 28;
        static readonly int nFuIndicatorSize = 2;
        /// <summary>
        /// Fragmented packets are at most 28 + 2 + 1400 = 1430 bytes.
        /// </summary>
        static readonly int nFuPayloadSize = 1400;

        public static List<byte[]> GetH264(MEDIA MedObj, ref ushort nSeqNum, uint rectime, byte nPlayResCSeq, RENSATO.SSM.MediaServer.Library.DataCenter.RTSP_REQUIRE_TYPE requireType, short nTimeZone)
        {
            RENSATO.SSM.Libraries.DataStructure.VideoFrame frame = (RENSATO.SSM.Libraries.DataStructure.VideoFrame)(MedObj.frames[0]);
            List<byte[]> MediaList = new List<byte[]>();
            List<H264NALUnit> nalList = H264NALUnit.GetH264NalUnitList(frame);

            RTP_STANDARD_HEADER_EX_ONVIF rtpHeader = new RTP_STANDARD_HEADER_EX_ONVIF();
            // Marshaled little-endian, bytes 0 and 1 land as 0x90, 0x62: version 2 with the
            // extension bit set, then payload type 98.
            rtpHeader.nRTPHead = 0x6290;
            rtpHeader.nSeqNumber = nSeqNum;
            rtpHeader.nTimeStamp = frame.m_nTimeStamp * 90;
            // Same SSRC as the other H.264 packers; the G.711 packer adds 1000 to keep audio
            // apart.
            rtpHeader.nSyncSrcID = MedObj.m_nMediaID;
            rtpHeader.bExtProfile = new byte[2];
            // Profile bytes match the G.711 packer: ONVIF gives 0xab 0xac, SUNAPI 0xab 0xad,
            // SSM_MOBILE 0x4d 0x47, and other types 0x4d 0x48.
            rtpHeader.bExtProfile[0] = (requireType == RENSATO.SSM.MediaServer.Library.DataCenter.RTSP_REQUIRE_TYPE.ONVIF || requireType == RENSATO.SSM.MediaServer.Library.DataCenter.RTSP_REQUIRE_TYPE.SUNAPI) ? (byte)0xab : (byte)0x4d;
            rtpHeader.bExtProfile[1] = requireType == RENSATO.SSM.MediaServer.Library.DataCenter.RTSP_REQUIRE_TYPE.ONVIF ? (byte)0xac : requireType == RENSATO.SSM.MediaServer.Library.DataCenter.RTSP_REQUIRE_TYPE.SUNAPI ? (byte)0xad : requireType == RENSATO.SSM.MediaServer.Library.DataCenter.RTSP_REQUIRE_TYPE.SSM_MOBILE ? (byte)0x47 : (byte)0x48;
            rtpHeader.nExtLength = 0x300;
            rtpHeader.nRecTime1 = rectime + RTP_DEF_VALUE.NTP_VALUE;
            // ONVIF and SUNAPI get 0 here and the play response CSeq below; other types get the
            // frame timestamp here and CSeq 0.
            rtpHeader.nRecTime2 = (requireType == RENSATO.SSM.MediaServer.Library.DataCenter.RTSP_REQUIRE_TYPE.ONVIF || requireType == RENSATO.SSM.MediaServer.Library.DataCenter.RTSP_REQUIRE_TYPE.SUNAPI) ? 0 : frame.m_nTimeStamp;
            rtpHeader.nCSeq = (requireType == RENSATO.SSM.MediaServer.Library.DataCenter.RTSP_REQUIRE_TYPE.ONVIF || requireType == RENSATO.SSM.MediaServer.Library.DataCenter.RTSP_REQUIRE_TYPE.SUNAPI) ? nPlayResCSeq : (byte)0;
            // The time zone uses a different pair: it is zero for ONVIF and SSM_CLIENT_SDK, while
            // SUNAPI sends nTimeZone.
            rtpHeader.TimeZone = (requireType == RENSATO.SSM.MediaServer.Library.DataCenter.RTSP_REQUIRE_TYPE.ONVIF || requireType == RENSATO.SSM.MediaServer.Library.DataCenter.RTSP_REQUIRE_TYPE.SSM_CLIENT_SDK) ? (short)0 : nTimeZone;

            foreach (H264NALUnit nal in nalList)
            {
                switch (nal.TYPE)
                {
                    case H264_NAL_TYPE.SPS:
                        MakeSpsRtpPkt(ref MediaList, frame, nal, ref rtpHeader);
                        break;
                    case H264_NAL_TYPE.PPS:
                        MakeSpsRtpPkt(ref MediaList, frame, nal, ref rtpHeader);
                        break;
                    case H264_NAL_TYPE.I_SLICE:
                        MakeSliceRtpPkt(ref MediaList, frame, nal, ref rtpHeader);
                        break;
                    case H264_NAL_TYPE.P_SLICE:
                        MakeSliceRtpPkt(ref MediaList, frame, nal, ref rtpHeader);
                        break;
                    case H264_NAL_TYPE.SEI:
                        break;
                    default:
                        break;
                }
            }

            //mark bit on
            if (MediaList.Count > 0)
            {
                // 0xe2 = 0x80 | 0x62, the marker bit over payload type 98, set on the frame's last
                // packet.
                MediaList[MediaList.Count - 1][1] = 0xe2;
            }

            // One past the last packet's number: nSeqNum 10 and four packets give 10 to 13 and
            // return 14.
            nSeqNum = rtpHeader.nSeqNumber;

            return MediaList;
        }

        static void MakeSpsRtpPkt(ref List<byte[]> MediaList, RENSATO.SSM.Libraries.DataStructure.VideoFrame frame, H264NALUnit nal, ref RTP_STANDARD_HEADER_EX_ONVIF rtpHeader)
        {
            byte[] nGetData = new byte[nRtpHeaderSize + nal.Length];

            RtpHeaderCopy(ref rtpHeader, ref nGetData);
            Buffer.BlockCopy(frame.raw, (int)nal.Start, nGetData, nRtpHeaderSize, (int)nal.Length);
            MediaList.Add(nGetData);
        }

        static void MakeSliceRtpPkt(ref List<byte[]> MediaList, RENSATO.SSM.Libraries.DataStructure.VideoFrame frame, H264NALUnit nal, ref RTP_STANDARD_HEADER_EX_ONVIF rtpHeader)
        {
            // Drops the NAL header byte, whose bits travel in the two FU bytes. A 3000-byte slice
            // leaves 2999, cut into 1400, 1400 and 199.
            UInt32 nal_size = nal.Length - 1;
            UInt32 nal_offset = nal.Start + 1;
            bool bStart = true;
            byte[] bFU = new byte[2];
            while (true)
            {
                if (nal_size < nFuPayloadSize)
                {
                    // On the first pass, a unit of at most 1400 bytes fits whole and goes out as
                    // one single NAL packet with its header byte.
                    if (bStart)
                    {
                        MakeSpsRtpPkt(ref MediaList, frame, nal, ref rtpHeader);
                        return;
                    }

                    // Only reached after a start fragment, so this is the end fragment. An exact
                    // 1400-byte remainder went out as a middle fragment instead, leaving 0 bytes
                    // here.
                    byte[] nGetData = new byte[nRtpHeaderSize + nFuIndicatorSize + nal_size];

                    if (bStart)
                    {
                        bFU[0] = (byte)((frame.raw[nal.Start]) & 0xe0 | 28);
                        bFU[1] = (byte)((frame.raw[nal.Start]) & 0x1f | 0xc0);
                        bStart = false;
                    }
                    else
                    {
                        // Keeps the F and NRI bits and sets type 28, then the original type plus
                        // end bit 0x40; header 0x65 gives 0x7c, 0x45.
                        bFU[0] = (byte)((frame.raw[nal.Start]) & 0xe0 | 28);
                        bFU[1] = (byte)((frame.raw[nal.Start]) & 0x1f | 0x40);
                    }

                    Buffer.BlockCopy(bFU, 0, nGetData, nRtpHeaderSize, 2);
                    Buffer.BlockCopy(frame.raw, (int)nal_offset, nGetData, nRtpHeaderSize + nFuIndicatorSize, (int)nal_size);
                    RtpHeaderCopy(ref rtpHeader, ref nGetData);
                    MediaList.Add(nGetData);
                    return;
                }

                byte[] nGetData2 = new byte[nRtpHeaderSize + nFuIndicatorSize + nFuPayloadSize];


                if (bStart)
                {
                    bFU[0] = (byte)(((frame.raw[nal.Start]) & 0xe0) | 28);
                    // Start bit 0x80 on the first fragment; middle fragments carry only the type.
                    bFU[1] = (byte)(((frame.raw[nal.Start]) & 0x1f) | 0x80);
                    bStart = false;
                }
                else
                {
                    bFU[0] = (byte)(((frame.raw[nal.Start]) & 0xe0) | 28);
                    bFU[1] = (byte)((frame.raw[nal.Start]) & 0x1f);

                }

                Buffer.BlockCopy(bFU, 0, nGetData2, nRtpHeaderSize, 2);
                Buffer.BlockCopy(frame.raw, (int)nal_offset, nGetData2, nRtpHeaderSize + nFuIndicatorSize, nFuPayloadSize);
                RtpHeaderCopy(ref rtpHeader, ref nGetData2);
                MediaList.Add(nGetData2);
                nal_size -= (UInt32)nFuPayloadSize;
                nal_offset += (UInt32)nFuPayloadSize;
            }

        }

        static void RtpHeaderCopy(ref RTP_STANDARD_HEADER_EX_ONVIF rtpHeader, ref byte[] src)
        {
            byte[] rtpbuf = new byte[nRtpHeaderSize];

            int size = System.Runtime.InteropServices.Marshal.SizeOf(typeof(RTP_STANDARD_HEADER_EX_ONVIF));
            IntPtr structPtr = System.Runtime.InteropServices.Marshal.AllocHGlobal(size);
            System.Runtime.InteropServices.Marshal.StructureToPtr(rtpHeader, structPtr, false);
            // Only the first 28 bytes of the marshaled layout are used; the payload already in src
            // stays as it is.
            System.Runtime.InteropServices.Marshal.Copy(structPtr, rtpbuf, 0, nRtpHeaderSize);
            System.Runtime.InteropServices.Marshal.FreeHGlobal(structPtr);

            Buffer.BlockCopy(rtpbuf, 0, src, 0, nRtpHeaderSize);

            // Offsets 2, 4 and 8 are sequence number, timestamp and SSRC; 16, 20 and 26 are
            // extension fields. All of them are put in network order, while bytes 0 and 1 are not
            // swapped.
            RtpUtil.ConvertEndian(ref src, 2, 2);
            RtpUtil.ConvertEndian(ref src, 4, 4);
            RtpUtil.ConvertEndian(ref src, 8, 4);
            RtpUtil.ConvertEndian(ref src, 16, 4);
            RtpUtil.ConvertEndian(ref src, 20, 4);
            RtpUtil.ConvertEndian(ref src, 26, 2);

            // Advanced after the header is written, so each packet keeps the number it was built
            // with and the next packet gets one more.
            rtpHeader.nSeqNumber += 1;
        }
    }
}
