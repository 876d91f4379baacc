/*
 * Defines a command object with no fields of its own; only its type, tagged ObjectType.COMMAND,
 * carries meaning.
 */
using RENSATO.CALDAVIO.Libraries.DataStructure.Json;
using mediaserver.weldelor.objects;
using Newtonsoft.Json;
using System;

namespace RENSATO.CALDAVIO.Libraries.DataStructure.Control
{
    [Serializable]
    public class PowerCtrl : BaseObject
    {
        public PowerCtrl() : base(ObjectType.COMMAND)
        {

        }
    }
}
