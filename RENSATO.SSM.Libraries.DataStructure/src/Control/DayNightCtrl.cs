/*
 * Carries one integer mode value for a day-night command, serialized under the JSON key "Mode".
 */
using System;
using Newtonsoft.Json;
using System.Xml.Serialization;

using RENSATO.SSM.Libraries.DataStructure.Json;
using RENSATO.SSM.Libraries.DataStructure.Control;

namespace RENSATO.SSM.Libraries.DataStructure.Control
{
    [Serializable]
    public class DayNightCtrl : BaseCommand
    {
        [MessageDistributor(MessageType.Command)]
        [JsonProperty("Mode")]
        public int m_nMode;
    }
}
