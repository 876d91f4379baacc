/*
 * Holds alarm-input enable states and renders them as text. Each entry gives one CRLF-terminated
 * "AlarmInput.N.Enable=value" line, in list order, and an empty list yields an empty string.
 */
using System.Collections.Generic;
using System.Text;

namespace SunapiServerWeb.Datastructure
{
    public class AlarmInputViewResponse : ISunapiResponse
    {
        public List<AlarmInputView> AlarmInputs = new List<AlarmInputView>();
        public class AlarmInputView
        {
            public int AlarmInput;
            public bool Enable;
        }

        public override string ToText()
        {
            StringBuilder sb = new StringBuilder();
            foreach(AlarmInputView alarmInput in AlarmInputs)
            {
                // The bool is formatted as True or False.
                sb.AppendFormat("AlarmInput.{0}.Enable={1}\r\n", alarmInput.AlarmInput, alarmInput.Enable);
            }
            return sb.ToString();
        }
    }
}
