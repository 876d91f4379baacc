/*
 * Packs one H.264 frame into RTP packets with a plain 12-byte header and no extension. GetH264
 * fills a header template and sends SPS, PPS and slice NAL units through MakeSpsRtpPkt, one whole
 * unit per packet, or through MakeSliceRtpPkt, which makes FU-A fragments. Every packet goes
 * through RtpHeaderCopy, which writes the header and then advances its sequence number. The
 * template is passed by ref all the way down, so numbers run on across packets and the next free
 * number returns through nSeqNum. Example: nSeqNum 100 with SPS, PPS and a 3000-byte IDR slice
 * gives 100, 101, then 102 to 104, and returns 105.
 */
using System;
using System.Collections.Generic;

using mediaserver.weldelor.objects;

namespace RTPLib
{
    public class RtpH264Standard
    {
        static readonly int nRtpHeaderSize = 12;
        static readonly int nFuIndicatorSize = 2;
        /// <summary>
        /// Fragmented packets are at most 12 + 2 + 1400 = 1414 bytes; a unit sent whole is at most
        /// 1400 bytes, so its packet is at most 1412.
        /// </summary>
        static readonly int nFuPayloadSize = 1400;

        public static List<byte[]> GetH264(MEDIA MedObj, ref ushort nSeqNum)
        {
            RENSATO.SSM.Libraries.DataStructure.VideoFrame frame = (RENSATO.SSM.Libraries.DataStructure.VideoFrame)(MedObj.frames[0]);
            List<byte[]> MediaList = new List<byte[]>();
            List<H264NALUnit> nalList = H264NALUnit.GetH264NalUnitList(frame);

            RTP_STANDARD_HEADER rtpHeader = new RTP_STANDARD_HEADER();
            // Marshaled little-endian, bytes 0 and 1 become 0x80 and 0x62: version 2, no
            // extension, payload type 98. RtpHeaderCopy does not swap them.
            rtpHeader.nRTPHead = 0x6280;
            rtpHeader.nSeqNumber = nSeqNum;
            // 90 kHz video clock, 90 ticks per millisecond; every packet of the frame shares this
            // timestamp.
            rtpHeader.nTimeStamp = frame.m_nTimeStamp * 90;
            rtpHeader.nSyncSrcID = MedObj.m_nMediaID;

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
                    // SEI and any other NAL type produce no packet.
                    case H264_NAL_TYPE.SEI:
                        break;
                    default:
                        break;
                }
            }

            //mark bit on
            if (MediaList.Count > 0)
            {
                // 0xe2 = 0x80 | 0x62 sets the marker bit over payload type 98 on the frame's last
                // packet.
                MediaList[MediaList.Count - 1][1] = 0xe2;
            }

            nSeqNum = rtpHeader.nSeqNumber;

            return MediaList;
        }

        static void MakeSpsRtpPkt(ref List<byte[]> MediaList, RENSATO.SSM.Libraries.DataStructure.VideoFrame frame, H264NALUnit nal, ref RTP_STANDARD_HEADER rtpHeader)
        {
            byte[] nGetData = new byte[nRtpHeaderSize + nal.Length];

            RtpHeaderCopy(ref rtpHeader, ref nGetData);
            Buffer.BlockCopy(frame.raw, (int)nal.Start, nGetData, nRtpHeaderSize, (int)nal.Length);
            MediaList.Add(nGetData);
        }

        /// <summary>
        /// FU-A fragmentation. A NAL unit that fits in one fragment is sent whole in a single
        /// packet instead. Otherwise the first fragment gets 0x80, middle fragments get 0, and the
        /// last gets 0x40.
        /// </summary>
        static void MakeSliceRtpPkt(ref List<byte[]> MediaList, RENSATO.SSM.Libraries.DataStructure.VideoFrame frame, H264NALUnit nal, ref RTP_STANDARD_HEADER rtpHeader)
        {
            // The NAL header byte is kept out of the fragment payloads because its bits travel in
            // the FU bytes. Example: a 2000-byte slice leaves 1999, cut into 1400 and 599.
            UInt32 nal_size = nal.Length - 1;
            UInt32 nal_offset = nal.Start + 1;
            bool bStart = true;
            byte[] bFU = new byte[2];
            while (true)
            {
                // The test is strict, so a remainder of exactly 1400 goes as a middle fragment and
                // is followed by an end fragment with no payload.
                if (nal_size < nFuPayloadSize)
                {
                    byte[] nGetData = new byte[nRtpHeaderSize + nFuIndicatorSize + nal_size];

                    if (bStart)
                    {
                        // Only on the first pass: the unit, header byte included, goes out as one
                        // single NAL packet.
                        MakeSpsRtpPkt(ref MediaList, frame, nal, ref rtpHeader);
                        return;
                    }
                    else
                    {
                        // Header byte 0x65 gives FU indicator 0x7c and end-fragment FU header
                        // 0x45.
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

        static void RtpHeaderCopy(ref RTP_STANDARD_HEADER rtpHeader, ref byte[] src)
        {
            byte[] rtpbuf = new byte[nRtpHeaderSize];

            int size = System.Runtime.InteropServices.Marshal.SizeOf(typeof(RTP_STANDARD_HEADER));
            IntPtr structPtr = System.Runtime.InteropServices.Marshal.AllocHGlobal(size);
            System.Runtime.InteropServices.Marshal.StructureToPtr(rtpHeader, structPtr, false);
            // Only the first 12 bytes of the marshaled layout are used; the payload after them in
            // src is untouched.
            System.Runtime.InteropServices.Marshal.Copy(structPtr, rtpbuf, 0, nRtpHeaderSize);
            System.Runtime.InteropServices.Marshal.FreeHGlobal(structPtr);

            Buffer.BlockCopy(rtpbuf, 0, src, 0, nRtpHeaderSize);

            // Sequence number, timestamp and SSRC are put in network order; bytes 0 and 1 stay as
            // marshaled.
            RtpUtil.ConvertEndian(ref src, 2, 2);
            RtpUtil.ConvertEndian(ref src, 4, 4);
            RtpUtil.ConvertEndian(ref src, 8, 4);

            // Incremented after writing, so each packet keeps the number it was built with; in the
            // default unchecked context 65535 wraps to 0.
            rtpHeader.nSeqNumber += 1;
        }
    }
}
