// Types of Command.Control.cs that 016 has no copy of. Command.Control.cs itself is out of the build: its other types are
// built from the 016 copies (README). Copied unchanged.
using mediaserver.weldelor.objects;
using System;
using System.Collections.Generic;
using System.Drawing;
using Newtonsoft.Json;
using RENSATO.SSM.Libraries.DataStructure.Channels;
using RENSATO.SSM.Libraries.DataStructure.Channels.Entities;
using RENSATO.SSM.Libraries.DataStructure.Json;
using RENSATO.SSM.MediaServer.Library;

namespace RENSATO.SSM.Libraries.DataStructure.Control
{
    #region JsonData
    [Serializable]
    public class JsonData : BaseObject
    {
        [MessageDistributor(MessageType.Command)]
        public String Json;

        public JsonData()
            : base(ObjectType.COMMAND)
        {
        }
    }
    #endregion JsonData
}
