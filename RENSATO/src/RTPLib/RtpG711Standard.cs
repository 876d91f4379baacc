/*
 * Wraps the first frame of a MEDIA object, cast to an audio frame, in a plain 12-byte RTP header
 * to make one packet per call; the caller's nSeqNum goes up by one through RtpHeaderCopy.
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
    public class RtpG711Standard
    {
        static readonly int nRtpHeaderSize = 12;

        public static List<byte[]> GetG711(MEDIA MedObj, ref ushort nSeqNum)
        {
            Frame frame = MedObj.frames[0];

            List<byte[]> MediaList = new List<byte[]>();

            AudioFrame audiodata = (AudioFrame)frame;

            RTP_STANDARD_HEADER rtpHeader = new RTP_STANDARD_HEADER();
            //! RTP Standard header
            rtpHeader.nRTPHead = 0x8080; //Endian
            rtpHeader.nSeqNumber = nSeqNum; //Endian
            // The frame's m_nTimeStamp is multiplied by 8, so 20 becomes 160.
            rtpHeader.nTimeStamp = audiodata.m_nTimeStamp * 8; //Endian
            // The source ID is the media ID plus 1000, so media 5 is sent as 1005.
            rtpHeader.nSyncSrcID = MedObj.m_nMediaID + 1000; //Endian

            byte[] DataByte = new byte[frame.raw.Length + nRtpHeaderSize];

            System.Buffer.BlockCopy(frame.raw, 0, DataByte, (int)nRtpHeaderSize, frame.raw.Length);

            //! RTP Standard header로 변경
            RtpHeaderCopy(ref rtpHeader, ref DataByte);

            MediaList.Add(DataByte);

            nSeqNum = rtpHeader.nSeqNumber;
            return MediaList;
        }

        /// <summary>
        /// rtpHeader is passed by ref, so the sequence increment at the end reaches GetG711, which
        /// passes it back through nSeqNum.
        /// </summary>
        private static void RtpHeaderCopy(ref RTP_STANDARD_HEADER rtpHeader, ref byte[] src)
        {
            byte[] bytearray = new byte[nRtpHeaderSize];
            IntPtr ptrEmoji = Marshal.AllocHGlobal(Marshal.SizeOf(typeof(RTP_STANDARD_HEADER)));
            Marshal.StructureToPtr(rtpHeader, ptrEmoji, false);
            Marshal.Copy(ptrEmoji, bytearray, 0, nRtpHeaderSize);
            Marshal.FreeHGlobal(ptrEmoji);
            Buffer.BlockCopy(bytearray, 0, src, 0, nRtpHeaderSize);

            // Byte order is converted for 2 bytes at offset 2 and 4 bytes each at offsets 4 and 8;
            // nRTPHead needs no conversion because 0x8080 reads the same in either byte order.
            RtpUtil.ConvertEndian(ref src, 2, 2);
            RtpUtil.ConvertEndian(ref src, 4, 4);
            RtpUtil.ConvertEndian(ref src, 8, 4);
            rtpHeader.nSeqNumber += (ushort)1;
        }
    }
}
