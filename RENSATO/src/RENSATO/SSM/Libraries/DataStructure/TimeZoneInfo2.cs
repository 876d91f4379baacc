/*
 * Wraps a Win32-style TIME_ZONE_INFORMATION record in a System.TimeZoneInfo built from its bias
 * and transition dates, then uses that zone to convert between seconds-since-1970 UTC values,
 * DateTime and SYSTEM_TIME. Within this class, SetTimeZoneInfo (run by the constructor) is what
 * assigns m_TzInfo, m_nDaylightBias and m_TzInfoXml, and the conversions and DST queries read
 * m_TzInfo after that. The DST helpers read only the first adjustment rule and rebuild concrete
 * dates for a given year through convert_time_dayofeweek. The == operator compares derived values
 * (daylight bias, DST start/end strings, bias parsed back from the display name, DST support), not
 * references.
 */
using System;
using System.Collections.Generic;
using System.Runtime.InteropServices;
using System.Xml.Serialization;
using RENSATO.SSM.Libraries.DataStructure;
using RENSATO.SSM.Libraries.DataStructure.Json;

namespace RENSATO.SSM.Libraries.DataStructure
{
    #region TimeZone info

    /// <summary>
    /// Holds one time zone as both the raw record, kept in XML-friendly form, and the
    /// System.TimeZoneInfo derived from it.
    /// </summary>
    [Serializable]
    public class TimeZoneInfo2
    {
        #region Structure TIME_ZONE_INFORMATION
        /// <summary>
        /// Mirrors the Win32 SYSTEMTIME fields. In a transition date, wMonth 0 means "no
        /// transition", and wDay is passed on as the week-of-month index (1 to 5) rather than a
        /// calendar day.
        /// </summary>
        public struct SYSTEMTIME
        {
            [MessageDistributor(MessageType.CLIENT | MessageType.SERVER)]
            public ushort wYear;
            [MessageDistributor(MessageType.CLIENT | MessageType.SERVER)]
            public ushort wMonth;
            [MessageDistributor(MessageType.CLIENT | MessageType.SERVER)]
            public ushort wDayOfWeek;
            [MessageDistributor(MessageType.CLIENT | MessageType.SERVER)]
            public ushort wDay;
            [MessageDistributor(MessageType.CLIENT | MessageType.SERVER)]
            public ushort wHour;
            [MessageDistributor(MessageType.CLIENT | MessageType.SERVER)]
            public ushort wMinute;
            [MessageDistributor(MessageType.CLIENT | MessageType.SERVER)]
            public ushort wSecond;
            [MessageDistributor(MessageType.CLIENT | MessageType.SERVER)]
            public ushort wMilliseconds;
        }
        /// <summary>
        /// The sequential Unicode layout lets the struct be marshaled to and from the native
        /// TIME_ZONE_INFORMATION.
        /// </summary>
        [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Unicode)]
        public struct TIME_ZONE_INFORMATION
        {
            /// <summary>
            /// Minutes to add to local time to get UTC, so zones east of UTC are negative (UTC+9 is
            /// -540). SetTimeZoneInfo divides by -60 to flip the sign.
            /// </summary>
            [MarshalAs(UnmanagedType.I4)]
            [MessageDistributor(MessageType.CLIENT | MessageType.SERVER)]
            public int Bias;
            /// <summary>
            /// Marshaled as an inline buffer of 32 characters, terminator included.
            /// </summary>
            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 32)]
            [MessageDistributor(MessageType.CLIENT | MessageType.SERVER)]
            public string StandardName;
            [MessageDistributor(MessageType.CLIENT | MessageType.SERVER)]
            public SYSTEMTIME StandardDate;
            [MarshalAs(UnmanagedType.I4)]
            [MessageDistributor(MessageType.CLIENT | MessageType.SERVER)]
            public int StandardBias;
            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 32)]
            [MessageDistributor(MessageType.CLIENT | MessageType.SERVER)]
            public string DaylightName;
            [MessageDistributor(MessageType.CLIENT | MessageType.SERVER)]
            public SYSTEMTIME DaylightDate;
            /// <summary>
            /// SetTimeZoneInfo copies this into m_nDaylightBias, while the adjustment rule it
            /// builds uses a fixed 60-minute delta.
            /// </summary>
            [MarshalAs(UnmanagedType.I4)]
            [MessageDistributor(MessageType.CLIENT | MessageType.SERVER)]
            public int DaylightBias;
        }
        #endregion

        #region Constructor/Destructor
        /// <summary>
        /// Constructor                    
        /// </summary>
        /// <param name="tzInfo">TIME_ZONE_INFORMATION</param>
        public TimeZoneInfo2(TIME_ZONE_INFORMATION tzInfo)
        {
            // Construction and later reassignment go through the same method, so both leave the
            // object in the same state.
            SetTimeZoneInfo(tzInfo);
        }
        #endregion

        #region Public Methods
        /// <summary>
        /// Copy
        /// </summary>
        /// <returns></returns>
        public TimeZoneInfo2 Copy()
        {
            // The clone is shallow: it shares the same TimeZoneInfo and TimeZoneInformationXml
            // instances. SetTimeZoneInfo replaces those fields rather than changing the objects,
            // so resetting one copy leaves the other intact.
            return (TimeZoneInfo2)this.MemberwiseClone();
        }
        /// <summary>
        /// TimeZoneInformation With XML
        /// </summary>
        /// <returns></returns>
        public TimeZoneInformationXml GetTimeZoneInfoXml()
        {
            return m_TzInfoXml;
        }
        /// <summary>
        /// Set Time Zone Info
        /// </summary>
        /// <param name="tzInfo">TIME_ZONE_INFORMATION</param>
        public void SetTimeZoneInfo(TIME_ZONE_INFORMATION tzInfo)
        {
            // The XML form and daylight bias are stored before the zone is built, so they stay set
            // even when zone creation falls into the catch branch.
            m_TzInfoXml = new TimeZoneInformationXml(tzInfo);
            m_nDaylightBias = tzInfo.DaylightBias;
            // Integer division truncates toward zero. For Bias -330, nHour = 5 and nMinute = 30,
            // giving "(GMT+05:30)". For Bias 210, nHour = -3 and nMinute = -30, giving
            // "(GMT-03:30)".
            int nHour = tzInfo.Bias / (-60);
            // The minute part takes the hour's sign, so TimeSpan(nHour, nMinute, 0) moves both
            // parts the same way.
            int nMinute = (nHour >= 0) ? Math.Abs(tzInfo.Bias % 60) : (Math.Abs(tzInfo.Bias % 60) * -1);
            // GetBias parses this exact layout back from DisplayName. For Bias -540 it produces
            // "(GMT+09:00)".
            string strId = string.Format("(GMT{0}{1:d02}:{2:d02})", ((nHour >= 0) ? "+" : "-"), Math.Abs(nHour), Math.Abs(nMinute));
            try
            {
                // A DST rule is built only when both transition dates carry a month. Otherwise the
                // zone gets a fixed offset.
                if (tzInfo.DaylightDate.wMonth != 0 && tzInfo.StandardDate.wMonth != 0)
                {
                    // A minute above 59 would make the DateTime constructor throw, so it is reset
                    // to 0. An invalid hour still throws and falls back through the catch.
                    if (tzInfo.DaylightDate.wMinute > 59)
                    {
                        tzInfo.DaylightDate.wMinute = 0;
                    }
                    // A floating rule needs its time of day on 0001-01-01. Here wDay is the week
                    // number (5 means last), and wDayOfWeek casts to DayOfWeek with 0 as Sunday.
                    // Month 3, day 2, weekday 0, hour 2 means the second Sunday of March at 02:00.
                    var ds = System.TimeZoneInfo.TransitionTime.CreateFloatingDateRule(new DateTime(1, 1, 1, tzInfo.DaylightDate.wHour, tzInfo.DaylightDate.wMinute, 0), tzInfo.DaylightDate.wMonth, tzInfo.DaylightDate.wDay, (DayOfWeek)tzInfo.DaylightDate.wDayOfWeek);
                    if (tzInfo.StandardDate.wMinute > 59)
                    {
                        tzInfo.StandardDate.wMinute = 0;
                    }
                    var de = System.TimeZoneInfo.TransitionTime.CreateFloatingDateRule(new DateTime(1, 1, 1, tzInfo.StandardDate.wHour, tzInfo.StandardDate.wMinute, 0), tzInfo.StandardDate.wMonth, tzInfo.StandardDate.wDay, (DayOfWeek)tzInfo.StandardDate.wDayOfWeek);
                    DateTime tStartDate = new DateTime(1, 1, 1);
                    var tEndDate = DateTime.MaxValue;
                    // The rule covers 0001-01-01 through DateTime.MaxValue.Date, because the end
                    // date must carry no time component. The DST shift is a fixed hour.
                    System.TimeZoneInfo.AdjustmentRule adjRule = System.TimeZoneInfo.AdjustmentRule.CreateAdjustmentRule(tStartDate, tEndDate.Date, new TimeSpan(0, 60, 0), ds, de);
                    List<System.TimeZoneInfo.AdjustmentRule> tTmp = new List<System.TimeZoneInfo.AdjustmentRule>() { adjRule };
                    System.TimeZoneInfo.AdjustmentRule[] adjustRule = new System.TimeZoneInfo.AdjustmentRule[tTmp.Count];
                    // This yields a one-element rule array. Every DST helper below reads index 0.
                    tTmp.CopyTo(adjustRule);
                    // The display name strId is what GetBias later parses. CreateCustomTimeZone
                    // rejects invalid rule combinations or offsets by throwing, which is handled
                    // below.
                    this.m_TzInfo = System.TimeZoneInfo.CreateCustomTimeZone("Standard Time", new TimeSpan(nHour, nMinute, 0), strId, "Standard Time", "Daylight Time", adjustRule);
                }
                else
                {
                    this.m_TzInfo = System.TimeZoneInfo.CreateCustomTimeZone("Standard Time", new TimeSpan(nHour, nMinute, 0), strId, "Standard Time");
                }
            }
            catch (Exception e)
            {
                System.Diagnostics.Trace.WriteLine("[EXCEPTION TimeZoneInfo2.SetTimeZoneInfo : " + e.Message);
                // The fallback builds a zone without DST from the same offset. If the offset
                // itself is out of range (beyond ±14 hours), this call throws too and the
                // exception leaves the method.
                this.m_TzInfo = System.TimeZoneInfo.CreateCustomTimeZone("Standard Time", new TimeSpan(nHour, nMinute, 0), strId, "Standard Time");
            }
        }
        /// <summary>
        /// Convert like __time64_t to SYSTEMTIME
        /// </summary>
        /// <param name="tTime">UTC time</param>
        /// <returns></returns>
        public SYSTEM_TIME ConvertTimeTToSystemTime(uint tTime)
        {
            // The fields come from the zone-local time and are narrowed into SYSTEM_TIME's field
            // types.
            DateTime tTmp = ConvertTimeTToDateTime(tTime);
            SYSTEM_TIME sTime = new SYSTEM_TIME();
            sTime.wYear = (short)tTmp.Year;
            sTime.wMonth = (byte)tTmp.Month;
            sTime.wDay = (byte)tTmp.Day;
            sTime.wHour = (byte)tTmp.Hour;
            sTime.wMinute = (byte)tTmp.Minute;
            sTime.wSecond = (byte)tTmp.Second;

            var baseDateTime = new DateTime(1970, 1, 1, 0, 0, 0, DateTimeKind.Utc);
            baseDateTime = baseDateTime.AddTicks((long)tTime * 10000000);

            // DST is tested on the UTC-kind instant, not on the converted local time. That way the
            // hour repeated when clocks fall back is still classified by the real moment.
            sTime.bDST = (IsDaylightSavingTime(baseDateTime)) ? (byte)1 : (byte)0;

            return sTime;
        }
        /// <summary>
        /// Convert SYSTEMTIME to like __time64_t
        /// </summary>
        /// <param name="sTime">SYSTEMTIME</param>
        /// <returns></returns>
        public uint ConvertSystemTimeToTimeT(SYSTEM_TIME sTime)
        {
            // Returns 0 only when year, month and day are all at or below 1970/1/1, for example
            // 1970-01-01 at any hour.
            if (sTime.wYear <= 1970 && sTime.wMonth <= 1 && sTime.wDay <= 1)
            {
                return 0;
            }
            // Only BaseUtcOffset is removed from the local seconds, with no daylight adjustment.
            // For a UTC+9 zone, 32400 seconds are subtracted.
            return CommUtil.ConvertSystemTimeToLocalTimeT(sTime) - (uint)this.m_TzInfo.BaseUtcOffset.TotalSeconds;
        }
        /// <summary>
        /// UTC 초단위 시간값을 타임존의 로컬 시간으로 변환해줌
        /// </summary>
        /// <param name="tTime">UTC 초단위 시간</param>
        /// <returns>로컬 시간</returns>
        public DateTime ConvertTimeTToDateTime(uint tTime)
        {
            DateTime baseDateTime = new DateTime(1970, 1, 1, 0, 0, 0, DateTimeKind.Utc);
            // One second is 10,000,000 ticks. Because tTime is uint, only instants from 1970 up to
            // early 2106 can be expressed.
            baseDateTime = baseDateTime.AddTicks((long)tTime * 10000000);
            if (m_TzInfo == null)
            {
                // With no zone, the result is the UTC instant itself with Utc kind.
                return baseDateTime;
            }
            // For a UTC+9 zone, tTime 0 gives 1970-01-01 09:00.
            return System.TimeZoneInfo.ConvertTime(baseDateTime, m_TzInfo);
        }
        /// <summary>
        /// 시간 값을 UTC 초단위 시간으로 변환함
        /// </summary>
        /// <param name="dt">시간</param>
        /// <returns>UTC 초단위 시간</returns>
        public long ConvertDateTimeToTimeT(DateTime dt)
        {
            // Subtract ignores Kind, so this Unspecified epoch works for UTC inputs as well.
            DateTime baseDateTime = new DateTime(1970, 1, 1, 0, 0, 0, 0);
            if (dt.Kind == DateTimeKind.Utc)
            {
                return (int)(dt.Subtract(baseDateTime).Ticks / 10000000);
            }
            if (m_TzInfo == null)
            {
                return (int)(dt.Subtract(baseDateTime).Ticks / 10000000);
            }
            // A Local-kind time is relabeled as Unspecified so it is read as wall-clock time in
            // m_TzInfo. ConvertTimeToUtc throws when a Local-kind value is paired with a non-local
            // source zone.
            DateTime tDt = (dt.Kind == DateTimeKind.Local) ? DateTime.SpecifyKind(dt, DateTimeKind.Unspecified) : dt;
            return (int)(this.ConvertTimeToUtc(tDt, this.m_TzInfo).Subtract(baseDateTime).Ticks / 10000000);
        }
        /// <summary>
        /// Datetime Converter
        /// </summary>
        /// <param name="dt">Datetime</param>
        /// <param name="tz">local my Info</param>
        /// <returns></returns>
        public DateTime ConvertTimeToUtc(DateTime dt, System.TimeZoneInfo tz)
        {
            DateTime ret;
            try
            {
                // Conversion uses m_TzInfo, and the tz parameter is used only in the fallback. A
                // wall time inside the skipped spring-forward hour is invalid and throws here.
                ret = System.TimeZoneInfo.ConvertTimeToUtc(dt, m_TzInfo);

            }
            catch (Exception e)
            {
                System.Diagnostics.Trace.WriteLine("[EXCEPTION] TimeZoneInfo2.ConvertTimeToUtc : " + e.Message);
                // The fallback subtracts only the base offset and marks the result as Utc. For a
                // UTC+9 zone, 02:30 becomes 17:30 of the previous day.
                ret = dt.AddTicks(-(long)tz.BaseUtcOffset.TotalSeconds * 10000000);
                ret = DateTime.SpecifyKind(ret,DateTimeKind.Utc);
                return ret;
            }
            return ret;
        }
        /// <summary>
        /// Indicates whether a time falls within a time zone's daylight saving time range.
        /// </summary>
        /// <param name="dt">Currnet Datetime</param>
        /// <returns>true : Applied time, false : Default time</returns>
        public bool IsDaylightSavingTime(DateTime dt)
        {
            // Relies on m_TzInfo, which the constructor always assigns through SetTimeZoneInfo. A
            // Utc-kind argument is converted into the zone before the test.
            return m_TzInfo.IsDaylightSavingTime(dt);
        }
        /// <summary>
        /// Get Time Info
        /// </summary>
        /// <returns>TimeZoneInfo</returns>
        public System.TimeZoneInfo GetTimeZoneInfo()
        {
            return m_TzInfo;
        }
        /// <summary>
        /// Get Daylight Bias
        /// </summary>
        /// <returns>Daylight bias</returns>
        public int GetDaylightBias()
        {
            return m_nDaylightBias;
        }
        /// <summary>
        /// Index에 대한 요일을 설정해서 요일에 대한 날짜를 구함
        /// </summary>
        /// <param name="year">년도</param>
        /// <param name="month">월</param>
        /// <param name="week">몇 주, 1 ~ 5 (5 : 마지막 주)</param>
        /// <param name="dayofweek">요일, 0 : Sunday ~ 6 : Saturday</param>
        /// <param name="hour">시</param>
        /// <param name="min">분</param>
        /// <returns></returns>
        public DateTime convert_time_dayofeweek(int year, int month, int week, int dayofweek, int hour, int min)
        {
            DateTime curTime;
            int cnt = 0;
            // Walks the month one day at a time, counting the days that match dayofweek, and stops
            // when the count reaches week. If week exceeds the number of matches, the last match
            // is used, which is how 5 means "last".
            curTime = new DateTime(year, month, 1, 0, 0, 0);
            int skipCount = 0;
            var firstDate = new DateTime(year, month, 1);
            int firstDayOfWeek = Convert.ToInt32(firstDate.DayOfWeek);
            int ruleDay = DateTime.DaysInMonth(year, month);
            var lastDate = new DateTime(year, month, ruleDay);
            int endDayOfweek = Convert.ToInt32(lastDate.DayOfWeek);

            DateTime CurrrentDate = curTime;
            int CurrentWeek = 1;
            int index = 0;
            int lastIndex = -1;
            bool bFound = false;
            for (int i = 0; i < ruleDay; i++)
            {
                if ((int)CurrrentDate.DayOfWeek == dayofweek)
                {
                    lastIndex = index;
                    if (CurrentWeek == week)
                    {
                        bFound = true;
                        break;
                    }
                    ++CurrentWeek;
                }
                CurrrentDate = CurrrentDate.AddDays(1);
                ++index;
            }
            // Example for March 2024, week 2, Sunday: the 1st is a Friday, the Sundays sit at
            // index 2 and 9, and the match at index 9 gives March 10. For November 2024, week 5,
            // Sunday, there are only four Sundays, so lastIndex 23 gives the 24th. A dayofweek
            // outside 0 to 6 never matches, so index ends at ruleDay and the result is the first
            // of the next month.
            skipCount = (bFound || lastIndex < 0) ? index : lastIndex;

            curTime = curTime.AddDays(skipCount);
            // The hour is added to midnight of the chosen day.
            curTime = curTime.AddHours(hour);
            return curTime;
        }
        /// <summary>
        /// check dst duplicate
        /// </summary>
        /// <param name="curTime">called date</param>        
        /// <returns>true : in duplicate range, false : otherwise</returns>
        public bool CheckDstDuplicateRange(DateTime curTime)
        {
            if (m_TzInfo != null)
            {
                System.TimeZoneInfo.AdjustmentRule[] adjustRule = m_TzInfo.GetAdjustmentRules();
                if (adjustRule.Length <= 0)
                {
                    return false;
                }
                System.TimeZoneInfo.TransitionTime trEnd = adjustRule[0].DaylightTransitionEnd;
                // The end-of-DST transition is rebuilt for curTime's own year.
                DateTime tEnd = this.convert_time_dayofeweek(curTime.Year, trEnd.Month, trEnd.Week, Convert.ToInt32(trEnd.DayOfWeek), trEnd.TimeOfDay.Hour, trEnd.TimeOfDay.Minute);
                var ret = tEnd.AddHours(-1);
                // Returns true only for times within the hour ending at the transition, both ends
                // included. With an end of first Sunday in November at 02:00 in 2024, the window
                // is Nov 3 01:00 to 02:00. Ticks are compared regardless of Kind.
                if (ret.Ticks > curTime.Ticks || tEnd.Ticks < curTime.Ticks)
                {
                    return false;
                }
                return true;
            }
            else
            {
                return false;
            }
        }
        /// <summary>
        /// Get Daylight Saving Start Time
        /// </summary>
        /// <param name="nYear"></param>
        /// <returns></returns>
        public DateTime GetDaylightSavingStartTime(int nYear)
        {
            // 1970-01-01 is returned when there is no zone or no DST rule.
            DateTime tTime = new DateTime(1970, 01, 1, 0, 0, 0);
            if (m_TzInfo != null)
            {
                System.TimeZoneInfo.AdjustmentRule[] adjustRule = m_TzInfo.GetAdjustmentRules();
                if (adjustRule.Length <= 0)
                {
                    return tTime;
                }
                System.TimeZoneInfo.TransitionTime trStart = adjustRule[0].DaylightTransitionStart;
                tTime = this.convert_time_dayofeweek(nYear, trStart.Month, trStart.Week, Convert.ToInt32(trStart.DayOfWeek), trStart.TimeOfDay.Hour, trStart.TimeOfDay.Minute);
            }
            return tTime;
        }
        /// <summary>
        /// Get Bias(min)
        /// </summary>
        /// <returns></returns>
        public int GetBias()
        {
            // Takes characters 4 to 9 of "(GMT+09:00)", which is "+09:00". That gives 9*60+0 =
            // 540, negated to -540 so it matches the Win32 Bias sign. This only works while
            // DisplayName has the layout written by SetTimeZoneInfo.
            string strTemp = m_TzInfo.DisplayName.Substring(4, 6);
            int nBias = ((Convert.ToInt32(strTemp.Substring(1, 2)) * 60) + Convert.ToInt32(strTemp.Substring(4, 2)));
            if (strTemp[0] == '+')  // 숫자를 뺄셈 연산해야 바른 값을 나타냄
            {
                nBias *= (-1);
            }
            return nBias;
        }
        /// <summary>
        /// Use Offset saving time
        /// </summary>
        /// <returns></returns>
        public int UseDaylightSavingTime()
        {
            // Returns 1 when the zone was created with a DST rule, otherwise 0.
            return Convert.ToInt32(m_TzInfo.SupportsDaylightSavingTime);
        }
        /// <summary>
        /// Get DST Start string
        /// [(int)Month][(int)Week][(int)DayOfweek][(int)TimeOfDay.Hour]
        /// </summary>
        /// <returns></returns>
        public string GetDSTStart()
        {
            string strTemp = "";
            if (m_TzInfo != null)
            {
                System.TimeZoneInfo.AdjustmentRule[] adjustRule = m_TzInfo.GetAdjustmentRules();
                if (adjustRule.Length <= 0)
                {
                    return strTemp;
                }
                System.TimeZoneInfo.TransitionTime trStart = adjustRule[0].DaylightTransitionStart;
                // Month and hour are padded to two digits, week and weekday to one. The second
                // Sunday of March at 02:00 gives "032002". Minutes are not included.
                strTemp += string.Format("{0:D02}{1:D01}{2:D01}{3:D02}", trStart.Month, trStart.Week, (int)trStart.DayOfWeek, trStart.TimeOfDay.Hour);
            }
            return strTemp;
        }
        /// <summary>
        /// Get DST End string
        /// [(int)Month][(int)Week][(int)DayOfweek][(int)TimeOfDay.Hour]
        /// </summary>
        /// <returns></returns>
        public string GetDSTEnd()
        {
            string strTemp = "";
            if (m_TzInfo != null)
            {
                System.TimeZoneInfo.AdjustmentRule[] adjustRule = m_TzInfo.GetAdjustmentRules();
                if (adjustRule.Length <= 0)
                {
                    return strTemp;
                }
                System.TimeZoneInfo.TransitionTime trEnd = adjustRule[0].DaylightTransitionEnd;
                // Same layout as GetDSTStart, for the end transition. The first Sunday of November
                // at 02:00 gives "111002".
                strTemp += string.Format("{0:D02}{1:D01}{2:D01}{3:D02}", trEnd.Month, trEnd.Week, (int)trEnd.DayOfWeek, trEnd.TimeOfDay.Hour);
            }
            return strTemp;
        }
        #endregion
        #region Override
        /// <summary>
        /// Equals and GetHashCode keep the object identity behaviour, so Equals(object) and
        /// hash-based collections use references, while == below compares zone content.
        /// </summary>
        public override bool Equals(object obj)
        {
            return base.Equals(obj);
        }
        public override int GetHashCode()
        {
            return base.GetHashCode();
        }
        /// <summary>
        /// Check Time Zone Infomation 
        /// </summary>
        /// <param name="tzf1">TimeZoneInfo2</param>
        /// <param name="tzf2">TimeZoneInfo2</param>
        /// <returns></returns>
        public static bool operator ==(TimeZoneInfo2 tzf1, TimeZoneInfo2 tzf2)
        {
            // ReferenceEquals is used so the null checks don't call this overloaded operator
            // again.
            if (ReferenceEquals(tzf1, tzf2))
            {
                return true;
            }
            if (ReferenceEquals(tzf1, null) || ReferenceEquals(tzf2, null))
            {
                return false;
            }
            // Two zones compare equal when their daylight bias, DST start/end strings, parsed bias
            // and DST flag all match. Names and transition minutes are not compared.
            return tzf1.GetDaylightBias() == tzf2.GetDaylightBias() && tzf1.GetDSTStart().Equals(tzf2.GetDSTStart()) && tzf1.GetDSTEnd().Equals(tzf2.GetDSTEnd()) && tzf1.GetBias() == tzf2.GetBias() && tzf1.UseDaylightSavingTime() == tzf2.UseDaylightSavingTime();
        }
        public static bool operator !=(TimeZoneInfo2 tzf1, TimeZoneInfo2 tzf2)
        {
            return !(tzf1 == tzf2);
        }
        #endregion

        #region Property
        /// <summary>
        /// The zone built by SetTimeZoneInfo, read by every conversion and DST query.
        /// </summary>
        [MessageDistributor(MessageType.CLIENT | MessageType.SERVER)]
        public System.TimeZoneInfo m_TzInfo;
        /// <summary>
        /// Daylight bias copied unchanged from the source record, in minutes.
        /// </summary>
        [MessageDistributor(MessageType.CLIENT | MessageType.SERVER)]
        public int m_nDaylightBias;
        #endregion

        #region Private Member
        /// <summary>
        /// XML-friendly form of the last record passed to SetTimeZoneInfo, returned by
        /// GetTimeZoneInfoXml and shared with clones made by Copy.
        /// </summary>
        private TimeZoneInformationXml m_TzInfoXml;
        #endregion
    }

    #endregion
}
