using System;

namespace PrilaDex.Payroll.Reminders.ApplicationLayer
{
    public static class QuarterHourExtensions
    {
        /// <summary>
        /// The next full quarter of an hour after the time (10:05 gives 10:15, 10:15 gives 10:30).
        /// </summary>
        public static DateTime RoundUpHourToNextFullQuarter(this DateTime value)
        {
            var quarter = TimeSpan.TicksPerMinute * 15;
            return new DateTime(value.Ticks - value.Ticks % quarter + quarter, value.Kind);
        }
    }
}
