using System;

namespace RENSATO.SSM.Libraries.DataStructure
{
    /// <summary>
    /// XML-serializable copy of a TimeZoneInfo2.TIME_ZONE_INFORMATION record (bias values in
    /// minutes, UTC = local + Bias). TimeZoneInfo2 keeps one; SecWriter copies it into the SEC header.
    /// </summary>
    [Serializable]
    public class TimeZoneInformationXml
    {
        public int Bias;
        public string StandardName;
        public SystemTimeXml StandardDate;
        public int StandardBias;
        public string DaylightName;
        public SystemTimeXml DaylightDate;
        public int DaylightBias;

        public TimeZoneInformationXml(TimeZoneInfo2.TIME_ZONE_INFORMATION tzInfo)
        {
            Bias = tzInfo.Bias;
            StandardName = tzInfo.StandardName;
            StandardDate = new SystemTimeXml(tzInfo.StandardDate);
            StandardBias = tzInfo.StandardBias;
            DaylightName = tzInfo.DaylightName;
            DaylightDate = new SystemTimeXml(tzInfo.DaylightDate);
            DaylightBias = tzInfo.DaylightBias;
        }
    }

    /// <summary>
    /// XML-serializable copy of a TimeZoneInfo2.SYSTEMTIME (in the transition dates wDay is the
    /// week of the month).
    /// </summary>
    [Serializable]
    public class SystemTimeXml
    {
        public ushort wYear;
        public ushort wMonth;
        public ushort wDayOfWeek;
        public ushort wDay;
        public ushort wHour;
        public ushort wMinute;
        public ushort wSecond;
        public ushort wMilliseconds;

        public SystemTimeXml(TimeZoneInfo2.SYSTEMTIME st)
        {
            wYear = st.wYear;
            wMonth = st.wMonth;
            wDayOfWeek = st.wDayOfWeek;
            wDay = st.wDay;
            wHour = st.wHour;
            wMinute = st.wMinute;
            wSecond = st.wSecond;
            wMilliseconds = st.wMilliseconds;
        }
    }
}
