/*
 * Describes one H.265 NAL unit as an inclusive byte range in a buffer, together with its type and
 * a private copy of its two-byte NAL unit header. The range starts at the header, so the header
 * occupies Start and Start+1 and the payload begins at Start+2.
 */
namespace RTPLib
{
    using System;
    using System.Runtime.InteropServices;

    public class H265NALUnit
    {
        private uint m_StartIndex;
        private uint m_EndIndex;
        private H265_NAL_UNIT_TYPE m_NalType;
        [MarshalAs(UnmanagedType.ByValArray, SizeConst=2)]
        private byte[] m_NalUnitHeader;

        /// <summary>
        /// Copies exactly two bytes, so the header array must hold at least two. Later changes to
        /// the caller's array do not reach this object.
        /// </summary>
        public H265NALUnit(uint startIndex, uint endIndex, H265_NAL_UNIT_TYPE NALtype, byte[] NalUnitHeader)
        {
            this.m_StartIndex = startIndex;
            this.m_EndIndex = endIndex;
            this.m_NalType = NALtype;
            this.m_NalUnitHeader = new byte[2];
            Array.Copy(NalUnitHeader, this.m_NalUnitHeader, 2);
        }

        public uint Start
        {
            get
            {
                return this.m_StartIndex;
            }
            set
            {
                this.m_StartIndex = value;
            }
        }

        public uint End
        {
            get
            {
                return this.m_EndIndex;
            }
            set
            {
                this.m_EndIndex = value;
            }
        }

        /// <summary>
        /// The range is inclusive: Start 10 and End 19 give 10 bytes, counting the two header
        /// bytes.
        /// </summary>
        public uint Length
        {
            get
            {
                return ((this.m_EndIndex - this.m_StartIndex) + 1);
            }
        }

        public H265_NAL_UNIT_TYPE TYPE
        {
            get
            {
                return this.m_NalType;
            }
        }

        public byte[] NalUnitHeader
        {
            get
            {
                return this.m_NalUnitHeader;
            }
        }

        public uint StartNALUnitHeader
        {
            get
            {
                return this.m_StartIndex;
            }
        }

        public uint StartNALUnitData
        {
            get
            {
                return (this.m_StartIndex + 2);
            }
        }

        public uint EndNALUnitHeader
        {
            get
            {
                return (this.m_StartIndex + 1);
            }
        }
    }
}
