/*
 * Holds an audio output's codec, sample rate, bits per sample, channel count and frame size, each
 * serialized to JSON under the named key and tagged for audio messages, with capabilities kept in
 * one raw field.
 */
using mediaserver.weldelor.objects;
using Newtonsoft.Json;
using RENSATO.SSM.Libraries.DataStructure.Json;

namespace RENSATO.SSM.Libraries.DataStructure.Channels.Entities
{
    public class AudioOutInfo : BaseObject
    {
        [JsonProperty("Codec")]
        [MessageDistributor(MessageType.AUDIO)]
        public CODEC_TYPE m_nCodec;

        [JsonProperty("SampleRate")]
        [MessageDistributor(MessageType.AUDIO)]
        public int m_nSampleRate;

        [JsonProperty("BitsPerSample")]
        [MessageDistributor(MessageType.AUDIO)]
        public short m_nBitsPerSample;

        [JsonProperty("Channel")]
        [MessageDistributor(MessageType.AUDIO)]
        public short m_nChannel;

        [JsonProperty("FrameSize")]
        [MessageDistributor(MessageType.AUDIO)]
        public int m_nFrameSize;

        /// <summary>
        /// This is the single store behind both Capability and CapabilityEx, so setting either one
        /// changes what the other returns.
        /// </summary>
        protected ulong m_nCapability;

        [JsonProperty("EntityCapability")]
        [MessageDistributor(MessageType.AUDIO)]
        public virtual ENTITY_CAPABILITY Capability
        {
            get { return (ENTITY_CAPABILITY)m_nCapability; }
            set { m_nCapability = (ulong)value; }
        }

        /// <summary>
        /// Reads the backing field directly, so an override of the virtual Capability property does
        /// not change what this returns.
        /// </summary>
        public ulong CapabilityEx
        {
            get { return m_nCapability; }
            set { m_nCapability = value; }
        }
    }
}
