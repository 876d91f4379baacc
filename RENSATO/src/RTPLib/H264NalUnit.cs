/*
 * Splits an H.264 Annex B byte stream into NAL units by finding 00 00 01 start codes. For each
 * unit it records the type from the header's low five bits and the inclusive byte range from its
 * header byte to the byte before the next start code.
 */
namespace RTPLib
{
    using RENSATO.SSM.Libraries.DataStructure;
    using System;
    using System.Collections.Generic;

    public class H264NALUnit
    {
        private uint m_StartIndex;
        private uint m_EndIndex;
        private H264_NAL_TYPE m_NalType;

        /// <summary>
        /// Example: for raw 00 00 01 67 AA 00 00 01 68 BB CC (length 11), the start code at 0 opens
        /// type 7 at index 3. The start code at 5 closes that unit at index 4 and opens type 8 at
        /// index 8, and the last unit ends at 10. A four-byte start code leaves its extra zero at
        /// the end of the previous unit.
        /// </summary>
        public static List<H264NALUnit> GetH264NalUnitList(VideoFrame frame)
        {
            List<H264NALUnit> list = new List<H264NALUnit>();
            // The loop stops four bytes short of the end, so a header byte is only found if at
            // least one byte follows it. With rawLength of 4 or less the loop does not run and the
            // list is empty.
            for (uint i = 0; i < (frame.rawLength - 4L); i++)
            {
                if (frame.raw[(int) i].Equals((byte) 0) && (frame.raw[((int) i) + 1].Equals((byte) 0) && frame.raw[((int) i) + 2].Equals((byte) 1)))
                {
                    ushort num3 = (ushort) (frame.raw[((int) i) + 3] & 0x1f);
                    if ((num3 >= 0) && (num3 <= 0x1f))
                    {
                        if (list.Count == 0)
                        {
                            list.Add(new H264NALUnit(i + 3, 0, (H264_NAL_TYPE) num3));
                        }
                        else
                        {
                            list[list.Count - 1].End = i - 1;
                            list.Add(new H264NALUnit(i + 3, 0, (H264_NAL_TYPE) num3));
                        }
                    }
                }
            }
            if (list.Count > 0)
            {
                list[list.Count - 1].End = (uint) (frame.rawLength - 1L);
            }
            return list;
        }

        public H264NALUnit(uint startIndex, uint endIndex, H264_NAL_TYPE NALtype)
        {
            this.m_StartIndex = startIndex;
            this.m_EndIndex = endIndex;
            this.m_NalType = NALtype;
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

        public uint Length
        {
            get
            {
                return ((this.m_EndIndex - this.m_StartIndex) + 1);
            }
        }

        public H264_NAL_TYPE TYPE
        {
            get
            {
                return this.m_NalType;
            }
        }
    }
}
