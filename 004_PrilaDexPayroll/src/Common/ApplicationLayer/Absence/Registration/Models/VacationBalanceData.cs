/*
 * Stores a snapshot of remaining vacation as read-only doubles, so fractional days and hours fit.
 * Values are kept exactly as passed, with no checks and no conversion between days and hours.
 */
using PrilaDex.Payroll.Interfaces.Business;

namespace PrilaDex.Payroll.Common.ApplicationLayer.Absence.Registration.Models
{
    public class VacationBalanceData
    {
        public readonly double VacationDaysLeft;
        public readonly double VacationHoursLeft;
        public readonly double VacationOverdueDays;
        public readonly double VacationOnDemandDaysLeft;

        /// <summary>
        /// Arguments follow field order, and since all four are doubles, their positions must be
        /// matched by hand.
        /// </summary>
        public VacationBalanceData(double vacationDaysLeft, double vacationHoursLeft, double vacationOverdueDays, double vacationOnDemandDaysLeft)
        {
            VacationDaysLeft = vacationDaysLeft;
            VacationHoursLeft = vacationHoursLeft;
            VacationOverdueDays = vacationOverdueDays;
            VacationOnDemandDaysLeft = vacationOnDemandDaysLeft;
        }
    }
}
