/*
 * Command message listing units to activate or deactivate. Each entry names a Uuid, a channel type
 * that defaults to CAMERA, whether recorded data is deleted, and a result code.
 */
using System;
using System.Collections.Generic;
using Newtonsoft.Json;

namespace RENSATO.SSM.Libraries.DataStructure.Control
{
    [Serializable()]
    public class LicenseActivateChannelList : BaseCommand
    {
        public enum ACTION
        {
            /// <summary>
            /// A new UnitInfo also holds NONE (0), because Action has no initializer.
            /// </summary>
            NONE = 0,
            ACTIVATE = 1,
            /// <summary>
            /// Implicitly 2, one past ACTIVATE.
            /// </summary>
            DEACTIVATE,
        }

        public class UnitInfo
        {
            [Json.MessageDistributor(Json.MessageType.Command)]
            public ACTION Action;

            [Json.MessageDistributor(Json.MessageType.Command)]
            public Guid Uuid = Guid.Empty;

            [Json.MessageDistributor(Json.MessageType.Command)]
            public CHANNEL_TYPE ChannelType = CHANNEL_TYPE.CAMERA;

            [Json.MessageDistributor(Json.MessageType.Command)]
            public bool IsDeleteRecData = false;

            [Json.MessageDistributor(Json.MessageType.Command)]
            public RES_CODE ResCode;
        }

        [Json.MessageDistributor(Json.MessageType.Command)]
        public List<UnitInfo> UnitInfoList = new List<UnitInfo>();
    }
}
