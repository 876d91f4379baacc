using System;
using mediaserver.weldelor.objects;

namespace RENSATO.SSM.Libraries.DataStructure
{
    /// <summary>
    /// A video frame (BaseFrame/Frame with picture data).
    /// </summary>
    [Serializable]
    public class VideoFrame : Frame
    {
        public FRAME_TYPE m_nFrameType;
        public ushort m_nWidth;
        public ushort m_nHeight;
        public ushort m_nFrameRate;
        public bool m_bATCEnable;
        public uint m_MediaError;

        public VideoFrame() { m_nMediaType = MEDIA_TYPE.VIDEO; }

        /// <summary>
        /// A frame of one of the other picture-carrying streams (sensor, statistics ...).
        /// </summary>
        public VideoFrame(MEDIA_TYPE nMediaType) { m_nMediaType = nMediaType; }
    }

    [Serializable]
    public class AudioFrame : Frame
    {
        public uint m_nSampling;
        public uint m_nBits;
        public uint m_nChannel;

        public AudioFrame() { m_nMediaType = MEDIA_TYPE.AUDIO; }

        /// <summary>
        /// Marks the frame as another audio stream (e.g. the talk back channel).
        /// </summary>
        public void SetFrameType(MEDIA_TYPE nMediaType) { m_nMediaType = nMediaType; }
    }

    [Serializable]
    public class MetaFrame : Frame
    {
        public uint m_nObjectId;
        // Kind of metadata the frame carries (006 MediaService keeps ISMT_METAINFO frames on its agents).
        public METADATA_TYPE m_nMetaType;

        public MetaFrame() { m_nMediaType = MEDIA_TYPE.METADATA; }
        public MetaFrame(MEDIA_TYPE nMediaType) { m_nMediaType = nMediaType; }
    }

    /// <summary>
    /// A meta frame carrying an object's image.
    /// </summary>
    [Serializable]
    public class MetaImageFrame : MetaFrame
    {
        public MetaImageFrame() : base(MEDIA_TYPE.META_IMAGE) { }

        public uint ObjectId
        {
            get { return m_nObjectId; }
            set { m_nObjectId = value; }
        }
    }
}
