/*
 * Describes a talk command: a codec, a parameter, a control action and a list of TalkEntry
 * targets. Each target names a camera, its profile and media ID, and an optional parent device.
 * Callers fill the list through the two AddTalkEntry overloads, which only append, so repeated
 * calls for the same camera add duplicate entries. The control action defaults to TALK_STOP.
 */
using System;
using System.Collections.Generic;
using Newtonsoft.Json;

using RENSATO.SSM.Libraries.DataStructure.Json;
using RENSATO.SSM.Libraries.DataStructure.Control;

using Cs = RENSATO.SSM.Libraries.Config.System;
using Vs = RENSATO.SSM.Libraries.Config.System.Vms;
using Vp = RENSATO.SSM.Libraries.Config.System.Vms.Parser;

namespace RENSATO.SSM.Libraries.DataStructure.Control
{
    [Serializable]
    public class MediaTalkCtrl : BaseCommand
    {
        [MessageDistributor(MessageType.Command)]
        [JsonProperty("CodecType")]
        public CODEC_TYPE m_nCodec;

        [MessageDistributor(MessageType.Command)]
        [JsonProperty("Parameter")]
        public uint m_nParam;

        [MessageDistributor(MessageType.Command)]
        [JsonProperty("Control")]
        public MEDIA_CONTROL m_nControl = MEDIA_CONTROL.TALK_STOP;

        [MessageDistributor(MessageType.Command)]
        [JsonProperty("EntryList")]
        public List<TalkEntry> m_lstEntry = new List<TalkEntry>();

        [Serializable]
        public class TalkEntry
        {
            [MessageDistributor(MessageType.Command)]
            [JsonProperty("Profile")]
            public uint m_nProfile;

            [MessageDistributor(MessageType.Command)]
            [JsonProperty("MediaID")]
            public uint m_nMediaID;

            [MessageDistributor(MessageType.Command)]
            [JsonProperty("Uuid")]
            public Guid m_Uuid;

            [MessageDistributor(MessageType.Command)]
            [JsonProperty("ParentUuid")]
            public Guid m_ParentUuid;

            /// <summary>
            /// Sets the camera UUID into m_Uuid and the device UUID into m_ParentUuid. The
            /// parameter order differs from the field order, with the device UUID last.
            /// </summary>
            public TalkEntry(Guid cam_uuid, uint nProfile, uint nMediaID, Guid device_uuid)
            {
                this.m_Uuid = cam_uuid;
                this.m_nProfile = nProfile;
                this.m_nMediaID = nMediaID;
                this.m_ParentUuid = device_uuid;
            }
        }

        /// <summary>
        /// Neither this flag nor the frame buffer below carries a serialization attribute. The flag
        /// starts false and the buffer starts null, so readers must check the buffer before use.
        /// </summary>
        public bool bForcedTalkStart = false;
        public byte[] m_btFrameData = null;

        public void AddTalkEntry(Guid cam_uuid, uint nProfile, uint nMediaID)
        {
            // The short overload records no parent device: it passes Guid.Empty as the parent
            // UUID, which is also what a default Guid field holds.
            TalkEntry entry = new TalkEntry(cam_uuid, nProfile, nMediaID, Guid.Empty);

            this.m_lstEntry.Add(entry);
        }

        public void AddTalkEntry(Guid cam_uuid, uint nProfile, uint nMediaID, Guid device_uuid)
        {
            TalkEntry entry = new TalkEntry(cam_uuid, nProfile, nMediaID, device_uuid);

            this.m_lstEntry.Add(entry);
        }
    }
}
