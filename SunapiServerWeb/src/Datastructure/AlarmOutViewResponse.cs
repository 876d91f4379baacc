/*
 * Holds alarm-output types and renders them as text. Each entry gives one CRLF-terminated
 * "AlarmOutput.N.Type=value" line, in list order, and a null Type prints as an empty value.
 */
using System;
using System.Collections.Generic;
using System.Text;

namespace SunapiServerWeb.Datastructure
{
    public class AlarmOutViewResponse : ISunapiResponse
    {
        public List<AlarmOutputView> AlarmOutputs = new List<AlarmOutputView>();
        public class AlarmOutputView
        {
            public int AlarmOutput;
            public string Type;
        }
        public override string ToText()
        {
            StringBuilder sb = new StringBuilder();
            foreach(AlarmOutputView alarmOutput in AlarmOutputs)
            {
                sb.AppendFormat("AlarmOutput.{0}.Type={1}\r\n", alarmOutput.AlarmOutput, alarmOutput.Type);
            }
            return sb.ToString();
        }
    }
}
