/*
 * Holds one temperature reading as a double together with an integer screen size and screen
 * coordinates, all five fields marked for the Command message type.
 */
using System;
using Newtonsoft.Json;

namespace RENSATO.SSM.Libraries.DataStructure.Control
{
    [Serializable()]
    public class SpotTemperature : BaseObj
    {
        [Libraries.DataStructure.Json.MessageDistributor(Libraries.DataStructure.Json.MessageType.Command)]
        public int ScreenWidth;

        [Libraries.DataStructure.Json.MessageDistributor(Libraries.DataStructure.Json.MessageType.Command)]
        public int ScreenHeight;

        /// <summary>
        /// ScreenX and ScreenY are plain ints, and nothing here checks them against ScreenWidth and
        /// ScreenHeight.
        /// </summary>
        [Libraries.DataStructure.Json.MessageDistributor(Libraries.DataStructure.Json.MessageType.Command)]
        public int ScreenX;

        [Libraries.DataStructure.Json.MessageDistributor(Libraries.DataStructure.Json.MessageType.Command)]
        public int ScreenY;

        [Libraries.DataStructure.Json.MessageDistributor(Libraries.DataStructure.Json.MessageType.Command)]
        public double Temperature;
    }
}
