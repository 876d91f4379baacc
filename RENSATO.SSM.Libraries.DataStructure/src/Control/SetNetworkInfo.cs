/*
 * Command object that carries an IP address, subnet mask and gateway as three strings, tagged
 * DATA_TYPE.COMMAND through the BaseObj constructor; this class checks none of their formats.
 */
using System;
using Newtonsoft.Json;
using RENSATO.SSM.Libraries.DataStructure.Common;


namespace RENSATO.SSM.Libraries.DataStructure.Control
{
    [Serializable()]
    public class SetNetworkInfo : BaseObj
    {
        [Json.MessageDistributor(Json.MessageType.Command)]
        public string IP;

        [Json.MessageDistributor(Json.MessageType.Command)]
        public string SubnetMask;

        [Json.MessageDistributor(Json.MessageType.Command)]
        public string Gateway;

        public SetNetworkInfo() : base(DATA_TYPE.COMMAND) { }
    }
}
