using System;
using System.Linq;
using RENSATO.SSM.Libraries.DataStructure;


namespace mediaserver.weldelor.objects
{
    /// <summary>
    /// Marked serializable so frames can be carried inside a serialized MEDIA; the payload bytes
    /// travel with it.
    /// </summary>
    [Serializable]
    public class Frame
    {
        public byte[] raw = null;
        /// <summary>
        /// Reports 0 rather than throwing when no payload has been attached.
        /// </summary>
        public int rawLength
        {
            get
            {
                if (raw != null)
                {
                    return raw.Length;
                }
                else
                {
                    return 0;
                }
            }
        }

        /// <summary>
        /// The SSM line's names of raw and rawLength.
        /// </summary>
        public byte[] m_btFrame
        {
            get { return raw; }
            set { raw = value; }
        }
        public int nLength { get { return rawLength; } }

        protected MEDIA_TYPE m_nMediaType;
        public MEDIA_TYPE nMediaType { get { return this.m_nMediaType; } }

        public ushort m_nSequence; // of frame in current media
        public SYSTEM_TIME m_tRecTime; // which is not same with timestamp.. 
        public uint m_nTimeStamp; // from time stamp on Media Server or Agent
        public CODEC_TYPE m_nCodecType;
        public UInt64 m_nDeviceUtcTimeSec;// device time utc sec
        public uint m_nDeviceUtcTimeMSec;   // device time utc msec


    }
}
