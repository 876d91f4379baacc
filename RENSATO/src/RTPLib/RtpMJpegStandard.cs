/*
 * Splits one JPEG video frame into RTP/JPEG (RFC 2435) packets, each returned as a byte array.
 * GetMJPEG first walks the JPEG marker segments with ParseJpegImage to find the sampling type, the
 * restart interval and where the scan data begins. It then rescans the same header bytes to fill
 * the 8-byte JPEG main header and the restart header, and to copy up to two 64-byte quantization
 * tables. Next it picks a packetizer: MakeRtpPkt when a restart interval is present,
 * MakeRtpPktType2 otherwise. Both emit a first packet that carries the 132-byte quantization
 * block, then scan-data fragments kept within a 1456-byte UDP budget, and they advance the
 * caller's sequence number once per packet.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Runtime.InteropServices;
using log4net.Core;
using RENSATO.SSM.Libraries.DataStructure;
using mediaserver.weldelor.log;
using mediaserver.weldelor.objects;

namespace RTPLib
{
    public class RtpMJpegStandard
    {
        private static readonly Log log = Logs.GET(typeof(RtpMJpegStandard));
        /// <summary>
        /// Packet budget: the 1456-byte datagram minus the 42 bytes counted as lower-layer headers
        /// leaves 1414 bytes (nRtpPackSize) for each whole RTP packet.
        /// </summary>
        static readonly int nUdpPackSize = 1456;
        static readonly int nUdpHeaderSize = 42;
        static readonly int nRtpHeaderSize = 12;
        static readonly int nRtpPackSize = nUdpPackSize - nUdpHeaderSize;
        static readonly int nJPEGHeaderSize = 12;
        /// <summary>
        /// 1456 - 42 - 12 - 12 = 1390 bytes of scan data per middle packet in MakeRtpPkt, after the
        /// RTP header and the 12 bytes of JPEG main plus restart headers.
        /// </summary>
        static readonly int nRtpPayloadSize = nUdpPackSize - nUdpHeaderSize - nRtpHeaderSize - nJPEGHeaderSize;

        /// <summary>
        /// MJPEG 구현에 필요한 모든 패킷을 생성하고 리스트에 담아서 리턴
        /// </summary>
        /// <param name="MedObj">전송 대상 비디오 프레임을 담은 미디어</param>
        /// <param name="nSeqNum">시퀀스 번호</param>
        /// <returns>MJPEG 구현에 필요한 패킷 리스트</returns>
        public static List<byte[]> GetMJPEG(MEDIA MedObj, ref UInt16 nSeqNum)
        {
            // Only the first frame of the media is packetized, and it must be a VideoFrame for the
            // cast to succeed.
            VideoFrame frame = (VideoFrame)MedObj.frames[0];

            //파일리스트 초기세팅
            List<byte[]> MediaList = new List<byte[]>();
            //전체길이: 80 + jpegHeader + payload              //
            //------------------------------------------       //
            //IP hdr:     20 raw bytes                         //
            //UDP hdr:     8 raw bytes                         //
            RTP_STANDARD_HEADER rtpHeader = new RTP_STANDARD_HEADER();
            //RTP V2 hdr: 12 bytes                        (12)          
            //======================================================
            JPEG_INFO jpegInfo = new JPEG_INFO();

            JPEG_MAIN_HEADER jpegMainHeader = new JPEG_MAIN_HEADER();
            // JpegMainHeaderCopy writes each packet's fragment offset into this array, so it must
            // exist before packetizing; every packet reuses the same 3-byte buffer.
            jpegMainHeader.nFragmentOffset = new byte[3];

            //JPEG Main Header: 8 bytes                        (20+8=28)

            JPEG_RESTART_MARKER_HEADER jpegRestartMarkerHeader = new JPEG_RESTART_MARKER_HEADER();           
            //JPEG Extension Header: 4 bytes                   (28+4=32)

            JPEG_QUANTIZATION_TABLE jpegQuantizationTable = new JPEG_QUANTIZATION_TABLE();
            // The 128 bytes hold two 64-byte 8-bit tables, the first at 0–63 and the second at
            // 64–127. ParseJpegImage must run before the next two calls because both bound their
            // scans by the headerSize it finds.
            jpegQuantizationTable.table = new byte[128];                        
            //JPEG Quantization Tables:132 or 1390 bytes       (32+ 132= 164)


            //JPEG 파일 개별 헤더 분석
            ParseJpegImage(frame, ref jpegInfo, ref jpegQuantizationTable);

            //1. JPEG Main 헤더 세팅
            SetParamsFromHeader(frame, jpegInfo, ref jpegMainHeader, ref jpegRestartMarkerHeader);

            //2. J인접한 JPEG 테이블 복사.
            SetQuantizationTable(frame, jpegInfo, ref jpegQuantizationTable);

            // Get the width and height values from decoded header.
            if (jpegMainHeader.nWidth == 0 || jpegMainHeader.nHeight == 0)
            {
                // Fallback for when the rescan found no SOF0–2 marker: it uses the dimensions
                // ParseJpegImage read, in 8-pixel units. The mask keeps the value in byte range,
                // e.g. width 1920 gives 240, while 2048 gives 256 & 0xff = 0.
                try
                {
                    jpegMainHeader.nWidth = Convert.ToByte(((jpegInfo.width >> 3) & 0xff));
                    jpegMainHeader.nHeight = Convert.ToByte(((jpegInfo.height >> 3) & 0xff));
                    log.warn("GetMJPEG : No Data Video Resolution Info In jpegMainHeader");
                }
                catch (Exception ex)
                {
                    log.exception("GetMJPEG : Conv Video Resolution jpegInfo->jpegMainHeader", ex);
                }
            }

            // RtpHeaderCopy applies ConvertEndian only to bytes 2–11, so this first field is
            // copied exactly as marshalled.
            rtpHeader.nRTPHead = 0x1A80;
            rtpHeader.nSeqNumber = nSeqNum;
            // The frame timestamp is scaled by 90, e.g. 40 becomes 3600; every packet of this
            // frame carries the same value.
            rtpHeader.nTimeStamp = frame.m_nTimeStamp * 90;
            // The media ID serves as the synchronization source for all packets of this media.
            rtpHeader.nSyncSrcID = (MedObj.m_nMediaID);

            // The type gets 0x40 added only when a DRI segment gave a nonzero interval, so frames
            // with restart markers take MakeRtpPkt with its 4-byte restart header, and the rest
            // take MakeRtpPktType2.
            if (jpegMainHeader.nType >= 64)
            {
                MakeRtpPkt(ref MediaList, frame, ref rtpHeader, jpegInfo, jpegMainHeader, jpegRestartMarkerHeader, jpegQuantizationTable);

            }
            else
            {
                MakeRtpPktType2(ref MediaList, frame, ref rtpHeader, jpegInfo, jpegMainHeader, jpegRestartMarkerHeader, jpegQuantizationTable);
            }
            // RtpHeaderCopy increments the sequence number once per packet, so the caller's
            // counter resumes after the last packet, e.g. starting at 100 with 5 packets it
            // returns 105.
            nSeqNum = (rtpHeader.nSeqNumber);

            if (MediaList.Count != 0)
            {
                // Only the final packet's second header byte is replaced with a fixed value. This
                // has to come after packetizing, since only then is the last packet known; an
                // empty list is left untouched.
                MediaList[MediaList.Count - 1][1] = 0x9A;
            }
            return MediaList;
        }

        /// <summary>
        /// JPEG 헤더 정보를 토대로 RTP/JPEG Payload를 헤더를 구성하기 위한 설정 값 추출
        /// </summary>
        private static void SetParamsFromHeader(VideoFrame frame, JPEG_INFO jpegInfo, ref JPEG_MAIN_HEADER jpegMainHeader, ref JPEG_RESTART_MARKER_HEADER jpegRestartMakerHeader)
        {

            // Q 255, which is at least 128, marks the quantization tables as sent in-band,
            // matching the 132-byte table block placed in each first packet.
            jpegMainHeader.nQ = 255;
            // Sets all 16 bits of the combined F/L/restart-count field.
            jpegRestartMakerHeader.nFLRestartCount = 0xFFFF;

            // The parsed sampling type (0 or 1) keeps its low bits, and 0x40 is added when a
            // restart interval exists, e.g. type 1 with DRI 40 gives 65.
            jpegMainHeader.nType = (byte)(jpegInfo.type | ((jpegInfo.dri != 0) ? 0x40 : 0));

            bool bFoundSof = false;

            // Scans frame.raw from index 0, bounded by jpegInfo.headerSize, so if ParseJpegImage
            // never reached SOS the loop is skipped and width and height stay 0.
            for (int i = 0; i < jpegInfo.headerSize && i + 1 < frame.raw.Length; i++)
            {
                // Matches SOF0, SOF1 or SOF2 when 8 bytes past the marker exist; a later match
                // overwrites an earlier one.
                if ((frame.raw[i] == 0xff && frame.raw[i + 1] == 0xc0 || (frame.raw[i] == 0xff && frame.raw[i + 1] == 0xc1) || (frame.raw[i] == 0xff && frame.raw[i + 1] == 0xc2)) && i + 8 < frame.raw.Length)
                { // Baseline
                    // Takes the 16-bit dimension divided by 8 and truncated to a byte, e.g. height
                    // bytes 0x01,0xE0 (480) give (0x20 | 0x1C) = 60.
                    jpegMainHeader.nHeight = (byte)((frame.raw[i + 5] << 5) | (frame.raw[i + 6] >> 3));
                    jpegMainHeader.nWidth = (byte)((frame.raw[i + 7] << 5) | (frame.raw[i + 8] >> 3));
                    bFoundSof = true;
                }
                if (frame.raw[i] == 0xff && frame.raw[i + 1] == 0xdd && i + 5 < frame.raw.Length)
                {
                    // Holds the same value ParseJpegImage stored in dri, assembled big-endian from
                    // the two bytes after the segment length, e.g. 0x00,0x28 gives 40.
                    jpegRestartMakerHeader.nRestartInterval = 0;
                    jpegRestartMakerHeader.nRestartInterval = ((UInt16)frame.raw[i + 4]);
                    jpegRestartMakerHeader.nRestartInterval = (UInt16)(jpegRestartMakerHeader.nRestartInterval << 8);
                    jpegRestartMakerHeader.nRestartInterval = (UInt16)(jpegRestartMakerHeader.nRestartInterval | frame.raw[i + 5]);
                }

                // Stopping at SOS keeps scan-data bytes that happen to look like markers from
                // being matched.
                if (frame.raw[i] == 0xff && frame.raw[i + 1] == 0xda)
                {
                    break;
                }
            }
        }

        /// <summary>
        /// Fills the 128-byte table from DQT segments. Each table goes to an offset of its
        /// destination id times its length, and the search stops once two tables are found, or one
        /// DQT holds both.
        /// </summary>
        private static void SetQuantizationTable(VideoFrame frame, JPEG_INFO jpegInfo, ref JPEG_QUANTIZATION_TABLE jpegQuantizationTable)
        {
            int nFind = 0;
            jpegQuantizationTable.length = 128;
            jpegQuantizationTable.precision = 0;
            // Stops 8 bytes short of headerSize, so only DQT markers inside the header region are
            // considered.
            for (int i = 0; i < jpegInfo.headerSize - 8 && i + 1 < frame.raw.Length; i++)
            {   // 5byte
                if (frame.raw[i] == 0xff && frame.raw[i + 1] == 0xdb)
                {
                    // Requires the full 64-byte table plus the byte after it to lie within the
                    // frame.
                    if (i + 5 + 64 >= frame.raw.Length)
                        break;
                    int nLength = ((frame.raw[i + 2] << 8) + frame.raw[i + 3]);
                    int n0Pq = (frame.raw[i + 4] & 0xf0) >> 4;
                    int n0TQ = frame.raw[i + 4] & 0x0f;
                    // For a lone 8-bit table the length 67 gives 64, so id 0 lands at 0 and id 1
                    // at 64. A DQT holding two tables has length 132, which gives 129.
                    int nLength0 = n0Pq == 1 ? (nLength - 3) * 2 : (nLength - 3);

                    // Skips any placement that would run past the 128-byte buffer, e.g. id 1 in a
                    // two-table segment (129 + 64 > 128) ends the search.
                    if (n0TQ * nLength0 < 0 || (n0TQ * nLength0 + 64) > jpegQuantizationTable.table.Length)
                        break;

                    Buffer.BlockCopy(frame.raw, i + 5, jpegQuantizationTable.table, n0TQ * nLength0, 64);  // QTable0
                    nFind++;

                    // In a combined DQT the byte right after the first table is the next table's
                    // precision/id byte; 0x01 means 8-bit table 1, whose 64 bytes are copied to
                    // offset 64.
                    if (frame.raw[i + 5 + 64] == 0x01 && i + 5 + 65 + 64 <= frame.raw.Length)
                    { // have QTABLE1,
                        Buffer.BlockCopy(frame.raw, i + 5 + 65, jpegQuantizationTable.table, 64, 64);  // QTable1
                        nFind += 2;
                    }
                    // Two separate DQTs each add 1, and a combined one adds 1 + 2, so either way
                    // the search ends once both tables are in.
                    if (nFind >= 2)
                        break;
                }
            }
        }

        /// <summary>
        /// Walks the JPEG marker segments in order. It records SOF0 geometry and sampling, the DRI
        /// interval, and on reaching SOS the scan length and header size. It returns false on any
        /// malformed segment or if SOS is never found.
        /// </summary>
        private static bool ParseJpegImage(VideoFrame frame, ref JPEG_INFO jpegInfo, ref JPEG_QUANTIZATION_TABLE jpegQuantizationTable)
        {
            jpegQuantizationTable.length = 128;
            jpegQuantizationTable.precision = 0;

            //frame.raw 첫번째 ff d8 검사(xaddhandler에서 1바이트 날림)
            int offset = 0;
            byte[] data;
            // When the frame does not start with 0xff, the last FF D8 within the first 128 bytes
            // becomes the start; with no match, offset stays 0 and the whole frame is copied.
            if (frame.raw[0] != 0xff)
            {
                for (int i = 0; i < 128 && i + 1 < frame.raw.Length; i++)
                {
                    if (frame.raw[i] == 0xff && frame.raw[i + 1] == 0xd8)
                    {
                        offset = i;
                    }
                }
                data = new byte[frame.raw.Length - offset];
                Buffer.BlockCopy(frame.raw, offset, data, 0, frame.raw.Length - offset);
            }
            else
                data = frame.raw;

            byte[] cTag = new byte[2];
            int nStart = 0;
            // This is the length of data, whether it is the trimmed copy or frame.raw itself.
            int nSize = frame.raw.Length - offset;
            int tableLen = 0;
            int nLengthTemp = 0;

            // Each pass reads one 2-byte marker; SOI, EOI and 0xFF 0xFF carry no length and
            // advance only those 2 bytes.
            while (nStart + 1 < nSize)
            {
                cTag[0] = data[nStart++];  // Must 0xff
                cTag[1] = data[nStart++];  // Marker

                // Anything other than 0xff where a marker is expected ends the parse with false.
                if (cTag[0] != 0xff)
                {
                    return false;
                }
                if ((cTag[1] != 0xff) && (cTag[1] != 0xd8) && (cTag[1] != 0xd9))
                {   // In case of Parameter
                    // nStart now points at the segment's 2-byte big-endian length, which counts
                    // itself but not the marker.
                    nLengthTemp = nStart;
                    if (nStart + 2 > nSize)
                    {
                        return false;
                    }
                    tableLen = (((int)data[nStart] << 8) + (int)data[nStart + 1]);       // Get Length (2Byte)
                    // Rejects lengths below 2 and segments running past the data, which also keeps
                    // the field reads below in bounds.
                    if (tableLen < 2 || nStart + tableLen > nSize)
                    {
                        return false;
                    }
                                                                                         // Temp Save
                    byte ucMarker = cTag[1];

                    switch (ucMarker)
                    {
                        // Only SOF0 is parsed here, and it needs at least 8 bytes: length,
                        // precision, height, width and component count.
                        case 0xc0:
                            if (tableLen < 8)
                            {
                                return false;
                            }
                            jpegInfo.precision = data[nLengthTemp + 2];
                            jpegInfo.height = (int)data[nLengthTemp + 3] << 8 | (int)data[nLengthTemp + 4];
                            jpegInfo.width = ((int)data[nLengthTemp + 5] << 8) + (int)data[nLengthTemp + 6];
                            jpegInfo.components = data[nLengthTemp + 7];
                            jpegInfo.luma_table = -1;
                            jpegInfo.chroma_table = -1;
                            // Each component entry is 3 bytes (id, sampling, table id), starting 8
                            // bytes after the length field.
                            for (int x = 0; x < jpegInfo.components; x++)
                            {
                                int pos = 8 + x * 3;
                                if (pos + 3 > tableLen)
                                {
                                    return false;
                                }
                                if (data[nLengthTemp + pos] == 0x01)
                                {
                                    // Component 1 must sample as H2V1 (0x21) or H2V2 (0x22); the
                                    // type becomes the low nibble minus 1, giving 0 or 1.
                                    if (data[nLengthTemp + pos + 1] != 0x21 && data[nLengthTemp + pos + 1] != 0x22)
                                    {
                                        Console.WriteLine("11");
                                        return false;
                                    }
                                    jpegInfo.type = (byte)((data[nLengthTemp + pos + 1] & 0xf) - 1);
                                    jpegInfo.luma_table = data[nLengthTemp + pos + 2];
                                }
                                else if (data[nLengthTemp + pos] == 0x02)
                                {
                                    if (data[nLengthTemp + pos + 1] != 0x11)
                                    {
                                        Console.WriteLine("22");
                                        return false;
                                    }
                                    // Components 2 and 3 must be 1x1, and the first table id seen
                                    // becomes chroma_table.
                                    if (jpegInfo.chroma_table == -1)
                                    {
                                        jpegInfo.chroma_table = data[nLengthTemp + pos + 2];
                                    }
                                }
                                else if (data[nLengthTemp + pos] == 0x03)
                                {
                                    if (data[nLengthTemp + pos + 1] != 0x11)
                                    {
                                        Console.WriteLine("33");
                                        return false;
                                    }
                                    if (jpegInfo.chroma_table == -1)
                                    {
                                        jpegInfo.chroma_table = data[nLengthTemp + pos + 2];
                                    }
                                }
                            }
                            break;

                        case (byte)0xda:  // SOS Scan Data
                            // The scan data runs from the end of the SOS segment to the end of
                            // data, e.g. size 10000 with the length field at 602 and length 12
                            // gives 9386.
                            jpegInfo.payloadLength = nSize - nStart - tableLen;  // SOI-Tag + SOS-Data
                            // Measured against frame.rawLength rather than the trimmed copy, so it
                            // is an offset into frame.raw that includes any skipped leading bytes,
                            // as the packetizers need.
                            jpegInfo.headerSize = frame.rawLength - jpegInfo.payloadLength;
                            return true;
                        case (byte)0xdd:
                            if (tableLen < 4)
                            {
                                return false;
                            }
                            // The restart interval is the big-endian pair after the length; a
                            // nonzero value later adds 0x40 to the type.
                            jpegInfo.dri = (short)((data[nLengthTemp + 2] << 8) + data[nLengthTemp + 3]);
                            break;
                        // These markers are not read; the nStart += tableLen below skips their
                        // contents.
                        case (byte)0xde:
                            break;
                        case (byte)0xdf:
                            break;

                        case (byte)0xe0:
                            break;
                        case (byte)0xe1:
                            break;
                        case (byte)0xe2:
                            break;
                        case (byte)0xe3:
                            break;
                        case (byte)0xe4:
                            break;
                        case (byte)0xe5:
                            break;
                        case (byte)0xe6:
                            break;
                        case (byte)0xe7:
                            break;
                        case (byte)0xe8:
                            break;
                        case (byte)0xe9:
                            break;
                        case (byte)0xea:
                            break;
                        case (byte)0xeb:
                            break;
                        case (byte)0xec:
                            break;
                        case (byte)0xed:
                            break;
                        case (byte)0xee:
                            break;
                        case (byte)0xef:
                            break;

                        case (byte)0xf0:
                            break;
                        case (byte)0xf1:
                            break;
                        case (byte)0xf2:
                            break;
                        case (byte)0xf3:
                            break;
                        case (byte)0xf4:
                            break;
                        case (byte)0xf5:
                            break;
                        case (byte)0xf6:
                            break;
                        case (byte)0xf7:
                            break;
                        case (byte)0xf8:
                            break;
                        case (byte)0xf9:
                            break;
                        case (byte)0xfa:
                            break;
                        case (byte)0xfb:
                            break;
                        case (byte)0xfc:
                            break;
                        case (byte)0xfd:
                            break;
                        case (byte)0xfe: break;
                        case (byte)0xff:
                            break;
                    }
                    nStart += tableLen;    // Next Tag addr.

                }   // if(data[nStart + 1] != SOI_TAG && EOI)
            }   //while(nStart < nSize)
            // The data ran out before any SOS marker.
            return false;
        }

        /// <summary>
        /// RTP사이즈(UDP 1456)를 넘어갈 경우 패킷 분할
        /// </summary>
        private static void MakeRtpPkt(ref List<byte[]> MediaList, VideoFrame frame, ref RTP_STANDARD_HEADER rtpHeader,
            JPEG_INFO jpegInfo, JPEG_MAIN_HEADER jpegMainHeader, JPEG_RESTART_MARKER_HEADER jpegRestartMarkerHeader, JPEG_QUANTIZATION_TABLE jpegQuantizationTable)
        {
            // Emits the first packet (RTP header, main header, restart header at 20, table block
            // at 24, data at 156), then 1390-byte middle packets, then a shorter last one. For
            // example, a payload of 4000 gives 1258, then 1390, then 1352.
            int nPayload = jpegInfo.payloadLength;
            int nFragOffset = 0;
            int nStart = jpegInfo.headerSize;
            Boolean bIsFirst = true;

            do
            {
                byte[] src = null;
                //첫번째 패킷은 Quantization Table이 있는 곳.....
                if (bIsFirst)
                {
                    // 1414 - 12 - 12 - 132 = 1258 data bytes, reduced if the frame has fewer bytes
                    // left.
                    int nFirstSize = Math.Min(nRtpPackSize - nRtpHeaderSize - nJPEGHeaderSize - 132, frame.raw.Length - nStart);
                    src = new byte[nRtpHeaderSize + nJPEGHeaderSize + 132 + nFirstSize];
                    RtpHeaderCopy(ref rtpHeader, ref src);
                    JpegMainHeaderCopy(jpegMainHeader, ref src, nFragOffset);
                    JpegRestartMarkerHeaderCopy(jpegRestartMarkerHeader, ref src, 20);
                    JpegQuantizationTableCopy(jpegQuantizationTable, ref src, 24);
                    Buffer.BlockCopy(frame.raw, nStart, src, (nRtpHeaderSize + nJPEGHeaderSize + 132), nFirstSize);
                    // The counters advance by the full 1258 even when fewer bytes were copied,
                    // which can leave nPayload negative so the loop ends after one packet.
                    nStart += (nRtpPackSize - nRtpHeaderSize - nJPEGHeaderSize - 132);
                    nPayload -= (nRtpPackSize - nRtpHeaderSize - nJPEGHeaderSize - 132);
                    nFragOffset += (nRtpPackSize - nRtpHeaderSize - nJPEGHeaderSize - 132);

                    bIsFirst = false;
                }
                //마지막 패킷....
                else if (nPayload < nRtpPayloadSize)
                {
                    // The last packet's data starts at 24, after the RTP, main and restart
                    // headers.
                    src = new byte[nPayload + nRtpHeaderSize + nJPEGHeaderSize];
                    RtpHeaderCopy(ref rtpHeader, ref src);
                    JpegMainHeaderCopy(jpegMainHeader, ref src, nFragOffset);
                    JpegRestartMarkerHeaderCopy(jpegRestartMarkerHeader, ref src, 20);
                    Buffer.BlockCopy(frame.raw, nStart, src, nRtpHeaderSize + nJPEGHeaderSize, nPayload);
                    // Since nPayload is below 1390, this drives it negative and ends the do-while;
                    // a remaining 0 still yields a packet with headers only.
                    nPayload -= nRtpPayloadSize;
                }
                //중간 패킷.........
                else
                {
                    // A middle packet is exactly 1414 bytes: 24 bytes of headers plus 1390 of
                    // data.
                    src = new byte[nRtpPackSize];
                    RtpHeaderCopy(ref rtpHeader, ref src);
                    JpegMainHeaderCopy(jpegMainHeader, ref src, nFragOffset);
                    JpegRestartMarkerHeaderCopy(jpegRestartMarkerHeader, ref src, 20);
                    Buffer.BlockCopy(frame.raw, nStart, src, nRtpHeaderSize + nJPEGHeaderSize, nRtpPayloadSize);
                    nStart += nRtpPayloadSize;
                    nFragOffset += nRtpPayloadSize;
                    nPayload -= nRtpPayloadSize;
                }
                MediaList.Add(src);


            } while (nPayload >= 0);


        }
        /// <summary>
        /// RTP 사이즈(UDP 1456)를 넘어갈 경우 패킷 분할
        /// Type2 Type 64보다 작은 경우에 대한 Type2 ..요규격서엔 132밖에 없음..넘어갈 경우 패킷 재구성함..
        /// </summary>
        private static void MakeRtpPktType2(ref List<byte[]> MediaList, VideoFrame frame, ref RTP_STANDARD_HEADER rtpHeader,
            JPEG_INFO jpegInfo, JPEG_MAIN_HEADER jpegMainHeader, JPEG_RESTART_MARKER_HEADER jpegRestartMarkerHeader, JPEG_QUANTIZATION_TABLE jpegQuantizationTable)
        {
            // This is the same loop as MakeRtpPkt but with no restart header: the table block sits
            // at 20, and the fragments are 1394 bytes. For example, a payload of 4000 gives 1262,
            // then 1394, then 1344.
            int nPayload = jpegInfo.payloadLength;
            int nFragOffset = 0;
            int nStart = jpegInfo.headerSize;
            Boolean bIsFirst = true;

            // The 8 bytes reserved after the RTP header hold the JPEG main header.
            int nRsvByteSize = 8;
            // 1456 - 42 - 12 - 8 = 1394 data bytes per middle packet.
            int nBufferSize = nUdpPackSize - nUdpHeaderSize - nRtpHeaderSize - nRsvByteSize;

            do
            {
                byte[] src = null;
                //첫번째 패킷은 Quantization Table이 있는 곳.....
                if (bIsFirst)
                {
                    // The first packet holds 1394 - 132 = 1262 data bytes, placed at 152 after the
                    // table block.
                    int nFirstSize = Math.Min(nBufferSize - 132, frame.raw.Length - nStart);
                    src = new byte[nRtpHeaderSize + nRsvByteSize + 132 + nFirstSize];
                    RtpHeaderCopy(ref rtpHeader, ref src);
                    JpegMainHeaderCopy(jpegMainHeader, ref src, nFragOffset);
                    JpegQuantizationTableCopy(jpegQuantizationTable, ref src, 20);
                    Buffer.BlockCopy(frame.raw, nStart, src, (nRtpHeaderSize + nRsvByteSize + 132), nFirstSize);
                    nStart += nBufferSize - 132;
                    nPayload -= (nBufferSize - 132);
                    nFragOffset += (nBufferSize - 132);
                    bIsFirst = false;
                }
                //마지막 패킷....
                else if (nPayload < nBufferSize)
                {
                    // The last packet's data is copied to offset 20, right after the main header.
                    src = new byte[nPayload + nRtpHeaderSize + nJPEGHeaderSize];
                    RtpHeaderCopy(ref rtpHeader, ref src);
                    JpegMainHeaderCopy(jpegMainHeader, ref src, nFragOffset);
                    Buffer.BlockCopy(frame.raw, nStart, src, nRtpHeaderSize + nRsvByteSize, nPayload);
                    // Since nPayload is below 1394, this makes it negative and ends the loop.
                    nPayload -= nBufferSize;
                }
                //중간 패킷.........
                else
                {
                    // A middle packet is 1414 bytes: 20 bytes of headers plus 1394 of data.
                    src = new byte[nRtpPackSize];
                    RtpHeaderCopy(ref rtpHeader, ref src);
                    JpegMainHeaderCopy(jpegMainHeader, ref src, nFragOffset);
                    Buffer.BlockCopy(frame.raw, nStart, src, nRtpHeaderSize + nRsvByteSize, nBufferSize);
                    nStart += nBufferSize;
                    nFragOffset += nBufferSize;
                    nPayload -= nBufferSize;
                }
                MediaList.Add(src);


            } while (nPayload >= 0);


        }
        //rtp header 카피
        private static void RtpHeaderCopy(ref RTP_STANDARD_HEADER rtpHeader, ref byte[] src)
        {
            // Marshals the header struct into unmanaged memory and copies its first 12 bytes into
            // src[0..11]. ConvertEndian is then applied to the 2-byte sequence at 2 and the 4-byte
            // fields at 4 and 8.
            byte[] buf = new byte[nRtpHeaderSize];
            IntPtr txPtr = Marshal.AllocHGlobal(Marshal.SizeOf(rtpHeader));
            Marshal.StructureToPtr(rtpHeader, txPtr, false);

            Marshal.Copy(txPtr, buf, 0, nRtpHeaderSize);
            Marshal.FreeHGlobal(txPtr);
            Buffer.BlockCopy(buf, 0, src, 0, nRtpHeaderSize);
            RtpUtil.ConvertEndian(ref src, 2, 2);
            RtpUtil.ConvertEndian(ref src, 4, 4);
            RtpUtil.ConvertEndian(ref src, 8, 4);
            // The header is passed by ref, so each packet gets the next sequence number, and
            // GetMJPEG reads the final value back.
            rtpHeader.nSeqNumber++;
        }
        //jpeg main header 카피
        private static void JpegMainHeaderCopy(JPEG_MAIN_HEADER mainHeader, ref byte[] src, int fragmentOffset)
        {

            // The low 3 bytes of the offset, as BitConverter orders them, are copied and then
            // passed to ConvertEndian over those 3 bytes.
            Buffer.BlockCopy(BitConverter.GetBytes(fragmentOffset), 0, mainHeader.nFragmentOffset, 0, 3);
            RtpUtil.ConvertEndian(ref mainHeader.nFragmentOffset, 0, 3);

            // This is the 8-byte main header at 12–19: type-specific, 3-byte offset, type, Q,
            // width/8, height/8.
            src[12] = mainHeader.nTypeSpec;
            src[13] = mainHeader.nFragmentOffset[0];
            src[14] = mainHeader.nFragmentOffset[1];
            src[15] = mainHeader.nFragmentOffset[2];
            src[16] = mainHeader.nType;
            src[17] = mainHeader.nQ;
            src[18] = mainHeader.nWidth;
            src[19] = mainHeader.nHeight;
        }

        //jpeg restart marker header 카피
        private static void JpegRestartMarkerHeaderCopy(JPEG_RESTART_MARKER_HEADER markerHeader, ref byte[] src, int start)
        {
            // Marshals the restart header, keeps its first 4 bytes, applies ConvertEndian to the
            // first 2, and writes them at start.
            byte[] buf = new byte[4];
            int nRestartMarkerHeaderSize = 4;
            IntPtr txPtr = Marshal.AllocHGlobal(Marshal.SizeOf(markerHeader));
            Marshal.StructureToPtr(markerHeader, txPtr, false);
            Marshal.Copy(txPtr, buf, 0, nRestartMarkerHeaderSize);
            Marshal.FreeHGlobal(txPtr);
            RtpUtil.ConvertEndian(ref buf, 0, 2);
            Buffer.BlockCopy(buf, 0, src, start, nRestartMarkerHeaderSize);

        }
        //jpeg quantization table 카피
        private static void JpegQuantizationTableCopy(JPEG_QUANTIZATION_TABLE quantizationTable, ref byte[] src, int start)
        {
            // The block is 132 bytes: MBZ, precision, a 2-byte length and 128 table bytes.
            int nQuantizationTableSize = 132;
            byte[] buf = new byte[nQuantizationTableSize];
            src[start] = quantizationTable.mbz;
            src[start + 1] = quantizationTable.precision;
            // tmp[1] is written before tmp[0], which puts the high byte first when BitConverter
            // uses little-endian order, e.g. 128 becomes 0x00,0x80.
            byte[] tmp = BitConverter.GetBytes(quantizationTable.length);
            src[start + 2] = tmp[1];
            src[start + 3] = tmp[0];


            // Copies all 128 table bytes, both tables, right after the 4-byte block header.
            for (int i = start + 4; i < start + nQuantizationTableSize; i++)
            {
                src[i] = quantizationTable.table[i - start - 4];
            }
        }
    }
}
