/*
 * Extension methods converting DateTime to and from milliseconds since the Unix epoch.
 */
using System;
using RENSATO.SSM.Libraries.DataStructure;

namespace Services.DataService
{
    /// <summary>Millisecond time_t conversions the converters call on DateTime and long values.</summary>
    public static class TimeExtensions
    {
        public static long ConvertDateTimeToMillisecondsTimeT(this DateTime time)
        {
            // ToUniversalTime treats an Unspecified kind as local time, and the cast drops any
            // fraction of a millisecond.
            return (long)(time.ToUniversalTime() - new DateTime(1970, 1, 1, 0, 0, 0, DateTimeKind.Utc)).TotalMilliseconds;
        }

        public static DateTime ConvertMillisecondsTimeTToDateTime(this long milliseconds, DateTimeKind kind)
        {
            return CommUtil.ConvertMillisecondsTimeTToDateTime(milliseconds, kind);
        }
    }
}
