/*
 * Splits the first frame of the media object into RTP packets. GetH264 fills one header template
 * from the frame and walks the NAL units that H264NALUnit.GetH264NalUnitList finds. It hands each
 * kept unit either to MakeSpsRtpPkt, which sends the whole unit in one packet, or to
 * MakeSliceRtpPkt, which cuts it into FU-A fragments. Both builders call RtpHeaderCopy for every
 * packet, and RtpHeaderCopy stamps the next number from the shared per-SSRC table and writes the
 * marshaled header into the buffer's front. GetH264 then sets the marker on the last packet and
 * returns the list in send order.
 */
using System;
using System.Collections.Generic;

using mediaserver.weldelor.objects;
using RENSATO.SSM.Libraries.DataStructure;
using RENSATO.SSM.Libraries.DataStructure.Network;

namespace RTPLib {
    /// <summary>
    /// Packs H.264 frames with a 32-byte header and a 'Y''J' extension that carries the picture
    /// size, codec and record time. Each stream, keyed by its SSRC, keeps its own sequence counter,
    /// which is updated under a lock.
    /// </summary>
    public class RTPH264 {
        /// <summary>
        /// Copied into the template in GetH264, but RtpHeaderCopy overwrites the sequence number
        /// for every packet before marshaling.
        /// </summary>
        private static ushort s_seqNum = 0;
        private static readonly object s_seqLock = new object();
        /// <summary>
        /// Maps the SSRC (the media ID) to the last sequence number handed out for that stream; an
        /// entry is added on first use and only touched inside s_seqLock.
        /// </summary>
        private static readonly Dictionary<uint, ushort> s_seqNums = new Dictionary<uint, ushort>();
        private static readonly int nUdpPackSize = 1490;
        private static readonly int nRtpHeaderSize = 32;
        private static readonly int nRtpPackSize = RTPH264.nUdpPackSize - 34;
        private static readonly int nFuIndicatorSize = 2;
        /// <summary>
        /// Largest FU-A fragment payload: 32 + 2 + 1414 gives fragmented packets of at most 1448
        /// bytes.
        /// </summary>
        private static readonly int nFuPayloadSize = 1414;

        #region RTP_MAKE_PACKET
        public static List<byte[]> GetH264(MEDIA MedObj) {
            RENSATO.SSM.Libraries.DataStructure.VideoFrame frame = (VideoFrame)(MedObj.frames[0]);
            List<byte[]> MediaList = new List<byte[]>();
            List<H264NALUnit> nalList = H264NALUnit.GetH264NalUnitList(frame);

            RENSATO.SSM.Libraries.DataStructure.Network.CS_RTP_HEADER_PACKET rtpHeader = new RENSATO.SSM.Libraries.DataStructure.Network.CS_RTP_HEADER_PACKET();
            // Marshaled little-endian, this lands as bytes 0x90, 0x62: version 2 with the
            // extension bit set, then payload type 98. RtpHeaderCopy leaves these two bytes
            // unswapped.
            rtpHeader.nRTPHead = 0x6290;
            rtpHeader.nSeqNumber = RTPH264.s_seqNum;
            // The 90 kHz video clock is 90 ticks per millisecond; all packets of one frame share
            // the same timestamp. The record time goes in the extension.
            rtpHeader.nTimeStamp = frame.m_nTimeStamp * 90;
            rtpHeader.nSyncSrcID = MedObj.m_nMediaID;
            rtpHeader.bExtProfile = new byte[2];
            rtpHeader.bExtProfile[0] = (byte)'Y';
            rtpHeader.bExtProfile[1] = (byte)'J';
            // Lands as bytes 00 04, which reads in network order as 4 words: 12 fixed bytes + 4
            // extension-header bytes + 16 extension bytes = 32.
            rtpHeader.nExtLength = 0x0400;
            rtpHeader.nExtention1 = frame.m_nWidth;
            rtpHeader.nExtention2 = frame.m_nHeight;
            rtpHeader.nExtention3 = (UInt32)frame.m_nCodecType;
            rtpHeader.nExtention5 = CommUtil.ConvertSystemTimeToLocalTimeT(frame.m_tRecTime);
            rtpHeader.nExtention6 = (uint)frame.rawLength;

            // Counts the P slices in this frame so that only the first one is fragmented.
            int nSequence = 0;

            foreach (H264NALUnit nal in nalList) {
                switch (nal.TYPE) {
                    case H264_NAL_TYPE.SPS:
                        MakeSpsRtpPkt(ref MediaList, frame, nal, rtpHeader);
                        break;
                    case H264_NAL_TYPE.PPS:
                        MakeSpsRtpPkt(ref MediaList, frame, nal, rtpHeader);
                        break;
                    case H264_NAL_TYPE.I_SLICE:
                        MakeSliceRtpPkt(ref MediaList, frame, nal, rtpHeader);
                        break;
                    case H264_NAL_TYPE.P_SLICE:
                        // The first P slice goes through FU-A fragmentation; each later P slice of
                        // the same frame is sent whole in one packet, whatever its length.
                        if (nSequence == 0) {
                            MakeSliceRtpPkt(ref MediaList, frame, nal, rtpHeader);
                        } else {
                            MakeSpsRtpPkt(ref MediaList, frame, nal, rtpHeader);
                        }
                        nSequence++;
                        break;
                    // SEI and any other NAL type produce no packet.
                    case H264_NAL_TYPE.SEI:
                        break;
                    default:
                        break;
                }
            }

            //mark bit on
            if (MediaList.Count > 0) {
                // 0xe2 is 0x80 | 0x62: the marker bit over payload type 98, flagging the frame's
                // last packet.
                MediaList[MediaList.Count - 1][1] = 0xe2;
            }

            return MediaList;
        }

        static void MakeSpsRtpPkt(ref List<byte[]> MediaList, VideoFrame frame, H264NALUnit nal, CS_RTP_HEADER_PACKET rtpHeader) {
            // Single NAL packet: the unit, header byte included, follows the RTP header unchanged.
            byte[] nGetData = new byte[nRtpHeaderSize + nal.Length];

            RtpHeaderCopy(rtpHeader, ref nGetData);
            Buffer.BlockCopy(frame.raw, (int)nal.Start, nGetData, nRtpHeaderSize, (int)nal.Length);
            MediaList.Add(nGetData);
        }

        static void MakeSliceRtpPkt(ref List<byte[]> MediaList, VideoFrame frame, H264NALUnit nal, CS_RTP_HEADER_PACKET rtpHeader) {
            // The NAL header byte is left out of the payload because its bits travel in the two FU
            // bytes. Example: a 3000-byte slice leaves 2999 bytes, cut into 1414 + 1414 + 171.
            UInt32 nal_size = nal.Length - 1;
            UInt32 nal_offset = nal.Start + 1;
            bool bStart = true;
            byte[] bFU = new byte[2];
            while (true) {
                // The test is strict, so a remainder of exactly 1414 goes out as a middle fragment
                // followed by an end fragment with no payload. This branch also runs on the first
                // pass, so a short slice becomes one FU-A packet carrying only the end flag.
                if (nal_size < nFuPayloadSize) {
                    byte[] nGetData = new byte[nRtpHeaderSize + nFuIndicatorSize + nal_size];

                    // FU indicator keeps the F and NRI bits and sets type 28 (FU-A); the FU header
                    // keeps the original type plus 0x40, the end bit. Header byte 0x65 gives 0x7c
                    // and 0x45.
                    bFU[0] = (byte)((frame.raw[nal.Start]) & 0xe0 | 28);
                    bFU[1] = (byte)((frame.raw[nal.Start]) & 0x1f | 0x40);

                    Buffer.BlockCopy(bFU, 0, nGetData, nRtpHeaderSize, 2);
                    Buffer.BlockCopy(frame.raw, (int)nal_offset, nGetData, nRtpHeaderSize + nFuIndicatorSize, (int)nal_size);
                    RtpHeaderCopy(rtpHeader, ref nGetData);
                    MediaList.Add(nGetData);
                    return;
                }

                byte[] nGetData2 = new byte[nRtpHeaderSize + nFuIndicatorSize + nFuPayloadSize];


                // The start fragment adds 0x80 and middle fragments carry only the type; with
                // header 0x65 that is 0x85, then 0x05.
                if (bStart) {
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
                RtpHeaderCopy(rtpHeader, ref nGetData2);
                MediaList.Add(nGetData2);
                nal_size -= (UInt32)nFuPayloadSize;
                nal_offset += (UInt32)nFuPayloadSize;
            }

        }

        /// <summary>
        /// Increments the stream's own counter before it marshals the header, so the first packet
        /// of each stream carries 1, not 0.
        /// </summary>
        static void RtpHeaderCopy(CS_RTP_HEADER_PACKET rtpHeader, ref Byte[] src) {
            byte[] rtpbuf = new byte[RTPH264.nRtpHeaderSize];

            // The read, increment and store happen as one step under the lock, so concurrent calls
            // for one SSRC never get the same number; in the default unchecked context 65535 wraps
            // to 0.
            lock (RTPH264.s_seqLock) {
                ushort seq;
                RTPH264.s_seqNums.TryGetValue(rtpHeader.nSyncSrcID, out seq);
                seq++;
                RTPH264.s_seqNums[rtpHeader.nSyncSrcID] = seq;
                rtpHeader.nSeqNumber = seq;
            }

            // Marshals the header to its unmanaged layout and keeps the first 32 bytes; the
            // payload after byte 32 in src is untouched, so it does not matter whether the payload
            // is copied before or after.
            int size = System.Runtime.InteropServices.Marshal.SizeOf(typeof(RENSATO.SSM.Libraries.DataStructure.Network.CS_RTP_HEADER_PACKET));
            IntPtr structPtr = System.Runtime.InteropServices.Marshal.AllocHGlobal(size);
            System.Runtime.InteropServices.Marshal.StructureToPtr(rtpHeader, structPtr, false);
            System.Runtime.InteropServices.Marshal.Copy(structPtr, rtpbuf, 0, RTPH264.nRtpHeaderSize);
            System.Runtime.InteropServices.Marshal.FreeHGlobal(structPtr);

            Buffer.BlockCopy(rtpbuf, 0, src, 0, RTPH264.nRtpHeaderSize);

            // The sequence number, timestamp and SSRC are swapped to network order. The
            // extension fields are written in host byte order.
            byte temp = src[2];
            // The sequence number is swapped by hand here; RtpUtil.ConvertEndian handles the
            // 4-byte timestamp at offset 4 and the SSRC at offset 8.
            src[2] = src[3];
            src[3] = temp;
            RtpUtil.ConvertEndian(ref src, 4, 4);
            RtpUtil.ConvertEndian(ref src, 8, 4);
        }
        #endregion
    }
}
