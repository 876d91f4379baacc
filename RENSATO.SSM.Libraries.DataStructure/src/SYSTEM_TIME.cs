using System;
using Newtonsoft.Json;

namespace RENSATO.SSM.Libraries.DataStructure
{
    /// <summary>
    /// A wall-clock time as the devices and the XML schedules carry it (year as short, the rest
    /// as bytes, bDST 1 while daylight saving time applies). All fields 0 means "not set".
    /// </summary>
    [Serializable]
    public struct SYSTEM_TIME
    {
        public short wYear;
        public byte wMonth;
        public byte wDay;
        public byte wHour;
        public byte wMinute;
        public byte wSecond;
        public byte bDST;

        public SYSTEM_TIME(int year, int month, int day, int hour, int minute, int second, int dst)
        {
            wYear = (short)year;
            wMonth = (byte)month;
            wDay = (byte)day;
            wHour = (byte)hour;
            wMinute = (byte)minute;
            wSecond = (byte)second;
            bDST = (byte)dst;
        }

        public SYSTEM_TIME(DateTime time)
            : this(time.Year, time.Month, time.Day, time.Hour, time.Minute, time.Second,
                   time.IsDaylightSavingTime() ? 1 : 0)
        {
        }

        /// <summary>
        /// The local time now.
        /// </summary>
        public static SYSTEM_TIME Now
        {
            get { return new SYSTEM_TIME(DateTime.Now); }
        }

        /// <summary>
        /// DateTime ticks of the time; 0 when the time is not set. Not part of the JSON form.
        /// </summary>
        [JsonIgnore]
        public long Ticks
        {
            get { return ToDateTime().Ticks; }
        }

        /// <summary>
        /// DateTime.MinValue when the time is not set.
        /// </summary>
        public DateTime ToDateTime()
        {
            if (wYear == 0 && wMonth == 0 && wDay == 0) return DateTime.MinValue;
            return new DateTime(wYear, wMonth, wDay, wHour, wMinute, wSecond);
        }

        public SYSTEM_TIME AddSeconds(double seconds)
        {
            SYSTEM_TIME time = new SYSTEM_TIME(ToDateTime().AddSeconds(seconds));
            time.bDST = bDST;
            return time;
        }

        public void Reset()
        {
            wYear = 0; wMonth = 0; wDay = 0; wHour = 0; wMinute = 0; wSecond = 0; bDST = 0;
        }

        /// <summary>
        /// Writes the fields as property pairs; the caller writes the object start and end.
        /// </summary>
        public void WriteJsonData(ref JsonWriter writer)
        {
            writer.WritePropertyName(nameof(wYear)); writer.WriteValue(wYear);
            writer.WritePropertyName(nameof(wMonth)); writer.WriteValue(wMonth);
            writer.WritePropertyName(nameof(wDay)); writer.WriteValue(wDay);
            writer.WritePropertyName(nameof(wHour)); writer.WriteValue(wHour);
            writer.WritePropertyName(nameof(wMinute)); writer.WriteValue(wMinute);
            writer.WritePropertyName(nameof(wSecond)); writer.WriteValue(wSecond);
            writer.WritePropertyName(nameof(bDST)); writer.WriteValue(bDST);
        }

        public override string ToString()
        {
            return string.Format("{0:D4}-{1:D2}-{2:D2} {3:D2}:{4:D2}:{5:D2}", wYear, wMonth, wDay, wHour, wMinute, wSecond);
        }

        public override bool Equals(object obj)
        {
            return obj is SYSTEM_TIME && this == (SYSTEM_TIME)obj;
        }

        public override int GetHashCode()
        {
            return ToDateTime().GetHashCode() ^ bDST;
        }

        public static bool operator ==(SYSTEM_TIME a, SYSTEM_TIME b)
        {
            return a.wYear == b.wYear && a.wMonth == b.wMonth && a.wDay == b.wDay && a.wHour == b.wHour &&
                   a.wMinute == b.wMinute && a.wSecond == b.wSecond && a.bDST == b.bDST;
        }

        public static bool operator !=(SYSTEM_TIME a, SYSTEM_TIME b) { return !(a == b); }
        public static bool operator <(SYSTEM_TIME a, SYSTEM_TIME b) { return a.Ticks < b.Ticks; }
        public static bool operator >(SYSTEM_TIME a, SYSTEM_TIME b) { return a.Ticks > b.Ticks; }
        public static bool operator <=(SYSTEM_TIME a, SYSTEM_TIME b) { return a.Ticks <= b.Ticks; }
        public static bool operator >=(SYSTEM_TIME a, SYSTEM_TIME b) { return a.Ticks >= b.Ticks; }
    }
}
