/*
 * Marks one NAL unit inside a buffer by its start and end indices and its type. The bounds can
 * move later, but the type is fixed when the object is built.
 */
using System;

namespace RTPLib
{
    public class NALUnit
    {
        private UInt32 m_StartIndex;
        private UInt32 m_EndIndex;
        private NAL_TYPE m_NalType;

        public NALUnit(UInt32 startIndex, UInt32 endIndex, NAL_TYPE NALtype)
        {
            m_StartIndex = startIndex;
            m_EndIndex = endIndex;
            m_NalType = NALtype;
        }

        public UInt32 Start
        {
            get { return m_StartIndex; }
            set { m_StartIndex = value; }
        }

        public UInt32 End
        {
            get { return m_EndIndex; }
            set { m_EndIndex = value; }
        }

        /// <summary>
        /// Counts both end indices, so Start 10 and End 19 give a length of 10.
        /// </summary>
        public UInt32 Length
        {
            get { return m_EndIndex - m_StartIndex + 1; }
        }

        public NAL_TYPE TYPE
        {
            get { return m_NalType; }
        }

    }
}
