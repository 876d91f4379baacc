/*
 * Cuts the first frame of a MEDIA object, cast to a video frame, into RTP packets with no extra
 * payload header. Each packet is a 32-byte marshaled header followed by up to 1416 raw bytes, and
 * the marker bit goes on the last packet. The static s_seqNum is this class's own counter, shared
 * by all its calls and separate from the one in RTPConsoleMJPEG.
 */
using mediaserver.weldelor.objects;
using RTPLib;
using System;
using System.Collections.Generic;
using System.Runtime.InteropServices;
using RENSATO.SSM.Libraries.DataStructure;
using RENSATO.SSM.Libraries.DataStructure.Network;

namespace RTPLib
{
    public class RTPConsoleMPEG4
    {
        static UInt16 s_seqNum = 0;
        static readonly int nUdpPackSize = 1490;
        static readonly int nUdpHeaderSize = 42; // UDP/IP[28], ETHER[14]
        static readonly int nRtpHeaderSize = 32; // RTP[12], RTP_MEDIA[20]
        static readonly int nRtpPackSize = nUdpPackSize - nUdpHeaderSize; // 1448
        /// <summary>
        /// With a value of zero, a full packet is 32 + 1416 = 1448 bytes, matching nRtpPackSize;
        /// raising it lowers the payload by the same amount.
        /// </summary>
        static readonly int nSkipSize = 0; // skip bytes before being added to Rtp payload
        static readonly int nRtpPayloadSize = nUdpPackSize - nUdpHeaderSize - nRtpHeaderSize - nSkipSize; // 1416

        public static List<byte[]> GetMPEG4(MEDIA MedObj)
        {
            Frame frame = MedObj.frames[0];

            List<byte[]> MediaList = new List<byte[]>();
            CS_RTP_HEADER_PACKET rtpHeader = new CS_RTP_HEADER_PACKET();

            rtpHeader.nRTPHead = 0x6290; // RTP V: 2
            // This value is replaced in RtpHeaderCopy, which increments s_seqNum before stamping
            // each packet.
            rtpHeader.nSeqNumber = s_seqNum;
            rtpHeader.nTimeStamp = CommUtil.ConvertSystemTimeToLocalTimeT(frame.m_tRecTime);
            rtpHeader.nSyncSrcID = MedObj.m_nMediaID;
            rtpHeader.bExtProfile = new byte[2];
            rtpHeader.bExtProfile[0] = 0x59;
            rtpHeader.bExtProfile[1] = 0x4A;
            rtpHeader.nExtLength = 1024; // 16 bit
            VideoFrame videodata = (VideoFrame)frame;
            rtpHeader.nExtention1 = videodata.m_nWidth; // width
            rtpHeader.nExtention2 = videodata.m_nHeight; // height
            rtpHeader.nExtention3 = (UInt32)videodata.m_nCodecType; // codec
            rtpHeader.nExtention5 = CommUtil.ConvertSystemTimeToLocalTimeT(videodata.m_tRecTime); // real frame time
            rtpHeader.nExtention6 = (UInt32)videodata.rawLength; // real frame  size

            MakeRtpPkt(ref MediaList, (VideoFrame)frame, rtpHeader);

            if (MediaList.Count != 0)
            {
                // 0xE2 is 0x62, the high byte of nRTPHead, with 0x80 set.
                MediaList[MediaList.Count - 1][1] = 0xE2;  // last packet: marker bit with payload type
            }
            return MediaList;
        }

        /// <summary>
        /// A 3000-byte frame gives packets of 1448, 1448 and 200 bytes, the last holding 168 data
        /// bytes. The loop runs while the remainder is zero or more, so an empty frame yields a
        /// lone 32-byte header, and an exact multiple of 1416 ends with a packet that has a header
        /// and no data.
        /// </summary>
        private static void MakeRtpPkt(ref List<byte[]> MediaList, VideoFrame frame, CS_RTP_HEADER_PACKET rtpHeader)
        {
            int nRawFrameSize = frame.raw.Length;
            int nPos = 0;
            do
            {
                byte[] DataByte = null;

                if (nRawFrameSize < nRtpPayloadSize) //! Data full size < Rtp payload
                {
                    DataByte = new byte[nRawFrameSize + nRtpHeaderSize + nSkipSize]; //! Rtp payload + Header
                    System.Buffer.BlockCopy(frame.raw, nPos, DataByte, nRtpHeaderSize + nSkipSize, nRawFrameSize);
                    RtpHeaderCopy(rtpHeader, ref DataByte);
                }
                else //! Data full size >= Rtp payload
                {
                    DataByte = new byte[nRtpPackSize]; //! Rtp payload + Header
                    System.Buffer.BlockCopy(frame.raw, nPos, DataByte, nRtpHeaderSize + nSkipSize, nRtpPayloadSize);
                    RtpHeaderCopy(rtpHeader, ref DataByte);
                }
                nRawFrameSize -= nRtpPayloadSize;
                nPos += nRtpPayloadSize;
                MediaList.Add(DataByte);
            }
            while (nRawFrameSize >= 0);
        }
        /// <summary>
        /// Copies the first 32 marshaled header bytes to the front of src, then swaps the bytes at
        /// offsets 2 and 3 and leaves the rest in marshaled order.
        /// </summary>
        private static void RtpHeaderCopy(CS_RTP_HEADER_PACKET rtpHeader, ref byte[] src)
        {
            byte[] bytearray = new byte[nRtpHeaderSize];

            s_seqNum++;
            rtpHeader.nSeqNumber = s_seqNum;
            IntPtr ptrEmoji = Marshal.AllocHGlobal(Marshal.SizeOf(typeof(CS_RTP_HEADER_PACKET)));
            Marshal.StructureToPtr(rtpHeader, ptrEmoji, false);
            Marshal.Copy(ptrEmoji, bytearray, 0, nRtpHeaderSize);
            Marshal.FreeHGlobal(ptrEmoji);
            Buffer.BlockCopy(bytearray, 0, src, 0, nRtpHeaderSize);

            byte temp = src[2];
            src[2] = src[3];
            src[3] = temp;
        }
    }
}
