/*
 * Cuts the first frame of a MEDIA object, cast to a video frame, into RTP packets. GetMJPEG fills
 * one header template, MakeRtpPkt slices the raw bytes into pieces of at most 1404 bytes, and
 * RtpHeaderCopy stamps the header onto each piece. The static s_seqNum is shared by all calls of
 * this class, so numbering continues from one frame to the next.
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
    public class RTPConsoleMJPEG
    {
        static UInt16 s_seqNum = 0;
        static readonly int nUdpPackSize = 1490;
        static readonly int nUdpHeaderSize = 42; // UDP/IP[28], ETHER[14]
        static readonly int nRtpHeaderSize = 32; // RTP[12], RTP_MEDIA[20]
        static readonly int nRtpPackSize = nUdpPackSize - nUdpHeaderSize; // 1448
        static readonly int nJPEGHeaderSize = 12; // Q,C, Multi, Mark
        static readonly int nRtpPayloadSize = nUdpPackSize - nUdpHeaderSize - nRtpHeaderSize - nJPEGHeaderSize; // 1404

        public static List<byte[]> GetMJPEG(MEDIA MedObj)
        {
            Frame frame = MedObj.frames[0];

            List<byte[]> MediaList = new List<byte[]>();

            CS_RTP_HEADER_PACKET rtpHeader = new CS_RTP_HEADER_PACKET();
            rtpHeader.nRTPHead = 0x1A90;
            // This value is replaced for every packet: RtpHeaderCopy increments s_seqNum first, so
            // the first packet carries s_seqNum + 1.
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
                // 0x9A is 0x1A, the high byte of nRTPHead, with the 0x80 bit set; only byte 1 of
                // the final packet changes.
                MediaList[MediaList.Count - 1][1] = 0x9A;  // last packet: marker bit with payload type
            }

            return MediaList;
        }


        /// <summary>
        /// A 3000-byte frame gives two 1448-byte packets holding bytes 0–2807 and a 236-byte packet
        /// with the last 192. The loop runs while the remainder is zero or more, so an empty frame
        /// still gives one 44-byte packet, and a length that is an exact multiple of 1404 ends with
        /// a packet that carries no data.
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
                    // Bytes 32 to 43 lie between the header and the data and stay zero as
                    // allocated.
                    DataByte = new byte[nRawFrameSize + nRtpHeaderSize + nJPEGHeaderSize]; //! Rtp payload + JPEG payload(12) + Header
                    System.Buffer.BlockCopy(frame.raw, nPos, DataByte, nRtpHeaderSize + nJPEGHeaderSize, nRawFrameSize);
                    RtpHeaderCopy(rtpHeader, ref DataByte);
                }
                else //! Data full size >= Rtp payload
                {
                    DataByte = new byte[nRtpPackSize]; //! Rtp payload + Header
                    System.Buffer.BlockCopy(frame.raw, nPos, DataByte, nRtpHeaderSize + nJPEGHeaderSize, nRtpPayloadSize);
                    RtpHeaderCopy(rtpHeader, ref DataByte);
                }
                nRawFrameSize -= nRtpPayloadSize;
                nPos += nRtpPayloadSize;
                MediaList.Add(DataByte);
            }
            while (nRawFrameSize >= 0);
        }
        /// <summary>
        /// Marshals the header to unmanaged memory and copies only its first 32 bytes over the
        /// start of src.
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

            // After marshaling, the bytes at offsets 2 and 3 trade places; every other header byte
            // keeps the marshaled order.
            byte temp = src[2];
            src[2] = src[3];
            src[3] = temp;
        }
    }
}
