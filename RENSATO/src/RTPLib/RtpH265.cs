/*
 * Packetizes one H.265 frame into RTP packets, in two variants: one with a plain 12-byte RTP
 * header, and one with a 28-byte header that adds a header extension carrying recording time, CSeq
 * and time zone values. Each variant scans the frame's raw bytes for 00 00 01 start codes to list
 * NAL units, then walks them in order. IDR units go out alone or fragmented, smaller units are
 * gathered into aggregation packets, and units of 1400 bytes or more are fragmented. Every packet
 * builder calls RtpHeaderCopy before adding its packet, which stamps the shared header and then
 * increments its sequence number, so packets are numbered in the order they are added. The caller
 * passes the sequence number by ref and gets back the next unused value, and the frame's final
 * packet carries the marker bit.
 */
using System;
using System.Collections.Generic;
using System.Runtime.InteropServices;
using mediaserver.weldelor.objects;
using mediaserver.weldelor.log;
using RENSATO.SSM.MediaServer.Library.DataCenter;

namespace RTPLib
{
    /// <summary>
    /// Builds packets with a 12-byte RTP header. All members are static, and the only state carried
    /// from packet to packet within a frame is the header struct passed by ref, whose sequence
    /// number advances per packet.
    /// </summary>
    public class RtpH265Standard
    {
        private static readonly Log log = Logs.GET(typeof(RtpH265Standard));

        /// <summary>
        /// Byte sizes of the packet parts; the builders add them up to size each packet array
        /// exactly.
        /// </summary>
        static readonly int nPayloadHeaderSize = 2;
        static readonly int nFuHeaderSize = 1;
        /// <summary>
        /// Payload budget per packet: non-IDR units shorter than this are aggregated, and fragments
        /// carry at most this many bytes of unit data, so a full fragment packet is 12 + 2 + 1 +
        /// 1400 = 1415 bytes.
        /// </summary>
        static readonly int nFuPayloadSize = 1400;
        /// <summary>
        /// Width of the big-endian length field written before each unit inside an aggregation
        /// packet.
        /// </summary>
        static readonly int nNalUnitLengthSize = 2;
        /// <summary>
        /// Only the first 12 bytes of the marshalled header struct are copied into each packet.
        /// </summary>
        static readonly int nRtpHeaderSize = 12;

        /// <summary>
        /// Turns the first frame of MedObj into an ordered list of complete RTP packets. nSeqNum
        /// supplies the first packet's sequence number and on return holds the one after the last
        /// used; for example, starting at 100 with 5 packets, they are numbered 100 to 104 and
        /// nSeqNum becomes 105.
        /// </summary>
        public static List<byte[]> GetH265(MEDIA MedObj, ref ushort nSeqNum)
        {
            // Only frames[0] is packetized here; any further frames in MedObj are not read.
            Frame frame = (Frame)MedObj.frames[0];
            List<byte[]> MediaList = new List<byte[]>();

            List<H265NALUnit> NalUnitList = GetNalUnitList(frame);
            // Small units not yet sent wait here until a larger unit, an IDR unit or the end of
            // the frame forces them out.
            List<H265NALUnit> AggregationNaluList = new List<H265NALUnit>();

            // One header struct serves every packet of the frame; builders take it by ref so each
            // sees the sequence number left by the previous packet.
            RTP_STANDARD_HEADER nRtpHeader = new RTP_STANDARD_HEADER();
            // First two header bytes: 0x80 is RTP version 2 with no padding, extension or CSRC,
            // and 0x62 (98) is the payload type; the marker bit in the second byte is set only
            // after all packets exist.
            nRtpHeader.nRTPHead = 0x80 | 0x62 << 8;
            nRtpHeader.nSeqNumber = nSeqNum;
            // Scaled by 90 for the RTP clock; for example, a frame time of 1000 gives 90000.
            nRtpHeader.nTimeStamp = frame.m_nTimeStamp * 90;
            // The media ID is used as the SSRC, so all packets of one media share a source
            // identifier.
            nRtpHeader.nSyncSrcID = MedObj.m_nMediaID;

            for (int network_index = 0; network_index < NalUnitList.Count; network_index++)
            {
                H265NALUnit nalUnit = NalUnitList[network_index];

                // IDR units never share a packet with other units; pending small units are flushed
                // first so packet order still follows frame order.
                switch (nalUnit.TYPE)
                {
                    case H265_NAL_UNIT_TYPE.NAL_IDR_W_RADL:
                    case H265_NAL_UNIT_TYPE.NAL_IDR_N_LP:
                        if (AggregationNaluList.Count > 0)
                        {
                            MakeAggregationRtpPkt(ref MediaList, frame, AggregationNaluList, ref nRtpHeader);
                            AggregationNaluList.Clear();
                        }

                        // An IDR of 1400 bytes or less goes into a single packet as is, its own
                        // NAL header acting as the payload header; only larger ones are
                        // fragmented.
                        if (nalUnit.Length > nFuPayloadSize)
                        {
                            MakeFragmentationRtpPkt(ref MediaList, frame, nalUnit, ref nRtpHeader);
                        }
                        else
                        {
                            MakeSingleRtpPkt(ref MediaList, frame, nalUnit, ref nRtpHeader);
                        }
                        // continue skips the size-based path below, so an IDR unit is never added
                        // to the aggregation list.
                        continue;

                    // These types, like any other non-IDR type, leave the switch and take the
                    // size-based path.
                    case H265_NAL_UNIT_TYPE.NAL_TRAIL_R:
                    case H265_NAL_UNIT_TYPE.NAL_VPS:
                    case H265_NAL_UNIT_TYPE.NAL_SPS:
                    case H265_NAL_UNIT_TYPE.NAL_PPS:
                    case H265_NAL_UNIT_TYPE.NAL_SEI_PREFIX:
                        break;

                    default:
                        break;
                }

                // Non-IDR units under 1400 bytes wait for aggregation; one of exactly 1400 bytes
                // takes the fragmentation path instead.
                if (nalUnit.Length < nFuPayloadSize)
                {
                    AggregationNaluList.Add(nalUnit);

                    // Reaching the last unit forces out whatever is pending; otherwise a flush
                    // happens only when an IDR or a large unit arrives.
                    if (network_index == (NalUnitList.Count - 1) && AggregationNaluList.Count > 0)
                    {
                        MakeAggregationRtpPkt(ref MediaList, frame, AggregationNaluList, ref nRtpHeader);
                        AggregationNaluList.Clear();
                    }
                }
                else
                {
                    // Pending units are sent before the large unit so sequence numbers follow
                    // frame order.
                    if (AggregationNaluList.Count > 0)
                    {
                        MakeAggregationRtpPkt(ref MediaList, frame, AggregationNaluList, ref nRtpHeader);
                        AggregationNaluList.Clear();
                    }

                    MakeFragmentationRtpPkt(ref MediaList, frame, nalUnit, ref nRtpHeader);
                }
            }

            // 마지막 패킷은 M bit 설정
            if (MediaList.Count > 0)
            {
                // Byte 1 holds the marker bit (0x80) beside the payload type, so ORing it marks
                // the frame's last packet; an empty list leaves nothing to mark.
                MediaList[MediaList.Count - 1][1] |= 0x80;
            }

            // RtpHeaderCopy advanced the header's number once per packet, so this hands the caller
            // the next unused sequence number.
            nSeqNum = nRtpHeader.nSeqNumber;

            return MediaList;
        }

        /// <summary>
        /// Lists the units of frame.raw by scanning for the three-byte 00 00 01 start code. Each
        /// unit starts at its 2-byte NAL header, three bytes past the code, and ends one byte
        /// before the next accepted start code, or at the frame's last byte. The frame must hold at
        /// least one accepted start code, because the final step indexes the last list entry.
        /// </summary>
        private static List<H265NALUnit> GetNalUnitList(Frame frame)
        {
            List<H265NALUnit> NalUnitList = new List<H265NALUnit>();
            // The loop stops four bytes short of the end so the reads at i + 3 and i + 4 stay
            // inside the frame.
            for (uint i = 0; i < frame.rawLength - 4; ++i)
            {
                if ((frame.raw[i + 0] == 0x00)
                    && (frame.raw[i + 1] == 0x00)
                    && (frame.raw[i + 2] == 0x01))
                {
                    #region "set Type of NAL Unit "
                    // The type is bits 1 to 6 of the first header byte; for example, a header byte
                    // of 0x26 gives (0x26 & 0x7E) >> 1 = 19, which H.265 assigns to IDR_W_RADL.
                    var type = (byte)((frame.raw[i + 3] & 0x7E) >> 1);

                    // Only types 0 to 40 open a new unit; a start code followed by a higher type
                    // stays inside the current unit's data.
                    if (type >= 0 && type <= 40)
                    {
                        var nalUnitHeader = new byte[2];

                        nalUnitHeader[0] = frame.raw[i + 3];
                        nalUnitHeader[1] = frame.raw[i + 4];

                        if (NalUnitList.Count == 0)
                        {
                            // End stays 0 until the next accepted start code, or the end of the
                            // frame, fills it in.
                            NalUnitList.Add(new H265NALUnit(i + 3, 0, (H265_NAL_UNIT_TYPE)type, nalUnitHeader));
                        }
                        else
                        {
                            // Closing the previous unit here keeps the units contiguous and
                            // non-overlapping in scan order.
                            NalUnitList[NalUnitList.Count - 1].End = i - 1;
                            NalUnitList.Add(new H265NALUnit(i + 3, 0, (H265_NAL_UNIT_TYPE)type, nalUnitHeader));
                        }
                    }
                    #endregion
                }
            }

            NalUnitList[NalUnitList.Count - 1].End = (uint)(frame.rawLength - 1);

            return NalUnitList;
        }

        /// <summary>
        /// Copies the whole unit, NAL header included, right after the 12-byte header; the header
        /// is written last, and that call also advances the sequence number.
        /// </summary>
        private static void MakeSingleRtpPkt(ref List<byte[]> MediaList, Frame frame, H265NALUnit nal, ref RTP_STANDARD_HEADER rtpHeader)
        {
            byte[] data = new byte[nRtpHeaderSize + nal.Length];

            Buffer.BlockCopy(frame.raw, (int)nal.Start, data, nRtpHeaderSize, (int)nal.Length);

            RtpHeaderCopy(ref rtpHeader, ref data);

            MediaList.Add(data);
        }

        /// <summary>
        /// Packs consecutive units into aggregation packets, starting a new group whenever the next
        /// unit would push the group's summed unit lengths past 1400; length fields and the payload
        /// header are not counted toward that limit. Each group is stored as (exclusive end index,
        /// summed length) under a rising key. Example: lengths 800, 500, 300 give (2, 1300) and (3,
        /// 300), so the packets are 12 + 2 + 2×2 + 1300 = 1318 and 12 + 2 + 2 + 300 = 316 bytes; a
        /// lone unit is still wrapped in aggregation format.
        /// </summary>
        private static void MakeAggregationRtpPkt(ref List<byte[]> MediaList, Frame frame, List<H265NALUnit> NalUnitList, ref RTP_STANDARD_HEADER rtpHeader)
        {
            uint nOffset = 0;
            uint key = 0;
            uint nPktSize = 0;
            Dictionary<uint, KeyValuePair<uint, uint>> packetList = new Dictionary<uint, KeyValuePair<uint, uint>>();

            foreach (H265NALUnit nal in NalUnitList)
            {
                if ((nPktSize + nal.Length) > nFuPayloadSize)
                {
                    packetList.Add(key, new KeyValuePair<uint, uint>((uint)nOffset, (uint)nPktSize));

                    nPktSize = 0;
                    key++;
                }

                nPktSize += nal.Length;
                // nOffset counts the units seen so far, so at each split it is the exclusive end
                // index of the group being closed.
                nOffset++;
            }

            // The final group is stored only when its total is at most 1400. If it is not, a warning
            // is logged and those trailing units are not sent.
            if (nPktSize <= nFuPayloadSize)
            {
                packetList.Add(key, new KeyValuePair<uint, uint>((uint)nOffset, (uint)nPktSize));
                key++;
            }
            else
            {
                log.warnf("RTPLib.RtpH265Standard.MakeAggregationRtpPkt : Packet Size[{0}] > {1}", nPktSize, nFuPayloadSize);
            }


            uint index_Start = 0;
            uint index_Last = 0;
            uint pkt_nalU = 0;


            // Each group's start is the previous group's end, so this walk depends on the groups
            // coming back in the order they were added.
            foreach (var verival in packetList)
            {
                index_Start = index_Last;
                index_Last = verival.Value.Key;
                pkt_nalU = verival.Value.Value;

                // Size is the RTP header, the payload header, one 2-byte length per unit in the
                // group, and the group's summed unit bytes.
                byte[] data = new byte[nRtpHeaderSize + nPayloadHeaderSize + nNalUnitLengthSize * (index_Last - index_Start) + pkt_nalU];

                byte[] PayloadHeader = new byte[nPayloadHeaderSize];
                byte[] NalUnitLength = new byte[nNalUnitLengthSize];

                int index_PorPkt = 0;

                Array.Clear(PayloadHeader, 0, nPayloadHeaderSize);
                Array.Clear(NalUnitLength, 0, nNalUnitLengthSize);

                // Aggregation packet type (48 << 1)
                PayloadHeader[0] = 0x00;
                PayloadHeader[0] += 96;//0x60;

                // TID = 1
                PayloadHeader[1] = 1;

                Buffer.BlockCopy(PayloadHeader, 0, data, nRtpHeaderSize, nPayloadHeaderSize);
                index_PorPkt = nRtpHeaderSize + nPayloadHeaderSize;

                //최초 Agregation에서의 Data파전을 담는 곳
                for (uint i = index_Start; i < index_Last; ++i)
                {
                    // Indexes refer to the list passed in, not to the frame's full unit list.
                    H265NALUnit nal = NalUnitList[(int)i];

                    // The length is written big-endian; for example, 1300 (0x514) becomes 0x05,
                    // 0x14.
                    NalUnitLength[0] = (byte)((nal.Length >> 8) & 0xff);
                    NalUnitLength[1] = (byte)(nal.Length & 0xff);

                    Buffer.BlockCopy(NalUnitLength, 0, data, index_PorPkt, nNalUnitLengthSize);
                    index_PorPkt += nNalUnitLengthSize;

                    // Each unit is copied whole, NAL header included, right after its length
                    // field.
                    Buffer.BlockCopy(frame.raw, (int)nal.Start, data, index_PorPkt, (int)nal.Length);
                    index_PorPkt += (int)nal.Length;

                    //Agregation으로 마지막 Data일경우 
                    if (i == index_Last - 1)
                    {
                        // The header is stamped once, after the group's last unit is copied, so
                        // each aggregation packet uses one sequence number.
                        RtpHeaderCopy(ref rtpHeader, ref data);
                        MediaList.Add(data);
                    }
                }
            }
        }

        /// <summary>
        /// Splits one large unit into FU packets of 1400 bytes each, plus a final shorter one; a
        /// unit that would fit in one FU is split into two halves instead. The
        /// unit's own 2-byte header is not copied into the payload; it is carried in the payload
        /// header and the FU type.
        /// </summary>
        private static void MakeFragmentationRtpPkt(ref List<byte[]> MediaList, Frame frame, H265NALUnit nal, ref RTP_STANDARD_HEADER rtpHeader)
        {
            // Unit data excludes the 2-byte header; for example, a 3000-byte unit leaves 2998
            // bytes, sent as fragments of 1400, 1400 and 198, each packet adding 15 header bytes.
            uint remainingNalUnitData = (uint)(nal.Length - 2);
            uint offsetNalUnitData = nal.StartNALUnitData;

            bool bStart = true;

            byte[] PayloadHeader = new byte[nPayloadHeaderSize];
            byte[] FuHeader = new byte[nFuHeaderSize];

            Array.Clear(FuHeader, 0, nFuHeaderSize);

            // PayloadHeader 수정 : Copy NalUnitHeader
            Array.Copy(nal.NalUnitHeader, PayloadHeader, nPayloadHeaderSize);

            // Keeps only the top (forbidden) bit of the first header byte and clears the rest
            // before putting type 49 in the type bits; the second header byte is kept unchanged.
            PayloadHeader[0] = (byte)(PayloadHeader[0] & 128);
            PayloadHeader[0] += 98; // FU type (49 << 1)
            PayloadHeader[1] = PayloadHeader[1];

            // FuHeader 구성 : Fragmentaiton Unit Type 설정
            FuHeader[0] = 0x00;
            // The FU header's low six bits carry the original unit type, which is at most 40 and
            // so fits; bit 7 is S (first fragment) and bit 6 is E (last fragment).
            FuHeader[0] = (byte)nal.TYPE;

            // 마지막 FU packet cycel
            while (true)
            {
                // After the first fragment, data shorter than 1400 bytes goes into the final packet. A remainder of exactly
                // 1400 is sent as a full middle packet, which leaves 0 bytes, so the last packet
                // then has an empty payload.
                if (remainingNalUnitData < nFuPayloadSize && !bStart)
                {
                    byte[] last_data = new byte[nRtpHeaderSize + nPayloadHeaderSize + nFuHeaderSize + remainingNalUnitData];

                    // S=1, E=1
                    if (bStart)
                    {
                        FuHeader[0] |= (byte)(0x3 << 6);
                        bStart = false;
                    }
                    else
                    {
                        // S=0
                        FuHeader[0] &= 0x7F;
                        // S=0, E=1
                        FuHeader[0] |= (0x1 << 6);
                    }

                    Buffer.BlockCopy(PayloadHeader,
                                         0,
                                         last_data,
                                         nRtpHeaderSize,
                                         nPayloadHeaderSize);

                    Buffer.BlockCopy(FuHeader,
                                            0,
                                            last_data,
                                            nRtpHeaderSize + nPayloadHeaderSize,
                                            nFuHeaderSize);

                    // The final fragment takes all remaining data, which is under 1400 bytes here.
                    Buffer.BlockCopy(frame.raw,
                                            (int)offsetNalUnitData,
                                            last_data,
                                            nRtpHeaderSize + nPayloadHeaderSize + nFuHeaderSize,
                                            (int)remainingNalUnitData);

                    RtpHeaderCopy(ref rtpHeader, ref last_data);

                    MediaList.Add(last_data);

                    break;
                }
                else   // FU(Fragmentaiton Unit) 처리
                {
                    // Data under 1400 bytes on the first pass is split in half so the unit still
                    // yields a start and an end fragment; for example, a 1400-byte non-IDR unit
                    // has 1398 data bytes, sent as 699 and 699, and with 1399 bytes the last
                    // fragment gets 700.
                    int nFragSize = (bStart && remainingNalUnitData < nFuPayloadSize) ? (int)(remainingNalUnitData / 2) : nFuPayloadSize;
                    byte[] data = new byte[nRtpHeaderSize + nPayloadHeaderSize + nFuHeaderSize + nFragSize];

                    // S=1, E=0
                    if (bStart)
                    {
                        // Sets S and clears E for the first fragment; bStart then turns false, so
                        // later passes take the middle or final branch.
                        FuHeader[0] |= (0x1 << 7);
                        FuHeader[0] &= 0xBF;

                        bStart = false;
                    }
                    else // S=0, E=0
                    {
                        // Middle fragments clear both S and E, keeping the type bits.
                        FuHeader[0] &= 0x3F;
                    }

                    Buffer.BlockCopy(PayloadHeader,
                                          0,
                                          data,
                                          nRtpHeaderSize,
                                          nPayloadHeaderSize);

                    Buffer.BlockCopy(FuHeader,
                                            0,
                                            data,
                                            nRtpHeaderSize + nPayloadHeaderSize,
                                            nFuHeaderSize);

                    Buffer.BlockCopy(frame.raw,
                                            (int)offsetNalUnitData,
                                            data,
                                            nRtpHeaderSize + nPayloadHeaderSize + nFuHeaderSize,
                                            nFragSize);

                    RtpHeaderCopy(ref rtpHeader, ref data);

                    MediaList.Add(data);

                    // Shrinking the remainder and advancing the source offset by the same amount
                    // keeps the next fragment contiguous with this one.
                    remainingNalUnitData -= (uint)nFragSize;
                    offsetNalUnitData += (uint)nFragSize;
                }
            }
        }

        /// <summary>
        /// Writes the header into the first 12 bytes of src and then advances the header's sequence
        /// number, so it is called exactly once per packet, after the packet array is allocated and
        /// before the packet is added to the list.
        /// </summary>
        private static void RtpHeaderCopy(ref RTP_STANDARD_HEADER rtpHeader, ref byte[] src)
        {
            byte[] pHeader = new byte[nRtpHeaderSize];

            // The struct is marshalled to unmanaged memory to get its byte layout; the buffer is
            // freed right after the copy.
            IntPtr ptr = Marshal.AllocHGlobal(Marshal.SizeOf(typeof(RTP_STANDARD_HEADER)));

            Marshal.StructureToPtr(rtpHeader, ptr, false);
            Marshal.Copy(ptr, pHeader, 0, nRtpHeaderSize);

            Marshal.FreeHGlobal(ptr);

            Buffer.BlockCopy(pHeader, 0, src, 0, nRtpHeaderSize);

            // The 2-byte sequence number at offset 2 and the 4-byte timestamp and SSRC at offsets
            // 4 and 8 go through RtpUtil.ConvertEndian; bytes 0 and 1 are single-byte header
            // fields and are left as is.
            RtpUtil.ConvertEndian(ref src, 2, 2);
            RtpUtil.ConvertEndian(ref src, 4, 4);
            RtpUtil.ConvertEndian(ref src, 8, 4);

            // seqnum이 자동으로 증가
            rtpHeader.nSeqNumber++;
        }
    }

    /// <summary>
    /// Same packetizing as RtpH265Standard, but every packet carries a 28-byte header: the 12-byte
    /// RTP header with the extension bit set, followed by an extension holding recording time, CSeq
    /// and time zone values. The extension values stay fixed for the whole frame; only the sequence
    /// number changes from packet to packet.
    /// </summary>
    public class RtpH265StandardRectime
    {
        private static readonly Log log = Logs.GET(typeof(RtpH265StandardRectime));

        static readonly int nPayloadHeaderSize = 2;
        static readonly int nFuHeaderSize = 1;
        static readonly int nFuPayloadSize = 1400;
        static readonly int nNalUnitLengthSize = 2;
        /// <summary>
        /// 28 bytes: 12 for the RTP header, 4 for the extension profile and length, and 12 for the
        /// extension data, so a full fragment packet is 28 + 2 + 1 + 1400 = 1431 bytes.
        /// </summary>
        static readonly int nRtpHeaderSize = 28;

        /// <summary>
        /// Like GetH265, but the extension fields depend on requireType; nSeqNum is read for the
        /// first packet and on return holds the next unused number.
        /// </summary>
        public static List<byte[]> GetH265_ONVIF(MEDIA MedObj, ref ushort nSeqNum, uint rectime, byte nPlayResCSeq, RTSP_REQUIRE_TYPE requireType, short nTimeZone)
        {
            Frame frame = (Frame)MedObj.frames[0];
            List<byte[]> MediaList = new List<byte[]>();

            List<H265NALUnit> NalUnitList = GetNalUnitList(frame);
            List<H265NALUnit> AggregationNaluList = new List<H265NALUnit>();

            RTP_STANDARD_HEADER_EX_ONVIF exHeader = new RTP_STANDARD_HEADER_EX_ONVIF();

            // 0x90 is 0x80 plus the X bit, telling receivers that a header extension follows the
            // 12 fixed bytes.
            exHeader.nRTPHead = 0x90 | 0x62 << 8;
            exHeader.nSeqNumber = nSeqNum;
            exHeader.nTimeStamp = frame.m_nTimeStamp * 90;
            exHeader.nSyncSrcID = MedObj.m_nMediaID;

            exHeader.bExtProfile = new byte[2];
            // Profile bytes by requireType: ONVIF gives 0xAB 0xAC, SUNAPI 0xAB 0xAD, SSM_MOBILE
            // 0x4D 0x47, and any other type 0x4D 0x48.
            exHeader.bExtProfile[0] = (requireType == RTSP_REQUIRE_TYPE.ONVIF || requireType == RTSP_REQUIRE_TYPE.SUNAPI) ? (byte)(0xAB) : (byte)(0x4D);
            exHeader.bExtProfile[1] = requireType == RTSP_REQUIRE_TYPE.SUNAPI ? (byte)(0xAD) : (requireType == RTSP_REQUIRE_TYPE.ONVIF ? (byte)(0xAC) : (requireType == RTSP_REQUIRE_TYPE.SSM_MOBILE) ? (byte)(0x47) : (byte)(0x48));

            // Offset 14, where the extension length sits in the standard layout, is not passed to
            // ConvertEndian; stored little-endian, 0x0300 reaches the wire as 00 03, which reads
            // as 3 words, matching the 12 extension bytes.
            exHeader.nExtLength = 0x0300;
            exHeader.nRecTime1 = rectime + RTP_DEF_VALUE.NTP_VALUE;
            // ONVIF and SUNAPI get 0 in the second time word and nPlayResCSeq in nCSeq; every
            // other type gets the frame time and a CSeq of 0.
            exHeader.nRecTime2 = (requireType == RTSP_REQUIRE_TYPE.ONVIF || requireType == RTSP_REQUIRE_TYPE.SUNAPI) ? 0 : frame.m_nTimeStamp;
            exHeader.nCSeq = (requireType == RTSP_REQUIRE_TYPE.ONVIF || requireType == RTSP_REQUIRE_TYPE.SUNAPI) ? nPlayResCSeq : (byte)0;

            // Time zone is 0 for ONVIF and SSM_CLIENT_SDK, and the caller's nTimeZone for every
            // other type, SUNAPI included.
            exHeader.TimeZone = (requireType == RTSP_REQUIRE_TYPE.ONVIF || requireType == RTSP_REQUIRE_TYPE.SSM_CLIENT_SDK) ? (short)0 : nTimeZone;

            // The unit loop matches GetH265's: IDR units go alone or fragmented, small units are
            // aggregated, and large units are fragmented.
            for (int network_index = 0; network_index < NalUnitList.Count; network_index++)
            {
                H265NALUnit nalUnit = NalUnitList[network_index];

                switch (nalUnit.TYPE)
                {
                    case H265_NAL_UNIT_TYPE.NAL_IDR_W_RADL:
                    case H265_NAL_UNIT_TYPE.NAL_IDR_N_LP:
                        if (AggregationNaluList.Count > 0)
                        {
                            MakeAggregationRtpPkt(ref MediaList, frame, AggregationNaluList, ref exHeader);
                            AggregationNaluList.Clear();
                        }

                        if (nalUnit.Length > nFuPayloadSize)
                        {
                            MakeFragmentationRtpPkt(ref MediaList, frame, nalUnit, ref exHeader);
                        }
                        else
                        {
                            MakeSingleRtpPkt(ref MediaList, frame, nalUnit, ref exHeader);
                        }
                        continue;

                    case H265_NAL_UNIT_TYPE.NAL_TRAIL_R:
                    case H265_NAL_UNIT_TYPE.NAL_VPS:
                    case H265_NAL_UNIT_TYPE.NAL_SPS:
                    case H265_NAL_UNIT_TYPE.NAL_PPS:
                    case H265_NAL_UNIT_TYPE.NAL_SEI_PREFIX:
                        break;

                    default:
                        break;
                }

                if (nalUnit.Length < nFuPayloadSize)
                {
                    AggregationNaluList.Add(nalUnit);

                    if (network_index == (NalUnitList.Count - 1) && AggregationNaluList.Count > 0)
                    {
                        MakeAggregationRtpPkt(ref MediaList, frame, AggregationNaluList, ref exHeader);
                        AggregationNaluList.Clear();
                    }
                }
                else
                {
                    if (AggregationNaluList.Count > 0)
                    {
                        MakeAggregationRtpPkt(ref MediaList, frame, AggregationNaluList, ref exHeader);
                        AggregationNaluList.Clear();
                    }

                    MakeFragmentationRtpPkt(ref MediaList, frame, nalUnit, ref exHeader);
                }
            }

            // 마지막 패킷은 M bit 설정
            if (MediaList.Count > 0)
            {
                // Marks the frame's last packet through the marker bit in byte 1, as GetH265 does.
                MediaList[MediaList.Count - 1][1] |= 0x80;
            }

            nSeqNum = exHeader.nSeqNumber;

            return MediaList;
        }

        /// <summary>
        /// Same start-code scan as the standard class, with the same need for at least one accepted
        /// start code in the frame.
        /// </summary>
        private static List<H265NALUnit> GetNalUnitList(Frame frame)
        {
            List<H265NALUnit> NalUnitList = new List<H265NALUnit>();
            for (uint i = 0; i < frame.rawLength - 4; ++i)
            {
                if ((frame.raw[i + 0] == 0x00)
                    && (frame.raw[i + 1] == 0x00)
                    && (frame.raw[i + 2] == 0x01))
                {
                    #region "set Type of NAL Unit "
                    var type = (byte)((frame.raw[i + 3] & 0x7E) >> 1);

                    if (type >= 0 && type <= 40)
                    {
                        var nalUnitHeader = new byte[2];

                        nalUnitHeader[0] = frame.raw[i + 3];
                        nalUnitHeader[1] = frame.raw[i + 4];

                        if (NalUnitList.Count == 0)
                        {
                            NalUnitList.Add(new H265NALUnit(i + 3, 0, (H265_NAL_UNIT_TYPE)type, nalUnitHeader));
                        }
                        else
                        {
                            NalUnitList[NalUnitList.Count - 1].End = i - 1;
                            NalUnitList.Add(new H265NALUnit(i + 3, 0, (H265_NAL_UNIT_TYPE)type, nalUnitHeader));
                        }
                    }
                    #endregion
                }
            }

            NalUnitList[NalUnitList.Count - 1].End = (uint)(frame.rawLength - 1);

            return NalUnitList;
        }

        /// <summary>
        /// Copies the whole unit, NAL header included, after the 28-byte header.
        /// </summary>
        private static void MakeSingleRtpPkt(ref List<byte[]> MediaList, Frame frame, H265NALUnit nal, ref RTP_STANDARD_HEADER_EX_ONVIF exHeader)
        {
            byte[] data = new byte[nRtpHeaderSize + nal.Length];

            Buffer.BlockCopy(frame.raw, (int)nal.Start, data, nRtpHeaderSize, (int)nal.Length);

            RtpHeaderCopy(ref exHeader, ref data);

            MediaList.Add(data);
        }

        /// <summary>
        /// Same grouping as the standard class; each aggregation packet is 16 bytes longer because
        /// of the larger header, e.g. 1334 instead of 1318 for the 800, 500, 300 example.
        /// </summary>
        private static void MakeAggregationRtpPkt(ref List<byte[]> MediaList, Frame frame, List<H265NALUnit> NalUnitList, ref RTP_STANDARD_HEADER_EX_ONVIF exHeader)
        {
            uint nOffset = 0;
            uint key = 0;
            uint nPktSize = 0;
            Dictionary<uint, KeyValuePair<uint, uint>> packetList = new Dictionary<uint, KeyValuePair<uint, uint>>();

            foreach (H265NALUnit nal in NalUnitList)
            {
                if ((nPktSize + nal.Length) > nFuPayloadSize)
                {
                    packetList.Add(key, new KeyValuePair<uint, uint>((uint)nOffset, (uint)nPktSize));

                    nPktSize = 0;
                    key++;
                }

                nPktSize += nal.Length;
                nOffset++;
            }

            // Each split restarts the sum at one unit's length, so only a single unit longer than
            // 1400 can leave the last group above the limit.
            if (nPktSize <= nFuPayloadSize)
            {
                packetList.Add(key, new KeyValuePair<uint, uint>((uint)nOffset, (uint)nPktSize));
                key++;
            }
            else
            {
                log.warnf("packet size: {0} > {1}", nPktSize, nFuPayloadSize);
            }


            uint index_Start = 0;
            uint index_Last = 0;
            uint pkt_nalU = 0;


            foreach (var verival in packetList)
            {
                index_Start = index_Last;
                index_Last = verival.Value.Key;
                pkt_nalU = verival.Value.Value;

                // Same size formula as the standard class, with 28 header bytes in front.
                byte[] data = new byte[nRtpHeaderSize + nPayloadHeaderSize + nNalUnitLengthSize * (index_Last - index_Start) + pkt_nalU];

                byte[] PayloadHeader = new byte[nPayloadHeaderSize];
                byte[] NalUnitLength = new byte[nNalUnitLengthSize];

                int index_PorPkt = 0;

                Array.Clear(PayloadHeader, 0, nPayloadHeaderSize);
                Array.Clear(NalUnitLength, 0, nNalUnitLengthSize);

                // Aggregation packet type (48 << 1)
                PayloadHeader[0] = 0x00;
                PayloadHeader[0] += 96;//0x60;

                // TID = 1
                PayloadHeader[1] = 1;

                Buffer.BlockCopy(PayloadHeader, 0, data, nRtpHeaderSize, nPayloadHeaderSize);
                index_PorPkt = nRtpHeaderSize + nPayloadHeaderSize;

                //최초 Agregation에서의 Data파전을 담는 곳
                for (uint i = index_Start; i < index_Last; ++i)
                {
                    H265NALUnit nal = NalUnitList[(int)i];

                    NalUnitLength[0] = (byte)((nal.Length >> 8) & 0xff);
                    NalUnitLength[1] = (byte)(nal.Length & 0xff);

                    Buffer.BlockCopy(NalUnitLength, 0, data, index_PorPkt, nNalUnitLengthSize);
                    index_PorPkt += nNalUnitLengthSize;

                    Buffer.BlockCopy(frame.raw, (int)nal.Start, data, index_PorPkt, (int)nal.Length);
                    index_PorPkt += (int)nal.Length;

                    //Agregation으로 마지막 Data일경우 
                    if (i == index_Last - 1)
                    {
                        // One header stamp per aggregation packet, after its last unit has been
                        // copied.
                        RtpHeaderCopy(ref exHeader, ref data);
                        MediaList.Add(data);
                    }
                }
            }
        }

        /// <summary>
        /// Same fragmentation as the standard class behind the 28-byte header: S on the first
        /// fragment, neither bit on middle ones, E on the last, and data under 1400 bytes split
        /// into two halves.
        /// </summary>
        private static void MakeFragmentationRtpPkt(ref List<byte[]> MediaList, Frame frame, H265NALUnit nal, ref RTP_STANDARD_HEADER_EX_ONVIF exHeader)
        {
            uint remainingNalUnitData = (uint)(nal.Length - 2);
            uint offsetNalUnitData = nal.StartNALUnitData;

            bool bStart = true;

            byte[] PayloadHeader = new byte[nPayloadHeaderSize];
            byte[] FuHeader = new byte[nFuHeaderSize];

            Array.Clear(FuHeader, 0, nFuHeaderSize);

            // PayloadHeader 수정 : Copy NalUnitHeader
            Array.Copy(nal.NalUnitHeader, PayloadHeader, nPayloadHeaderSize);

            PayloadHeader[0] = (byte)(PayloadHeader[0] & 128);
            PayloadHeader[0] += 98; // FU type (49 << 1)
            PayloadHeader[1] = PayloadHeader[1];

            // FuHeader 구성 : Fragmentaiton Unit Type 설정
            FuHeader[0] = 0x00;
            FuHeader[0] = (byte)nal.TYPE;

            // 마지막 FU packet cycel
            while (true)
            {
                // Reached only after the first fragment has gone out, so every fragmented unit
                // yields at least two packets.
                if (remainingNalUnitData < nFuPayloadSize && !bStart)
                {
                    byte[] last_data = new byte[nRtpHeaderSize + nPayloadHeaderSize + nFuHeaderSize + remainingNalUnitData];

                    // S=1, E=1
                    if (bStart)
                    {
                        FuHeader[0] |= (byte)(0x3 << 6);
                        bStart = false;
                    }
                    else
                    {
                        // S=0
                        FuHeader[0] &= 0x7F;
                        // S=0, E=1
                        FuHeader[0] |= (0x1 << 6);
                    }

                    Buffer.BlockCopy(PayloadHeader,
                                         0,
                                         last_data,
                                         nRtpHeaderSize,
                                         nPayloadHeaderSize);

                    Buffer.BlockCopy(FuHeader,
                                            0,
                                            last_data,
                                            nRtpHeaderSize + nPayloadHeaderSize,
                                            nFuHeaderSize);

                    Buffer.BlockCopy(frame.raw,
                                            (int)offsetNalUnitData,
                                            last_data,
                                            nRtpHeaderSize + nPayloadHeaderSize + nFuHeaderSize,
                                            (int)remainingNalUnitData);

                    RtpHeaderCopy(ref exHeader, ref last_data);

                    MediaList.Add(last_data);

                    break;
                }
                else   // FU(Fragmentaiton Unit) 처리
                {
                    // Half-split on the first pass when the data is under 1400 bytes, otherwise a
                    // full 1400-byte fragment.
                    int nFragSize = (bStart && remainingNalUnitData < nFuPayloadSize) ? (int)(remainingNalUnitData / 2) : nFuPayloadSize;
                    byte[] data = new byte[nRtpHeaderSize + nPayloadHeaderSize + nFuHeaderSize + nFragSize];

                    // S=1, E=0
                    if (bStart)
                    {
                        FuHeader[0] |= (0x1 << 7);
                        FuHeader[0] &= 0xBF;

                        bStart = false;
                    }
                    else // S=0, E=0
                    {
                        FuHeader[0] &= 0x3F;
                    }

                    Buffer.BlockCopy(PayloadHeader,
                                          0,
                                          data,
                                          nRtpHeaderSize,
                                          nPayloadHeaderSize);

                    Buffer.BlockCopy(FuHeader,
                                            0,
                                            data,
                                            nRtpHeaderSize + nPayloadHeaderSize,
                                            nFuHeaderSize);

                    Buffer.BlockCopy(frame.raw,
                                            (int)offsetNalUnitData,
                                            data,
                                            nRtpHeaderSize + nPayloadHeaderSize + nFuHeaderSize,
                                            nFragSize);

                    RtpHeaderCopy(ref exHeader, ref data);

                    MediaList.Add(data);

                    remainingNalUnitData -= (uint)nFragSize;
                    offsetNalUnitData += (uint)nFragSize;
                }
            }
        }

        /// <summary>
        /// Copies all 28 header bytes, then passes the multi-byte fields to ConvertEndian: sequence
        /// number, timestamp and SSRC as in the standard header, plus the 4-byte fields at offsets
        /// 16 and 20 and the 2-byte field at offset 26.
        /// </summary>
        private static void RtpHeaderCopy(ref RTP_STANDARD_HEADER_EX_ONVIF rtpHeader, ref byte[] src)
        {
            byte[] pHeader = new byte[nRtpHeaderSize];

            // Marshal.SizeOf sizes the unmanaged buffer from the struct, and only its first 28
            // bytes go into the packet.
            IntPtr ptr = Marshal.AllocHGlobal(Marshal.SizeOf(typeof(RTP_STANDARD_HEADER_EX_ONVIF)));

            Marshal.StructureToPtr(rtpHeader, ptr, false);
            Marshal.Copy(ptr, pHeader, 0, nRtpHeaderSize);

            Marshal.FreeHGlobal(ptr);

            Buffer.BlockCopy(pHeader, 0, src, 0, nRtpHeaderSize);

            RtpUtil.ConvertEndian(ref src, 2, 2);
            RtpUtil.ConvertEndian(ref src, 4, 4);
            RtpUtil.ConvertEndian(ref src, 8, 4);
            RtpUtil.ConvertEndian(ref src, 16, 4);
            RtpUtil.ConvertEndian(ref src, 20, 4);
            RtpUtil.ConvertEndian(ref src, 26, 2);
            
            // seqnum이 자동으로 증가
            rtpHeader.nSeqNumber++;
        }
    }
}
