/*
 * Builds RTP packets with a 36-byte extended header from the first frame of a MEDIA object.
 * GetAudio puts an audio frame into one packet, while GetParsedVideo has MakeRtpPkt split a video
 * frame into pieces of up to 1412 bytes. Unlike the MJPEG and MPEG4 classes, the caller holds the
 * sequence number, passes it by ref and gets it back advanced by one per packet. The marker bit is
 * OR-ed into byte 1 of the final packet rather than written over it.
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
    public class RTPConsoleMedia
    {
        static readonly int nRtpPktSize = 1448;
        static readonly int nRtpHeaderSize = 36;
        static readonly int nRtpPayloadSize = nRtpPktSize - nRtpHeaderSize;// 1412

        /// <summary>
        /// Returns exactly one packet of raw length + 36 bytes however large the frame is, and
        /// nSeqNum goes up by one.
        /// </summary>
        public static List<byte[]> GetAudio(MEDIA MedObj, ref ushort nSeqNum)
        {
            Frame frame = MedObj.frames[0];

            List<byte[]> MediaList = new List<byte[]>();


            AudioFrame audiodata = (AudioFrame)frame;
            CS_RTP_HEADER_PACKET_EX rtpHeader = new CS_RTP_HEADER_PACKET_EX();

            rtpHeader.nRTPHead = 0x6290;
            rtpHeader.nSeqNumber = nSeqNum;
            rtpHeader.nTimeStamp = CommUtil.ConvertSystemTimeToLocalTimeT(frame.m_tRecTime);
            rtpHeader.nSyncSrcID = MedObj.m_nMediaID;
            rtpHeader.bExtProfile = new byte[2];
            rtpHeader.bExtProfile[0] = 0x59;
            rtpHeader.bExtProfile[1] = 0x4A;
            rtpHeader.nExtLength = 1280; // 16 bit
            rtpHeader.nExtention1 = 0;
            rtpHeader.nExtention2 = 0;
            rtpHeader.nExtention3 = (UInt32)audiodata.m_nCodecType; // codec
            rtpHeader.nExtention4 = 0;
            rtpHeader.nExtention5 = CommUtil.ConvertSystemTimeToLocalTimeT(audiodata.m_tRecTime); //real frame time
            rtpHeader.nExtention6 = (UInt32)audiodata.rawLength; //real frame size
            byte[] DataByte = new byte[frame.raw.Length + nRtpHeaderSize];

            System.Buffer.BlockCopy(frame.raw, 0, DataByte, nRtpHeaderSize, frame.raw.Length);

            RtpHeaderCopy(rtpHeader, ref DataByte);
            MediaList.Add(DataByte);

            nSeqNum += (ushort)1;
            if (MediaList.Count != 0)
            {
                // OR-ing 0x80 keeps whatever the marshaled header already put in byte 1.
                MediaList[MediaList.Count - 1][1] |= 0x80;
            }

            return MediaList;
        }


        /// <summary>
        /// With nSeqNum at 100, a 3000-byte frame gives packets numbered 100, 101 and 102, of 1448,
        /// 1448 and 212 bytes, and nSeqNum comes back as 103.
        /// </summary>
        public static List<byte[]> GetParsedVideo(MEDIA MedObj, ref ushort nSeqNum)
        {
            Frame frame = MedObj.frames[0];

            List<byte[]> MediaList = new List<byte[]>();

            VideoFrame g711data = (VideoFrame)frame;
            CS_RTP_HEADER_PACKET_EX rtpHeader = new CS_RTP_HEADER_PACKET_EX();
            rtpHeader.nRTPHead = 0x6290;
            rtpHeader.nSeqNumber = nSeqNum;
            rtpHeader.nTimeStamp = CommUtil.ConvertSystemTimeToLocalTimeT(frame.m_tRecTime);
            rtpHeader.nSyncSrcID = MedObj.m_nMediaID;
            rtpHeader.bExtProfile = new byte[2];
            rtpHeader.bExtProfile[0] = 0x59;
            rtpHeader.bExtProfile[1] = 0x4A;
            rtpHeader.nExtLength = 1280; // 16 bit
            rtpHeader.nExtention1 = g711data.m_nWidth; // width
            rtpHeader.nExtention2 = g711data.m_nHeight; // height
            rtpHeader.nExtention3 = (UInt32)g711data.m_nCodecType; // codec
            rtpHeader.nExtention4 = (UInt16)g711data.m_nFrameType; // frame type
            rtpHeader.nExtention5 = CommUtil.ConvertSystemTimeToLocalTimeT(g711data.m_tRecTime); // real frame time
            rtpHeader.nExtention6 = (UInt32)g711data.rawLength; // real frame  size
            MakeRtpPkt(ref MediaList, g711data, ref rtpHeader);

            // MakeRtpPkt has incremented the header once per packet, so this is one past the last
            // number used.
            nSeqNum = rtpHeader.nSeqNumber;
            if (MediaList.Count != 0)
            {
                MediaList[MediaList.Count - 1][1] |= 0x80;  // 마지막 packet이므로 0x80을 or시킨다.
            }

            return MediaList;
        }

        /// <summary>
        /// rtpHeader is passed by ref so that its increments reach GetParsedVideo. The loop runs
        /// while the remainder is zero or more: an empty frame yields a single 36-byte packet, and
        /// a length that is an exact multiple of 1412 ends with a packet that holds no data.
        /// </summary>
        private static void MakeRtpPkt(ref List<byte[]> MediaList, VideoFrame frame, ref CS_RTP_HEADER_PACKET_EX rtpHeader)
        {
            int nRawFrameSize = frame.raw.Length;
            int nPos = 0;
            do
            {
                byte[] DataByte = null;

                if (nRawFrameSize < nRtpPayloadSize) //! Data full size < Rtp payload
                {
                    DataByte = new byte[nRawFrameSize + nRtpHeaderSize];
                    System.Buffer.BlockCopy(frame.raw, nPos, DataByte, nRtpHeaderSize, nRawFrameSize);
                    RtpHeaderCopy(rtpHeader, ref DataByte);
                }
                else //! Data full size >= Rtp payload
                {
                    DataByte = new byte[nRtpPktSize]; //! Rtp payload + Header
                    System.Buffer.BlockCopy(frame.raw, nPos, DataByte, nRtpHeaderSize, nRtpPayloadSize);
                    RtpHeaderCopy(rtpHeader, ref DataByte);
                }

                // The increment comes after stamping, so the first packet carries the number the
                // caller passed in.
                rtpHeader.nSeqNumber++;
                nRawFrameSize -= nRtpPayloadSize;
                nPos += nRtpPayloadSize;
                MediaList.Add(DataByte);
            }
            while (nRawFrameSize >= 0);
        }
        /// <summary>
        /// Unlike the MJPEG and MPEG4 classes, this copy leaves the sequence number alone, because
        /// MakeRtpPkt and GetAudio advance it. Only the first 36 marshaled bytes are kept, and then
        /// the bytes at offsets 2 and 3 are swapped.
        /// </summary>
        private static void RtpHeaderCopy(CS_RTP_HEADER_PACKET_EX rtpHeader, ref byte[] src)
        {
            byte[] bytearray = new byte[nRtpHeaderSize];
            IntPtr ptrEmoji = Marshal.AllocHGlobal(Marshal.SizeOf(typeof(CS_RTP_HEADER_PACKET_EX)));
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
