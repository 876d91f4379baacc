/*
 * Carries a get flag, a mode and a level as a command-typed BaseObject. Each field is tagged for
 * MessageDistributor and given a fixed JSON name, so the JSON keys stay Get, Mode and Level
 * whatever the fields are called.
 */
using mediaserver.weldelor.objects;
using System;
using Newtonsoft.Json;
using RENSATO.SSM.Libraries.DataStructure.Json;

namespace RENSATO.SSM.Libraries.DataStructure.Control
{
    [Serializable]
    public class DefogCtrl : BaseObject
    {
        [MessageDistributor(MessageType.Command)]
        [JsonProperty("Get")]
        public bool m_bGet;

        [MessageDistributor(MessageType.Command)]
        [JsonProperty("Mode")]
        public uint m_nMode;

        [MessageDistributor(MessageType.Command)]
        [JsonProperty("Level")]
        public uint m_nLevel;

        public DefogCtrl Copy()
        {
            return (DefogCtrl)this.MemberwiseClone();
        }

        public DefogCtrl() : base(ObjectType.COMMAND)
        {
        }
    }
}
