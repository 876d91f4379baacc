// Types of SearchBestShot.cs that 016 has no copy of. SearchBestShot.cs itself is out of the build: its other types are
// built from the 016 copies (README). Copied unchanged.
using System;
using System.Collections.Generic;
using RENSATO.SSM.Libraries.DataStructure.Json;
using Newtonsoft.Json;
using mediaserver.weldelor.objects;

namespace RENSATO.SSM.Libraries.DataStructure.Control
{
    /// <summary>
    /// Status report from a mobile device: modem, position, temperatures and HDD totals.
    /// </summary>
    [Serializable]
    public class DeviceMobileInfo : BaseObject
    {
        [MessageDistributor(MessageType.Command)]
        public MODEM_SIGNAL ModemSignal;

        [MessageDistributor(MessageType.Command)]
        public MODEM_MODE ModemMode;

        [MessageDistributor(MessageType.Command)]
        public double Latitude;

        [MessageDistributor(MessageType.Command)]
        public double Longitude;

        [MessageDistributor(MessageType.Command)]
        public double Celcuis;

        [MessageDistributor(MessageType.Command)]
        public double Farenheit;

        [MessageDistributor(MessageType.Command)]
        public uint HddTotal;

        /// <summary>
        /// Holds one entry per storage, reported through the JSON names given on the nested fields.
        /// </summary>
        [MessageDistributor(MessageType.Command)]
        public List<DeviceHddTemperature> m_lstHddTemperatureList = new List<DeviceHddTemperature>();
        [Serializable]
        public class DeviceHddTemperature
        {
            [MessageDistributor(MessageType.Command)]
            [JsonProperty("Storage")]
            public uint m_nStorage;
            [MessageDistributor(MessageType.Command)]
            [JsonProperty("Celcuis")]
            public double m_nCelcuis;
            [MessageDistributor(MessageType.Command)]
            [JsonProperty("Farenheit")]
            public double m_nFarenheit;
        }
    }
}
