/*
 * Dotted key names used to identify fields of event messages, kept as public static strings.
 */
namespace RENSATO.SSM.Libraries.DataStructure
{
    public class TS_DEF_KEY
    {
        #region public static string kerisystem_message_id
        /// <summary>
        /// These fields are not readonly, so any code may reassign them, and every later reader
        /// then sees the new value.
        /// </summary>
        public static string kerisystem_message_id = "kerisystem.message.id";
        #endregion public static string kerisystem_message_id

        #region public static string commend_control_desk
        public static string commend_control_desk = "commend.control.desk";
        #endregion public static string commend_control_desk

        #region public static string commend_station
        public static string commend_station = "commend.station";
        #endregion public static string commend_station

        #region public static string honeywell_event_pid
        public static string honeywell_event_pid = "honeywell.event.pid";
        #endregion public static string honeywell_event_pid
    }
}
