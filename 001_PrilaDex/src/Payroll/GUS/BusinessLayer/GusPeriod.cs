/*
 * Describes a reporting period as a year plus either a month or a quarter, with zero meaning
 * unset. It turns the period into a label or into its first and last calendar days. Month set with
 * Quarter zero means one month, Quarter set with Month zero means a quarter, and both zero means
 * the whole year.
 */
using PrilaDex.Payroll.GUS.Interfaces;
using System;

namespace PrilaDex.Payroll.GUS.BusinessLayer
{
    public class GusPeriod : IGusPeriod
    {
        public GusPeriod() { }

        public GusPeriod(int year, int month, int quarter) : this()
        {
            Year = year;
            Month = month;
            Quarter = quarter;
        }

        /// <summary>
        /// A month gives zero-padded "yyyy-MM", a quarter gives the four-digit year, "kwartał" and
        /// the number, and a year alone gives four digits; with both Month and Quarter non-zero the
        /// result stays empty.
        /// </summary>
        public override string ToString()
        {
            string returnVa = string.Empty;
            if (Quarter == 0 && Month != 0)
            {
                returnVa = $"{Year:D4}-{Month:D2}";
                return returnVa;
            }

            if (Quarter != 0 && Month == 0)
            {
                returnVa = $"{Year:D4} kwartał {Quarter:D}";
                return returnVa;
            }

            if (Quarter == 0 && Month == 0)
            {
                returnVa = $"{Year:D4}";
            }

            return returnVa;
        }

        /// <summary>
        /// Quarters 1–4 start on the first of January, April, July and October; any other
        /// combination, such as both fields non-zero or a quarter outside 1–4, falls back to
        /// today's date.
        /// </summary>
        public DateTime GetFirstDayOfPeriod()
        {
            if (Quarter == 0 && Month != 0)
            {
                return new DateTime(Year, Month, 1);
            }
            else if (Quarter != 0 && Month == 0)
            {
                switch (Quarter)
                {
                    case 1:
                        return new DateTime(Year, 1, 1);
                    case 2:
                        return new DateTime(Year, 4, 1);
                    case 3:
                        return new DateTime(Year, 7, 1);
                    case 4:
                        return new DateTime(Year, 10, 1);
                }
            }
            else if (Quarter == 0 && Month == 0)
            {
                return new DateTime(Year, 1, 1);
            }

            return System.DateTime.Today;
        }

        public DateTime GetLastDayOfPeriod()
        {
            if (Quarter == 0 && Month != 0)
            {
                // DaysInMonth handles month length and leap years, so February ends on the 28th or
                // the 29th.
                return new DateTime(Year, Month, DateTime.DaysInMonth(Year, Month));
            }
            else if (Quarter != 0 && Month == 0)
            {
                switch (Quarter)
                {
                    case 1:
                        return new DateTime(Year, 3, 31);
                    case 2:
                        return new DateTime(Year, 6, 30);
                    case 3:
                        return new DateTime(Year, 9, 30);
                    case 4:
                        return new DateTime(Year, 12, 31);
                }
            }
            else if (Quarter == 0 && Month == 0)
            {
                return new DateTime(Year, 12, 31);
            }

            return System.DateTime.Today;
        }

        public int Year { get; set; }

        public int Month { get; set; }

        public int Quarter { get; set; }
    }
}
