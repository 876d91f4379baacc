/*
 * Command message that carries one alarm output mode, normal open or normal close, and is built
 * with the COMMAND data type.
 */
using System;

namespace RENSATO.SSM.Libraries.DataStructure.Control
{
    [Serializable()]
    public class AlarmOutTypeInfo : BaseObj
    {
        public enum ALARM_OUT_TYPE
        {
            NORMAL_OPEN = 0,
            NORMAL_CLOSE,
        }

        [Json.MessageDistributor(Json.MessageType.Command)]
        public ALARM_OUT_TYPE AlarmOutType;

        public AlarmOutTypeInfo() : base(DATA_TYPE.COMMAND) { }
    }
}
