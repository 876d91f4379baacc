// POSIX TZ string of a TimeZoneInfo (system.cgi date/view). The TimeZoneConverter.Posix package the
// code names is not served, so this is written from its one caller: "STD-offset[DST,start,end]",
// with rules as Mm.w.d[/time] (w = 5 for the last week), as POSIX defines them.
using System;
using System.Globalization;
using System.Linq;

namespace TimeZoneConverter.Posix
{
    public static class PosixTimeZone
    {
        public static string FromTimeZoneInfo(TimeZoneInfo tz)
        {
            DateTime now = DateTime.UtcNow;
            TimeZoneInfo.AdjustmentRule rule = tz.GetAdjustmentRules()
                .FirstOrDefault(r => r.DateStart <= now && r.DateEnd >= now && r.DaylightDelta != TimeSpan.Zero);

            string std = Abbreviation(tz.StandardName, "STD");
            string result = std + Offset(tz.BaseUtcOffset);
            if (rule == null || !tz.SupportsDaylightSavingTime)
                return result;

            string dst = Abbreviation(tz.DaylightName, "DST");
            result += dst;
            if (rule.DaylightDelta != TimeSpan.FromHours(1))
                result += Offset(tz.BaseUtcOffset + rule.DaylightDelta);
            return result + "," + Rule(rule.DaylightTransitionStart) + "," + Rule(rule.DaylightTransitionEnd);
        }

        // POSIX counts the offset west of Greenwich: UTC+9 is "-9".
        private static string Offset(TimeSpan utcOffset)
        {
            TimeSpan west = utcOffset.Negate();
            string sign = west < TimeSpan.Zero ? "-" : "";
            west = west.Duration();
            string text = sign + ((int)west.TotalHours).ToString(CultureInfo.InvariantCulture);
            if (west.Minutes != 0 || west.Seconds != 0)
                text += ":" + west.Minutes.ToString("00") + (west.Seconds != 0 ? ":" + west.Seconds.ToString("00") : "");
            return text;
        }

        private static string Rule(TimeZoneInfo.TransitionTime t)
        {
            string time = "";
            TimeSpan tod = t.TimeOfDay.TimeOfDay;
            if (tod != TimeSpan.FromHours(2))
                time = "/" + (int)tod.TotalHours + (tod.Minutes != 0 || tod.Seconds != 0 ? ":" + tod.Minutes.ToString("00") + (tod.Seconds != 0 ? ":" + tod.Seconds.ToString("00") : "") : "");
            if (t.IsFixedDateRule)
                return "J" + new DateTime(2001, t.Month, t.Day).DayOfYear + time;
            return "M" + t.Month + "." + t.Week + "." + (int)t.DayOfWeek + time;
        }

        // Letters only, at least three (POSIX); names like "Korea Standard Time" give "KST".
        private static string Abbreviation(string name, string fallback)
        {
            if (string.IsNullOrEmpty(name))
                return fallback;
            string letters = new string(name.Where(char.IsLetter).ToArray());
            if (!name.Contains(" ") && letters.Length >= 3 && letters.Length <= 6)
                return letters;
            string initials = new string(name.Split(new[] { ' ' }, StringSplitOptions.RemoveEmptyEntries).Where(w => char.IsLetter(w[0])).Select(w => char.ToUpperInvariant(w[0])).ToArray());
            return initials.Length >= 3 ? initials : fallback;
        }
    }
}
