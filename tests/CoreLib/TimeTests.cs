/*
 * Checks CommUtil's conversions between SYSTEM_TIME, DateTime and time_t. The "local" variants
 * round-trip wall-clock fields with no time-zone shift. ConvertDateTimeToTimeT and the
 * time_t-to-DateTime conversions treat time_t as UTC and return the DateTimeKind requested.
 */
using System;
using RENSATO.SSM.Libraries.DataStructure;
using Xunit;

namespace SSM.Tests.CoreLib
{
    /// <summary>
    /// SYSTEM_TIME to and from DateTime and time_t through CommUtil: "local" time_t counts the
    /// wall-clock fields of a SYSTEM_TIME from 1970 (recorders stamp frames so); plain time_t is UTC.
    /// </summary>
    public class TimeTests
    {
        [Fact]
        public void SystemTimeRoundTripsThroughLocalTimeT()
        {
            SYSTEM_TIME st = CommUtil.ConvertLocalTimeTToSystemTime(1700000000);

            // 1700000000 seconds after 1970 read as wall-clock fields gives 2023-11-14 22:13:20,
            // so the test machine's offset never enters.
            Assert.Equal(new DateTime(2023, 11, 14, 22, 13, 20), st.ToDateTime());
            Assert.Equal(1700000000u, CommUtil.ConvertSystemTimeToLocalTimeT(st));
            Assert.Equal(1700000000L, CommUtil.ConvertDateTimeToLocalTimeT(st.ToDateTime()));
            // One more minute in the fields adds exactly 60 to the result.
            Assert.Equal(1700000000u + 60, CommUtil.ConvertSystemTimeToLocalTimeT(new SYSTEM_TIME(new DateTime(2023, 11, 14, 22, 14, 20))));
        }

        [Fact]
        public void EmptySystemTimeGivesZero()
        {
            // A default SYSTEM_TIME maps to 0.
            Assert.Equal(0u, CommUtil.ConvertSystemTimeToLocalTimeT(new SYSTEM_TIME()));
        }

        [Fact]
        public void TimeTIsUtcWhateverTheDateTimeKind()
        {
            DateTime utc = new DateTime(2024, 2, 29, 12, 0, 0, DateTimeKind.Utc);

            Assert.Equal(1709208000L, CommUtil.ConvertDateTimeToTimeT(utc));
            // A local DateTime for the same instant gives the same value, so the input's Kind is
            // taken into account.
            Assert.Equal(1709208000L, CommUtil.ConvertDateTimeToTimeT(utc.ToLocalTime()));
            Assert.Equal(utc, CommUtil.ConvertTimeTToDateTime(1709208000L, DateTimeKind.Utc));
            Assert.Equal(utc.ToLocalTime(), CommUtil.ConvertTimeTToDateTime(1709208000L, DateTimeKind.Local));
            // 1709208000123 ms is the same instant plus 123 ms; the requested Kind is carried onto
            // the result.
            Assert.Equal(DateTimeKind.Local, CommUtil.ConvertMillisecondsTimeTToDateTime(1709208000123L, DateTimeKind.Local).Kind);
            Assert.Equal(utc.AddMilliseconds(123), CommUtil.ConvertMillisecondsTimeTToDateTime(1709208000123L, DateTimeKind.Utc));
        }
    }
}
