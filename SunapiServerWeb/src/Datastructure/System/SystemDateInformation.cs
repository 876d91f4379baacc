/*
 * Carries date and time settings as plain fields; NTPURLList starts empty rather than null, so
 * callers can add to it without a null check.
 */
using System.Collections.Generic;

namespace SunapiServerWeb.Datastructure.System
{
    #region Class For RESTAPI
    public class SystemDateInformation
    {
        public string LocalTime;
        public string UTCTime;
        public string SyncType;
        public bool DSTEnable;
        public string POSIXTimeZone;
        public string DateFormat;
        public string TimeFormat;
        public List<string> NTPURLList = new List<string>();
    }
    #endregion
}
