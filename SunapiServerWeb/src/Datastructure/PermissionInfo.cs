/*
 * Holds a user's permission flags as booleans and renders them as text. Each entry that
 * AttributeUtility.GetFieldWithValue returns for this type becomes one CRLF-terminated
 * "Field=value" line, with no channel prefix.
 */
using System;
using System.Text;

namespace SunapiServerWeb.Datastructure
{
    public class PermissionInfo : ISunapiResponse
    {
        public Boolean LiveAccess;
        public Boolean PTZAccess;
        public Boolean RemoteAlarmOutput;
        public Boolean ShutDown;
        public Boolean RecordStopAccess;
        public Boolean SearchAccess;
        public Boolean BackupAccess;
        public Boolean RecordStartAccess;
        public Boolean NetworkAccess;
        public Boolean WebviewerAccess;
        public Boolean IDManualInput;
        public Boolean AutoLogoutTime;

        public override string ToText()
        {
            StringBuilder sb = new StringBuilder();
            foreach(var item in SunapiServerWeb.Utility.AttributeUtility.GetFieldWithValue(this.GetType(), this))
            {
                sb.AppendFormat("{0}={1}\r\n", item.Key, item.Value);
            }
            return sb.ToString();
        }
    }
}
