using System;
using System.Runtime.InteropServices;

namespace RTPLib
{
    /// <summary>
    /// Fixed 12-byte RTP header (RFC 3550). Laid out with Pack=1 so RtpHeaderCopy can marshal it
    /// and swap the sequence number, timestamp and SSRC to network order at offsets 2, 4 and 8.
    /// </summary>
    [StructLayout(LayoutKind.Sequential, Pack = 1)]
    public struct RTP_STANDARD_HEADER
    {
        public UInt16 nRTPHead;
        public UInt16 nSeqNumber;
        public UInt32 nTimeStamp;
        public UInt32 nSyncSrcID;
    }

    /// <summary>
    /// H.264 NAL unit types: the low 5 bits of the NAL header byte (H.264 table 7-1).
    /// </summary>
    public enum H264_NAL_TYPE
    {
        UNSPECIFIED = 0,
        P_SLICE = 1,
        I_SLICE = 5,
        SEI = 6,
        SPS = 7,
        PPS = 8,
    }

    /// <summary>
    /// H.265 NAL unit types: bits 1..6 of the first NAL header byte (H.265 table 7-1).
    /// </summary>
    public enum H265_NAL_UNIT_TYPE
    {
        NAL_TRAIL_N = 0,
        NAL_TRAIL_R = 1,
        NAL_IDR_W_RADL = 19,
        NAL_IDR_N_LP = 20,
        NAL_VPS = 32,
        NAL_SPS = 33,
        NAL_PPS = 34,
        NAL_SEI_PREFIX = 39,
    }

    /// <summary>
    /// RTP/JPEG main header (RFC 2435 3.1): type-specific, 24-bit fragment offset, type, Q,
    /// width/8, height/8. Copied byte by byte by JpegMainHeaderCopy.
    /// </summary>
    public struct JPEG_MAIN_HEADER
    {
        public byte nTypeSpec;
        public byte[] nFragmentOffset;
        public byte nType;
        public byte nQ;
        public byte nWidth;
        public byte nHeight;
    }

    /// <summary>
    /// RTP/JPEG restart marker header (RFC 2435 3.1.7): restart interval, then F/L bits and the
    /// 14-bit restart count. Marshalled as 4 bytes.
    /// </summary>
    [StructLayout(LayoutKind.Sequential, Pack = 1)]
    public struct JPEG_RESTART_MARKER_HEADER
    {
        public UInt16 nRestartInterval;
        public UInt16 nFLRestartCount;
    }

    /// <summary>
    /// RTP/JPEG quantization table header (RFC 2435 3.1.8): MBZ, precision, length, table data.
    /// </summary>
    public struct JPEG_QUANTIZATION_TABLE
    {
        public byte mbz;
        public byte precision;
        public UInt16 length;
        public byte[] table;
    }
}
