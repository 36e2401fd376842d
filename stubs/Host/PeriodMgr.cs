// Stands in for the native program's payroll periods (IPeriodMgr): it answers from the open
// periods, first open days and accounted HR data the test or run sets.
using System;
using System.Collections.Generic;
using System.Linq;
using PrilaDex.Payroll.Interfaces.Business;

namespace Stubs.Host
{
    public class PeriodMgr : IPeriodMgr, IPeriodMgrUnsafe
    {
        /// <summary>
        /// Open periods: first day, last day, name.
        /// </summary>
        public List<Tuple<DateTime, DateTime, string>> OpenPeriods { get; } = new List<Tuple<DateTime, DateTime, string>>();

        /// <summary>
        /// First day not yet closed, by employee id; an employee not set has no closed day.
        /// </summary>
        public Dictionary<int, DateTime> FirstOpenDays { get; } = new Dictionary<int, DateTime>();

        /// <summary>
        /// Accounted HR data: employee id, component id, first day, last day.
        /// </summary>
        public List<Tuple<long, long, DateTime, DateTime>> AccountedHrData { get; } = new List<Tuple<long, long, DateTime, DateTime>>();

        public string IsClosedByString(DateTime date)
        {
            return OpenPeriods.FirstOrDefault(p => p.Item1 <= date && date <= p.Item2)?.Item3 ?? string.Empty;
        }

        public bool IsAccountedForHrData(long empId, long componentId, DateTime dateFrom, DateTime dateTo)
        {
            return AccountedHrData.Any(a => a.Item1 == empId && a.Item2 == componentId && a.Item3 <= dateTo && dateFrom <= a.Item4);
        }

        /// <summary>
        /// First day of the active period; none when not set.
        /// </summary>
        public DateTime? ActivePeriod { get; set; }

        public DateTime? GetActivePeriod() => ActivePeriod;

        /// <summary>
        /// A day before the employee's first open day is closed.
        /// </summary>
        public bool IsDayClosedOrLocked(int empId, DateTime date) => date.Date < FirstDayPossibleOperateOnEmployee(empId).Date;

        public bool IsAccountedForHrData(long empId, long componentId, DateTime? dateFrom, DateTime? dateTo)
        {
            return IsAccountedForHrData(empId, componentId, dateFrom ?? DateTime.MinValue, dateTo ?? DateTime.MaxValue);
        }

        public DateTime FirstDayPossibleOperateOnEmployee(int empId)
        {
            return FirstOpenDays.TryGetValue(empId, out var day) ? day : DateTime.MinValue;
        }
    }
}
