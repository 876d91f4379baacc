using System;
using System.Collections.Generic;
using RENSATO.SSM.Libraries.DataStructure;
using RENSATO.SSM.Libraries.DataStructure.Control;


namespace mediaserver.weldelor.objects
{
    /// <summary>
    /// Serializable so the whole stream, including its frame list, can be copied or persisted as
    /// one graph.
    /// </summary>
    [Serializable]
    public class MEDIA
    {
        /// <summary>
        /// Starts empty, never null, so callers can append frames without a check.
        /// </summary>
        public List<Frame> frames = new List<Frame>();
        public uint m_nSessID;
        public uint m_nMediaID;
        public Guid m_Uuid;
        public string m_strMulticastIP = "";
        public ushort m_nMulticastPort;
        public MetaInfo m_MetaInfo;

        public string m_strName = "";

        public STREAM_TYPE m_nStreamType;
        public int m_nMediaControlID;
        public CAMERA_VIEW_MODE m_nViewMode;
        public uint m_nScreenID;

        /// <summary>
        /// The SSM line's name of frames: the same list.
        /// </summary>
        public List<Frame> m_lstFrame
        {
            get { return frames; }
            set { frames = value; }
        }

        /// <summary>
        /// Copies the fields; the frame list is new but holds the same frame objects.
        /// </summary>
        public MEDIA Copy()
        {
            MEDIA newObj = (MEDIA)this.MemberwiseClone();
            newObj.frames = new List<Frame>(frames);
            return newObj;
        }

    }
}
