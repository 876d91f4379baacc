/*
 * Carries an alarm-output command as a status value and a duration. Each field is written under a
 * fixed JSON key through the Newtonsoft JsonProperty attribute.
 */
using System;
using Newtonsoft.Json;
using System.Xml.Serialization;

using RENSATO.SSM.Libraries.DataStructure.Json;
using RENSATO.SSM.Libraries.DataStructure.Control;

namespace RENSATO.SSM.Libraries.DataStructure.Control
{
    [Serializable]
    public class AlarmOutCtrl : BaseCommand
    {
        [MessageDistributor(MessageType.Command)]
        [JsonProperty("Status")]
        public int m_nStatus;

        [MessageDistributor(MessageType.Command)]
        [JsonProperty("Duration")]
        public int m_nDuration = 0;
    }
}
