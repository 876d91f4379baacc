/*
 * Defines the 28-byte RTP header with a 16-byte extension that the JPEG packetizer marshals into
 * every packet, and a fixed offset added to recording times.
 */
namespace RTPLib
{
    using System;
    using System.Runtime.InteropServices;

    /// <summary>
    /// Pack=1 removes padding, so the fields sit back to back: the 12 standard RTP bytes, then
    /// profile, length, two times, info, CSeq and TimeZone, ending at byte 28.
    /// </summary>
    [StructLayout(LayoutKind.Sequential, Pack=1)]
    public struct RTP_STANDARD_HEADER_EX_ONVIF
    {
        public ushort nRTPHead;
        public ushort nSeqNumber;
        public uint nTimeStamp;
        public uint nSyncSrcID;
        [MarshalAs(UnmanagedType.ByValArray, SizeConst=2)]
        public byte[] bExtProfile;
        public ushort nExtLength;
        public uint nRecTime1;
        public uint nRecTime2;
        public byte nExtInfo;
        public byte nCSeq;
        public short TimeZone;
        /// <summary>
        /// Rebuilds nExtInfo from zero; for example, C and D set gives 0xA0.
        /// </summary>
        public void SetExtInfo(bool bSetC, bool bSetE, bool bSetD)
        {
            this.nExtInfo = 0;
            if (bSetC)
            {
                this.nExtInfo = (byte) (this.nExtInfo | 0x80);
            }
            if (bSetE)
            {
                this.nExtInfo = (byte) (this.nExtInfo | 0x40);
            }
            if (bSetD)
            {
                this.nExtInfo = (byte) (this.nExtInfo | 0x20);
            }
        }
    }

    public class RTP_DEF_VALUE
    {
        public static readonly uint NTP_VALUE = 0x83aa7e80;
    }
}
