/*
 * Holds one fisheye view entry: an index, a CAMERA_VIEW_MODE, and pan, tilt and zoom floats. The
 * fields map to JSON through attributes, and WriteJsonData writes the same five names by hand into
 * a writer the caller supplies.
 */
using System;
using RENSATO.SSM.Libraries.DataStructure.Json;
using Newtonsoft.Json;
using static RENSATO.SSM.Libraries.DataStructure.CAMERA_VIEW_MODE;
using static RENSATO.SSM.Libraries.DataStructure.Json.MessageType;

// ReSharper disable once CheckNamespace
namespace RENSATO.SSM.Libraries.DataStructure.Control
{
    [Serializable]
    public class FishEyeSubMenu
    {
        [JsonProperty("Index")]
        [MessageDistributor(Command)]
        public uint m_nIndex;

        [JsonProperty("Type")]
        [MessageDistributor(Command)]
        public CAMERA_VIEW_MODE m_nType;

        [JsonProperty("Pan")]
        [MessageDistributor(Command)]
        public float m_fPan;

        [JsonProperty("Tilt")]
        [MessageDistributor(Command)]
        public float m_fTilt;

        [JsonProperty("Zoom")]
        [MessageDistributor(Command)]
        public float m_fZoom;

        public FishEyeSubMenu Copy()
        {
            return (FishEyeSubMenu)MemberwiseClone();
        }

        /// <summary>
        /// Writes only property name/value pairs, with no StartObject or EndObject. The caller must
        /// already have an object open on the writer, because JsonWriter rejects a property name
        /// outside an object. The order is Index, Type, Pan, Tilt, Zoom.
        /// </summary>
        public void WriteJsonData(ref JsonWriter writer)
        {
            writer.WritePropertyName("Index");
            writer.WriteValue(m_nIndex);

            writer.WritePropertyName("Type");
            writer.WriteValue(m_nType);

            writer.WritePropertyName("Pan");
            writer.WriteValue(m_fPan);

            writer.WritePropertyName("Tilt");
            writer.WriteValue(m_fTilt);

            writer.WritePropertyName("Zoom");
            writer.WriteValue(m_fZoom);
        }

    }
}
