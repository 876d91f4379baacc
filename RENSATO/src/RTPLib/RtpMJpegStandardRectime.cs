/*
 * Turns one JPEG frame into a list of RTP packets in the RTP JPEG payload format. Each packet
 * starts with a 28-byte header: the 12-byte standard RTP header followed by a 16-byte extension
 * carrying recording times, CSeq and time zone. GetMJPEG_ONVIF parses the JPEG markers to find the
 * sampling type, the restart interval and where entropy-coded data begins. It then reads size,
 * restart interval and quantization tables from the header bytes and fills the RTP header
 * according to the request type. One of two splitters, chosen by whether a restart interval is
 * present, cuts the data into 1414-byte packets plus a final one sized to the remainder, with the
 * quantization block only in the first. Each header copy advances the shared sequence number,
 * which is returned through nSeqNum, and the last packet gets the marker bit.
 */
namespace RTPLib
{
    using mediaserver.weldelor.objects;
    using System;
    using System.Collections.Generic;
    using System.Runtime.InteropServices;

    public class RtpMJpegStandardRectime
    {
        private static readonly int nExtensionHeaderSize = 16;
        /// <summary>
        /// A UDP budget of 1456 bytes minus nUdpHeaderSize (42) leaves 1414 bytes per RTP packet.
        /// </summary>
        private static readonly int nUdpPackSize = 0x5b0;
        private static readonly int nUdpHeaderSize = 0x2a;
        /// <summary>
        /// 28 bytes: the 12-byte standard RTP header plus the 16-byte extension laid out in
        /// RTP_STANDARD_HEADER_EX_ONVIF.
        /// </summary>
        private static readonly int nRtpHeaderSize = 12 + nExtensionHeaderSize;
        private static readonly int nJpegMainHeaderSize = 8;
        private static readonly int nJpegRestartMarkerHeaderSize = 4;
        private static readonly int nRtpPackSize = nUdpPackSize - nUdpHeaderSize;
        private static readonly int nJPEGHeaderSize = nJpegMainHeaderSize + nJpegRestartMarkerHeaderSize;
        /// <summary>
        /// 132 bytes: a 4-byte quantization header (mbz, precision, 16-bit length) plus 128 bytes
        /// holding two 64-entry tables.
        /// </summary>
        private static readonly int nJpegQuantizationTableSize = 0x84;
        /// <summary>
        /// 1414 - 28 - 12 = 1374 bytes of entropy-coded data per packet when both JPEG headers are
        /// present.
        /// </summary>
        private static readonly int nRtpPayloadSize = ((nUdpPackSize - nUdpHeaderSize) - nRtpHeaderSize) - nJPEGHeaderSize;
        private static readonly int nLast = ((nUdpPackSize - nUdpHeaderSize) - nRtpHeaderSize) - nJPEGHeaderSize;

        /// <summary>
        /// Only frames[0] is packetized. nSeqNum is read as the first packet's sequence number and
        /// written back as the next unused one, so consecutive calls continue the numbering.
        /// </summary>
        public static List<byte[]> GetMJPEG_ONVIF(MEDIA MedObj, ref ushort nSeqNum, uint rectime, byte nPlayResCSeq, RENSATO.SSM.MediaServer.Library.DataCenter.RTSP_REQUIRE_TYPE requireType, short nTimeZone)
        {
            RENSATO.SSM.Libraries.DataStructure.VideoFrame frame = (RENSATO.SSM.Libraries.DataStructure.VideoFrame)MedObj.frames[0];
            List<byte[]> list = new List<byte[]>();
            JPEG_INFO pjpegInfo = new JPEG_INFO();
                      
            JPEG_MAIN_HEADER structure = new JPEG_MAIN_HEADER
            {
                nFragmentOffset = new byte[3]
            };

            JPEG_RESTART_MARKER_HEADER pmQuantizationTable = new JPEG_RESTART_MARKER_HEADER();
            JPEG_QUANTIZATION_TABLE jpeg_QUANTIZATION_TABLE2 = new JPEG_QUANTIZATION_TABLE
            {
                table = new byte[0x80]
            };
            // The order matters. ParseJpegImage fills type, dri and headerSize, which the next two
            // calls need to set the main header type and to bound their scans of the header bytes.
            ParseJpegImage(frame, ref pjpegInfo, ref jpeg_QUANTIZATION_TABLE2);
            SetParamsFromHeader(frame, pjpegInfo, ref structure, ref pmQuantizationTable);
            SetQuantizationTable(frame, pjpegInfo, ref jpeg_QUANTIZATION_TABLE2);

            RTP_STANDARD_HEADER_EX_ONVIF structure2 = new RTP_STANDARD_HEADER_EX_ONVIF();
            // On a little-endian host this marshals to 0x90 0x1A and is not byte-swapped later:
            // version 2 with the extension bit set, payload type 26, marker clear.
            structure2.nRTPHead = (ushort) ((26 << 8) + 0x90);
            structure2.nSeqNumber = nSeqNum;
            // Scales the frame timestamp by 90, e.g. 1000 becomes 90000.
            structure2.nTimeStamp = frame.m_nTimeStamp * 90;
            structure2.nSyncSrcID = MedObj.m_nMediaID;
            structure2.bExtProfile = new byte[2];
            // The two profile bytes depend on the request type. ONVIF and SUNAPI share one first
            // byte and differ in the second. SSM_MOBILE and every other type share the other first
            // byte and get their own second bytes.
            if ((requireType == RENSATO.SSM.MediaServer.Library.DataCenter.RTSP_REQUIRE_TYPE.ONVIF) || (requireType == RENSATO.SSM.MediaServer.Library.DataCenter.RTSP_REQUIRE_TYPE.SUNAPI))
            {
                structure2.bExtProfile[0] = 0xab;
            }
            else
            {
                structure2.bExtProfile[0] = 0x4d;
            }
            switch (requireType)
            {
                case RENSATO.SSM.MediaServer.Library.DataCenter.RTSP_REQUIRE_TYPE.ONVIF:
                    structure2.bExtProfile[1] = 0xac;
                    break;

                case RENSATO.SSM.MediaServer.Library.DataCenter.RTSP_REQUIRE_TYPE.SUNAPI:
                    structure2.bExtProfile[1] = 0xad;
                    break;

                case RENSATO.SSM.MediaServer.Library.DataCenter.RTSP_REQUIRE_TYPE.SSM_MOBILE:
                    structure2.bExtProfile[1] = 0x47;
                    break;

                default:
                    structure2.bExtProfile[1] = 0x48;
                    break;
            }
            // This field is not byte-swapped in RtpHeaderCopy, so 0x300 goes out as 00 03: three
            // 32-bit words, the 12 extension bytes after the profile and length.
            structure2.nExtLength = 0x300;
            structure2.nRecTime1 = rectime + RTP_DEF_VALUE.NTP_VALUE;
            // ONVIF and SUNAPI send zero as the second time and nPlayResCSeq as CSeq. Other types
            // send the frame timestamp and a zero CSeq. The time zone is zeroed only for ONVIF and
            // SSM_CLIENT_SDK.
            if ((requireType == RENSATO.SSM.MediaServer.Library.DataCenter.RTSP_REQUIRE_TYPE.ONVIF) || (requireType == RENSATO.SSM.MediaServer.Library.DataCenter.RTSP_REQUIRE_TYPE.SUNAPI))
            {
                structure2.nRecTime2 = 0;
            }
            else
            {
                structure2.nRecTime2 = frame.m_nTimeStamp;
            }
            if ((requireType == RENSATO.SSM.MediaServer.Library.DataCenter.RTSP_REQUIRE_TYPE.ONVIF) || (requireType == RENSATO.SSM.MediaServer.Library.DataCenter.RTSP_REQUIRE_TYPE.SUNAPI))
            {
                structure2.nCSeq = nPlayResCSeq;
            }
            else
            {
                structure2.nCSeq = 0;
            }
            if ((requireType == RENSATO.SSM.MediaServer.Library.DataCenter.RTSP_REQUIRE_TYPE.ONVIF) || (requireType == RENSATO.SSM.MediaServer.Library.DataCenter.RTSP_REQUIRE_TYPE.SSM_CLIENT_SDK))
            {
                structure2.TimeZone = 0;
            }
            else
            {
                structure2.TimeZone = nTimeZone;
            }
            // nType has 0x40 set exactly when the JPEG declared a nonzero restart interval. Only
            // this path adds the 4-byte restart marker header to each packet.
            if (structure.nType >= 0x40)
            {
                MakeRtpPkt(ref list, frame, ref structure2, pjpegInfo, structure, pmQuantizationTable, jpeg_QUANTIZATION_TABLE2);
            }
            else
            {
                MakeRtpPktType2(ref list, frame, ref structure2, pjpegInfo, structure, pmQuantizationTable, jpeg_QUANTIZATION_TABLE2);
            }

            // RtpHeaderCopy advanced the sequence number once per packet, so this hands the next
            // number back to the caller.
            nSeqNum = structure2.nSeqNumber;

            if (list.Count > 0)
            {
                // Byte 1 of the RTP header is 0x1A; 0x9A adds the marker bit to flag the frame's
                // last packet.
                list[list.Count - 1][1] = 0x9a;
            }
            return list;
        }

        /// <summary>
        /// Scans the header bytes up to jpegInfo.headerSize, stopping at the start-of-scan marker
        /// FF DA. It takes the size from SOF0 (FF C0) and the restart interval from DRI (FF DD).
        /// With headerSize 0 nothing is scanned and width and height stay 0.
        /// </summary>
        private static void SetParamsFromHeader(RENSATO.SSM.Libraries.DataStructure.VideoFrame frame, JPEG_INFO jpegInfo, ref JPEG_MAIN_HEADER jpegMainHeader, ref JPEG_RESTART_MARKER_HEADER jpegRestartMakerHeader)
        {
            // A Q of 255 is at or above 128, which in the RTP JPEG format means quantization
            // tables travel in the packet, as the first packet does here. 0xffff sets every bit of
            // the restart flags-and-count field.
            jpegMainHeader.nQ = 0xff;
            jpegRestartMakerHeader.nFLRestartCount = 0xffff;
            // Type is 0 or 1 from ParseJpegImage; adding 0x40 marks the restart-marker variant,
            // e.g. type 1 with a DRI gives 65.
            jpegMainHeader.nType = (byte)(jpegInfo.type | ((jpegInfo.dri != 0) ? 0x40 : 0));
            bool flag = false;
            int headerSize = jpegInfo.headerSize;
            int index = 0;
            while ((index < headerSize) && ((index + 1) < frame.raw.Length))
            {
                if ((frame.raw[index] == 0xff) && (frame.raw[index + 1] == 0xc0) && ((index + 8) < frame.raw.Length))
                {
                    // Width and height are stored in 8-pixel units. Height 480 (bytes 01 E0) gives
                    // (1<<5)|(0xE0>>3) = 32+28 = 60. The byte cast keeps only the low 8 bits, so
                    // sizes of 2048 or more do not fit.
                    jpegMainHeader.nHeight = (byte) ((frame.raw[index + 5] << 5) | (((byte)(frame.raw[index + 6] & 0xf8)) >> 3));
                    jpegMainHeader.nWidth = (byte) ((frame.raw[index + 7] << 5) | (((byte)(frame.raw[index + 8] & 0xf8)) >> 3));
                    flag = true;
                }
                if ((frame.raw[index] == 0xff) && (frame.raw[index + 1] == 0xdd) && ((index + 5) < frame.raw.Length))
                {
                    jpegRestartMakerHeader.nRestartInterval = 0;
                    // The restart interval is the big-endian 16-bit value after the 2-byte segment
                    // length.
                    jpegRestartMakerHeader.nRestartInterval = frame.raw[index + 4];
                    jpegRestartMakerHeader.nRestartInterval = (ushort) (jpegRestartMakerHeader.nRestartInterval << 8);
                    jpegRestartMakerHeader.nRestartInterval = (ushort) (jpegRestartMakerHeader.nRestartInterval | frame.raw[index + 5]);
                }
                if ((frame.raw[index] == 0xff) && (frame.raw[index + 1] == 0xda))
                {
                    return;
                }
                index++;
            }
        }

        /// <summary>
        /// Copies up to two 64-byte tables from DQT segments (FF DB) into the 128-byte table,
        /// placing table id N at N times the table size. Two separate 67-byte segments for ids 0
        /// and 1 land at offsets 0 and 64. A single 132-byte segment holding both copies id 0 to
        /// offset 0, then finds the following table byte equal to 1 and copies that table to 64.
        /// </summary>
        private static void SetQuantizationTable(RENSATO.SSM.Libraries.DataStructure.VideoFrame frame, JPEG_INFO jpegInfo, ref JPEG_QUANTIZATION_TABLE jpegQuantizationTable)
        {
            int num = 0;
            jpegQuantizationTable.length = 0x80;
            jpegQuantizationTable.precision = 0;
            int headerSize = jpegInfo.headerSize;
            int index = 0;
            // Scanning ends after two tables, at the first out-of-range copy, or 8 bytes before
            // the end of the header.
            while ((index < (headerSize - 8)) && ((index + 4) < frame.raw.Length))
            {
                if ((frame.raw[index] == 0xff) && (frame.raw[index + 1] == 0xdb))
                {
                    int num4 = (frame.raw[index + 2] << 8) | frame.raw[index + 3];
                    int num5 = (((byte)(frame.raw[index + 4] & 240)) >> 4) & 15;
                    int num6 = (int)((byte)(frame.raw[index + 4] & 15)) & 15;
                    // The table size is the segment length minus its 2 length bytes and 1
                    // precision/id byte, doubled when the precision nibble is 1. Length 67 gives
                    // 64.
                    int num7 = (num5 == 1) ? ((num4 - 3) * 2) : (num4 - 3);
                    if (((num6 * num7) < 0) || (((num6 * num7) + 0x40) > jpegQuantizationTable.table.Length) || (((index + 5) + 0x40) >= frame.raw.Length))
                    {
                        return;
                    }
                    Buffer.BlockCopy(frame.raw, index + 5, jpegQuantizationTable.table, num6 * num7, 0x40);
                    num++;
                    // A byte of 1 right after the first 64 entries is read as the header of a
                    // second table with id 1 in the same segment. num then reaches at least 2, so
                    // the loop ends.
                    if (frame.raw[(index + 5) + 0x40] == 1)
                    {
                        if ((((index + 5) + 0x41) + 0x40) > frame.raw.Length)
                        {
                            return;
                        }
                        Buffer.BlockCopy(frame.raw, (index + 5) + 0x41, jpegQuantizationTable.table, 0x40, 0x40);
                        num += 2;
                    }
                    if (num >= 2)
                    {
                        return;
                    }
                }
                index++;
            }
        }

        /// <summary>
        /// Walks the JPEG marker segments from SOI, skipping each by its big-endian length. It
        /// returns true on reaching SOS (FF DA), with headerSize and payloadLength set. It returns
        /// false for a non-FF byte where a marker should be, a segment running past the end, a
        /// short DRI or SOF0, or unsupported sampling. Quantization tables are copied later by
        /// SetQuantizationTable.
        /// </summary>
        private static bool ParseJpegImage(RENSATO.SSM.Libraries.DataStructure.VideoFrame frame, ref JPEG_INFO jpegInfo, ref JPEG_QUANTIZATION_TABLE jpegQuantizationTable)
        {
            jpegQuantizationTable.length = 0x80;
            jpegQuantizationTable.precision = 0;
            int startIndex = 0;
            if (frame.raw.Length < 2)
            {
                return false;
            }
            // If the data does not begin with 0xFF, the first 128 bytes are searched for FF D8 and
            // the last match wins. With no match, parsing starts at 0 and fails on the first byte.
            if (frame.raw[0] != 0xff)
            {
                for (int j = 0; (j < 0x80) && ((j + 1) < frame.raw.Length); j++)
                {
                    if ((frame.raw[j] == 0xff) && (frame.raw[j + 1] == 0xd8))
                    {
                        startIndex = j;
                    }
                }
            }
            byte[] src;
            if (frame.raw[0] != 0xff)
            {
                src = new byte[frame.raw.Length - startIndex];
                Buffer.BlockCopy(frame.raw, startIndex, src, 0, frame.raw.Length - startIndex);
            }
            else
            {
                src = frame.raw;
            }
            byte[] buffer2 = new byte[2];
            int num2 = 0;
            int num3 = frame.raw.Length - startIndex;
            int num4 = 0;
            int num5 = 0;
            while ((num2 + 1) < num3)
            {
                buffer2[0] = src[num2++];
                buffer2[1] = src[num2++];
                if (buffer2[0] != 0xff)
                {
                    return false;
                }
                // FF FF, SOI and EOI carry no length field, so only the two marker bytes are
                // consumed.
                if ((buffer2[1] != 0xff) && (buffer2[1] != 0xd8) && (buffer2[1] != 0xd9))
                {
                    if ((num2 + 1) >= num3)
                    {
                        return false;
                    }
                    num5 = num2;
                    // The length counts its own two bytes, so num2 + num4 lands on the next
                    // marker.
                    num4 = (src[num2] << 8) | src[num2 + 1];
                    if ((num5 + num4) > num3)
                    {
                        return false;
                    }
                    switch (buffer2[1])
                    {
                        case 0xdd:
                            if (num4 < 4)
                            {
                                return false;
                            }
                            // The DRI restart interval sits right after the length field.
                            jpegInfo.dri = (short)((src[num5 + 2] << 8) | src[num5 + 3]);
                            break;

                        case 0xc0:
                            {
                                if (num4 < 8)
                                {
                                    return false;
                                }
                                jpegInfo.precision = src[num5 + 2];
                                jpegInfo.height = (src[num5 + 3] << 8) | src[num5 + 4];
                                jpegInfo.width = (src[num5 + 5] << 8) | src[num5 + 6];
                                jpegInfo.components = src[num5 + 7];
                                // SOF0 needs 8 bytes (length, precision, height, width, component
                                // count) plus 3 per component.
                                if ((8 + (jpegInfo.components * 3)) > num4)
                                {
                                    return false;
                                }
                                jpegInfo.luma_table = -1;
                                jpegInfo.chroma_table = -1;
                                for (int i = 0; i < jpegInfo.components; i++)
                                {
                                    int num7 = 8 + (i * 3);
                                    if (src[num5 + num7] == 1)
                                    {
                                        // The luma component must use 2x1 (0x21) or 2x2 (0x22)
                                        // sampling, mapped to type 0 or 1. Both chroma components
                                        // must be 1x1, and the first chroma table id seen is kept.
                                        if ((src[num5 + num7 + 1] != 0x21) && (src[num5 + num7 + 1] != 0x22))
                                        {
                                            Console.WriteLine("11");
                                            return false;
                                        }
                                        jpegInfo.type = (byte) ((src[num5 + num7 + 1] & 15) - 1);
                                        jpegInfo.luma_table = src[num5 + num7 + 2];
                                    }
                                    else if (src[num5 + num7] == 2)
                                    {
                                        if (src[num5 + num7 + 1] != 0x11)
                                        {
                                            Console.WriteLine("22");
                                            return false;
                                        }
                                        if (jpegInfo.chroma_table == -1)
                                        {
                                            jpegInfo.chroma_table = src[num5 + num7 + 2];
                                        }
                                    }
                                    else if (src[num5 + num7] == 3)
                                    {
                                        if (src[num5 + num7 + 1] != 0x11)
                                        {
                                            Console.WriteLine("33");
                                            return false;
                                        }
                                        if (jpegInfo.chroma_table == -1)
                                        {
                                            jpegInfo.chroma_table = src[num5 + num7 + 2];
                                        }
                                    }
                                }
                                break;
                            }
                        case 0xda:
                            // num2 points at the SOS length field, so skipping num4 more bytes
                            // leaves the entropy-coded data, which runs to the end of the buffer.
                            // When rawLength equals raw.Length, headerSize is that data's start
                            // index in frame.raw, counting any bytes before SOI. For example, 4
                            // leading bytes and an SOS segment ending at 596 in the trimmed copy
                            // give headerSize 600.
                            jpegInfo.payloadLength = (num3 - num2) - num4;
                            jpegInfo.headerSize = frame.rawLength - jpegInfo.payloadLength;
                            return true;
                    }
                    num2 += num4;
                }
            }
            return false;
        }

        /// <summary>
        /// Each packet holds the RTP header (28), the main header (8), the restart header (4), then
        /// data; the 132-byte table block sits before the data in the first packet only. For
        /// payloadLength 3000, the first packet carries 1242 bytes at fragment offset 0 and the
        /// second 1374 at offset 1242. The last is a 424-byte packet with 384 bytes at offset 2616.
        /// </summary>
        private static void MakeRtpPkt(ref List<byte[]> MediaList, RENSATO.SSM.Libraries.DataStructure.VideoFrame frame, ref RTP_STANDARD_HEADER_EX_ONVIF rtpHeader, JPEG_INFO jpegInfo, JPEG_MAIN_HEADER jpegMainHeader, JPEG_RESTART_MARKER_HEADER jpegRestartMarkerHeader, JPEG_QUANTIZATION_TABLE jpegQuantizationTable)
        {
            int payloadLength = jpegInfo.payloadLength;
            int num2 = 0;
            int headerSize = jpegInfo.headerSize;
            bool flag = true;
            // The loop runs while the remaining count is non-negative, so a remainder of exactly 0
            // still yields a 40-byte packet with no data. The first packet is always 1414 bytes,
            // zero-filled past shorter data.
            do
            {
                byte[] item = null;
                if (flag)
                {
                    item = new byte[nRtpPackSize];
                    RtpHeaderCopy(ref rtpHeader, ref item);
                    JpegMainHeaderCopy(jpegMainHeader, ref item, num2);
                    JpegRestartMarkerHeaderCopy(jpegRestartMarkerHeader, ref item, nRtpHeaderSize + nJpegMainHeaderSize);
                    // Offset 40 is 28 + 8 + 4, right after the restart header, and the data
                    // follows at 172.
                    JpegQuantizationTableCopy(jpegQuantizationTable, ref item, 40);
                    CopyFrameBytes(frame.raw, headerSize, item, (nRtpHeaderSize + nJPEGHeaderSize) + nJpegQuantizationTableSize, nRtpPayloadSize - nJpegQuantizationTableSize);
                    headerSize += nRtpPayloadSize - nJpegQuantizationTableSize;
                    payloadLength -= nRtpPayloadSize - nJpegQuantizationTableSize;
                    // The fragment offset counts only entropy-coded bytes, not the table block.
                    num2 += nRtpPayloadSize - nJpegQuantizationTableSize;
                    flag = false;
                }
                else if (payloadLength < nRtpPayloadSize)
                {
                    item = new byte[(payloadLength + nRtpHeaderSize) + nJPEGHeaderSize];
                    RtpHeaderCopy(ref rtpHeader, ref item);
                    JpegMainHeaderCopy(jpegMainHeader, ref item, num2);
                    JpegRestartMarkerHeaderCopy(jpegRestartMarkerHeader, ref item, nRtpHeaderSize + nJpegMainHeaderSize);
                    CopyFrameBytes(frame.raw, headerSize, item, nRtpHeaderSize + nJPEGHeaderSize, payloadLength);
                    // Subtracting a full packet's worth drives the count negative and ends the
                    // loop.
                    payloadLength -= nRtpPayloadSize;
                }
                else
                {
                    item = new byte[nRtpPackSize];
                    RtpHeaderCopy(ref rtpHeader, ref item);
                    JpegMainHeaderCopy(jpegMainHeader, ref item, num2);
                    JpegRestartMarkerHeaderCopy(jpegRestartMarkerHeader, ref item, nRtpHeaderSize + nJpegMainHeaderSize);
                    CopyFrameBytes(frame.raw, headerSize, item, nRtpHeaderSize + nJPEGHeaderSize, nRtpPayloadSize);
                    headerSize += nRtpPayloadSize;
                    num2 += nRtpPayloadSize;
                    payloadLength -= nRtpPayloadSize;
                }
                MediaList.Add(item);
            }
            while (payloadLength >= 0);
        }

        /// <summary>
        /// Splits the data the same way but without the restart header, so each packet carries 4
        /// more data bytes. The first packet holds 1246 bytes after the table block at 36, and each
        /// middle packet holds 1378. For 3000 bytes, that gives 1246 at offset 0, 1378 at 1246,
        /// then 376 at 2624.
        /// </summary>
        private static void MakeRtpPktType2(ref List<byte[]> MediaList, RENSATO.SSM.Libraries.DataStructure.VideoFrame frame, ref RTP_STANDARD_HEADER_EX_ONVIF rtpHeader, JPEG_INFO jpegInfo, JPEG_MAIN_HEADER jpegMainHeader, JPEG_RESTART_MARKER_HEADER jpegRestartMarkerHeader, JPEG_QUANTIZATION_TABLE jpegQuantizationTable)
        {
            int payloadLength = jpegInfo.payloadLength;
            int headerSize = 0;
            int num5 = jpegInfo.headerSize;
            bool flag = true;
            int num3 = 8;
            // 1414 - 28 - 8 = 1378 data bytes per middle packet.
            int num4 = ((nUdpPackSize - nUdpHeaderSize) - nRtpHeaderSize) - num3;
            do
            {
                byte[] item = null;
                if (flag)
                {
                    item = new byte[nRtpPackSize];
                    RtpHeaderCopy(ref rtpHeader, ref item);
                    JpegMainHeaderCopy(jpegMainHeader, ref item, headerSize);
                    JpegQuantizationTableCopy(jpegQuantizationTable, ref item, nRtpHeaderSize + nJpegMainHeaderSize);
                    CopyFrameBytes(frame.raw, num5, item, (nRtpHeaderSize + num3) + nJpegQuantizationTableSize, (nRtpPayloadSize - nJpegQuantizationTableSize) + 4);
                    num5 += (nRtpPayloadSize - nJpegQuantizationTableSize) + 4;
                    payloadLength -= (nRtpPayloadSize - nJpegQuantizationTableSize) + 4;
                    headerSize += (nRtpPayloadSize - nJpegQuantizationTableSize) + 4;
                    flag = false;
                }
                else if (payloadLength < num4)
                {
                    item = new byte[(payloadLength + nRtpHeaderSize) + nJPEGHeaderSize];
                    RtpHeaderCopy(ref rtpHeader, ref item);
                    JpegMainHeaderCopy(jpegMainHeader, ref item, headerSize);
                    CopyFrameBytes(frame.raw, num5, item, nRtpHeaderSize + num3, payloadLength);
                    payloadLength -= num4;
                }
                else
                {
                    item = new byte[nRtpPackSize];
                    RtpHeaderCopy(ref rtpHeader, ref item);
                    JpegMainHeaderCopy(jpegMainHeader, ref item, headerSize);
                    CopyFrameBytes(frame.raw, num5, item, nRtpHeaderSize + num3, nRtpPayloadSize + 4);
                    num5 += nRtpPayloadSize + 4;
                    headerSize += num4;
                    payloadLength -= num4;
                }
                MediaList.Add(item);
            }
            while (payloadLength >= 0);
        }

        /// <summary>
        /// Clamps the count to what both arrays can hold. It copies nothing for a negative source
        /// offset or a non-positive result, such as a source offset past the end.
        /// </summary>
        private static void CopyFrameBytes(byte[] raw, int srcOffset, byte[] dst, int dstOffset, int count)
        {
            int length = Math.Min(count, Math.Min(raw.Length - srcOffset, dst.Length - dstOffset));
            if ((srcOffset >= 0) && (length > 0))
            {
                Buffer.BlockCopy(raw, srcOffset, dst, dstOffset, length);
            }
        }

        /// <summary>
        /// Marshals the header struct to unmanaged memory and copies its first 28 bytes into the
        /// packet. It then byte-reverses the sequence number, timestamp, SSRC, both record times
        /// and TimeZone at offsets 2, 4, 8, 16, 20 and 26. The head word, profile bytes, extension
        /// length and the single-byte fields keep their marshaled order.
        /// </summary>
        private static void RtpHeaderCopy(ref RTP_STANDARD_HEADER_EX_ONVIF rtpHeader, ref byte[] src)
        {
            byte[] buffer = new byte[nRtpHeaderSize];
            IntPtr destination = Marshal.AllocHGlobal(Marshal.SizeOf(typeof(RTP_STANDARD_HEADER_EX_ONVIF)));
            Marshal.StructureToPtr(rtpHeader, destination, false);
            Marshal.Copy(destination, buffer, 0, nRtpHeaderSize);
            Marshal.FreeHGlobal(destination);
            Buffer.BlockCopy(buffer, 0, src, 0, nRtpHeaderSize);
            RtpUtil.ConvertEndian(ref src, 2, 2);
            RtpUtil.ConvertEndian(ref src, 4, 4);
            RtpUtil.ConvertEndian(ref src, 8, 4);
            RtpUtil.ConvertEndian(ref src, 0x10, 4);
            RtpUtil.ConvertEndian(ref src, 20, 4);
            RtpUtil.ConvertEndian(ref src, 0x1a, 2);
            // Advancing the caller's header here gives every packet its own number; the ushort
            // wraps from 65535 to 0.
            rtpHeader.nSeqNumber = (ushort)(rtpHeader.nSeqNumber + 1);
        }

        /// <summary>
        /// Writes the 8-byte main header at offset 28: type-specific byte, 24-bit big-endian
        /// fragment offset, type, Q, width, height. On a little-endian host, offset 1242 (0x0004DA)
        /// becomes 00 04 DA, and only the low 24 bits are kept.
        /// </summary>
        private static void JpegMainHeaderCopy(JPEG_MAIN_HEADER mainHeader, ref byte[] src, int fragmentOffset)
        {
            Buffer.BlockCopy(BitConverter.GetBytes(fragmentOffset), 0, mainHeader.nFragmentOffset, 0, 3);
            RtpUtil.ConvertEndian(ref mainHeader.nFragmentOffset, 0, 3);
            src[nRtpHeaderSize] = mainHeader.nTypeSpec;
            src[nRtpHeaderSize + 1] = mainHeader.nFragmentOffset[0];
            src[nRtpHeaderSize + 2] = mainHeader.nFragmentOffset[1];
            src[nRtpHeaderSize + 3] = mainHeader.nFragmentOffset[2];
            src[nRtpHeaderSize + 4] = mainHeader.nType;
            src[nRtpHeaderSize + 5] = mainHeader.nQ;
            src[nRtpHeaderSize + 6] = mainHeader.nWidth;
            src[nRtpHeaderSize + 7] = mainHeader.nHeight;
        }

        /// <summary>
        /// Only the first two bytes, the restart interval, are swapped to network order; bytes 2
        /// and 3 are copied as marshaled.
        /// </summary>
        private static void JpegRestartMarkerHeaderCopy(JPEG_RESTART_MARKER_HEADER markerHeader, ref byte[] src, int start)
        {
            byte[] buffer = new byte[4];
            int length = 4;
            IntPtr destination = Marshal.AllocHGlobal(Marshal.SizeOf(typeof(JPEG_RESTART_MARKER_HEADER)));
            Marshal.StructureToPtr(markerHeader, destination, false);
            Marshal.Copy(destination, buffer, 0, length);
            Marshal.FreeHGlobal(destination);
            RtpUtil.ConvertEndian(ref buffer, 0, 2);
            Buffer.BlockCopy(buffer, 0, src, start, length);
        }

        /// <summary>
        /// Writes the 132-byte block: mbz, precision, the length as two big-endian bytes (0x80
        /// gives 00 80), then 128 bytes read from table, which must be at least that long.
        /// </summary>
        private static void JpegQuantizationTableCopy(JPEG_QUANTIZATION_TABLE quantizationTable, ref byte[] src, int start)
        {
            int num = 0x84;
            src[start] = quantizationTable.mbz;
            src[start + 1] = quantizationTable.precision;
            byte[] bytes = BitConverter.GetBytes(quantizationTable.length);
            src[start + 2] = bytes[1];
            src[start + 3] = bytes[0];
            for (int i = start + 4; i < start + num; i++)
            {
                src[i] = quantizationTable.table[(i - start) - 4];
            }
        }
    }
}
