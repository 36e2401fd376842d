using System;

namespace PrilaDex.Payroll.Interfaces.Business
{
    /// <summary>
    /// Month bounds of a date; the time of day is dropped.
    /// </summary>
    public static class DateTimeExtensions
    {
        public static DateTime GetFirstDayOfMonth(this DateTime date)
        {
            return new DateTime(date.Year, date.Month, 1);
        }

        public static DateTime GetLastDayOfMonth(this DateTime date)
        {
            return new DateTime(date.Year, date.Month, DateTime.DaysInMonth(date.Year, date.Month));
        }
    }
}
