using System;

namespace PrilaDex.Payroll.Reminders.ApplicationLayer.Extensions
{
    public static class DateTimeExtensions
    {
        /// <summary>
        /// Cuts the time down to a whole multiple of the given ticks (TimeSpan.TicksPerMinute
        /// drops the seconds).
        /// </summary>
        public static DateTime Truncate(this DateTime value, long ticks)
        {
            return new DateTime(value.Ticks - value.Ticks % ticks, value.Kind);
        }
    }
}
