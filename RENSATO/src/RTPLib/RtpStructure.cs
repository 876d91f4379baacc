/*
 * Defines a byte-packed RTP header whose extension carries a recording time and a time zone, plus
 * named NAL header byte values for parameter sets and slices.
 */
using System;
using System.Runtime.InteropServices;

namespace RTPLib
{
    /// <summary>
    /// Pack = 1 removes padding, so the struct marshals to exactly 28 bytes, in host byte order.
    /// </summary>
    [StructLayout(LayoutKind.Sequential, Pack = 1)]
    public struct RTP_STANDARD_HEADER_EX_REC_TIME
    {
        public UInt16 nRTPHead;
        public UInt16 nSeqNumber;
        public UInt32 nTimeStamp;
        public UInt32 nSyncSrcID;

        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 2)]
        public Byte[] bExtProfile;
        public UInt16 nExtLength;
        public UInt32 nRecTime;
        public UInt32 padding1;
        public Int16 padding2;
        public Int16 timezone;
    };

    public enum NAL_TYPE
    {
        NONE = 0,
        SPS = 103,
        PPS = 104,
        I_SLICE = 101,
        I_SLICE_1 = 69,
        I_SLICE_2 = 37,
        P_SLICE = 97,
        P_SLICE_1 = 65,
        P_SLICE_2 = 33,
        SPS_1 = 39,
        PPS_1 = 40
    }
}
