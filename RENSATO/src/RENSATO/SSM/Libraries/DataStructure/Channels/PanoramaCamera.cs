/*
 * Camera variant marked with the panorama subtype. It adds a frame rate that defaults to 10 and a
 * profile choice that defaults to MEDIUM.
 */
using System;

namespace RENSATO.SSM.Libraries.DataStructure.Channels
{
    public class PanoramaCamera : Camera
    {
        [Newtonsoft.Json.JsonProperty("FrameRate")]
        public uint m_nFrameRate = 10;

        [Newtonsoft.Json.JsonProperty("ProfileType")]
        public PROFILE_TYPE m_nProfileType = PROFILE_TYPE.MEDIUM;

        public PanoramaCamera(Guid uuid, Guid parentUuid) : base(uuid, parentUuid)
        {
            ChannelSubType = CHANNEL_SUB_TYPE.CAMERA_PANORAMA;
        }
    }
}
