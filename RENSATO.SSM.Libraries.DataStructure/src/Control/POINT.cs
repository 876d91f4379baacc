/*
 * Holds integer X and Y coordinates that serialize to JSON under those names and are tagged for
 * Command messages.
 */
using RENSATO.SSM.Libraries.DataStructure.Network;
using System;

namespace RENSATO.SSM.Libraries.DataStructure.Control
{
    [Serializable]
    public struct POINT
    {
        [Newtonsoft.Json.JsonProperty("X"), Json.MessageDistributor(Json.MessageType.Command)]
        public int m_nX;
        [Newtonsoft.Json.JsonProperty("Y"), Json.MessageDistributor(Json.MessageType.Command)]
        public int m_nY;
    }
}
