/*
 * Stores the result of a vacation-length calculation: whole day counts as ints and hour or
 * norm-based amounts as doubles.
 */
namespace PrilaDex.Payroll.Common.ApplicationLayer.Absence.Registration.Models
{
    public class VacationDuration
    {
        public readonly int Days;
        public readonly int TouchedWorkDays;
        public readonly double DaysByDailyNorm;
        public readonly double Hours;

        /// <summary>
        /// Hours comes first here, unlike the field order, and values are stored unchecked.
        /// </summary>
        public VacationDuration(double hours, int days, int touchedWorkDays, double daysByDailyNorm)
        {
            Hours = hours;
            Days = days;
            TouchedWorkDays = touchedWorkDays;
            DaysByDailyNorm = daysByDailyNorm;
        }
    }
}
