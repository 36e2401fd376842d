using System.Collections.Generic;
using PrilaDex.Payroll.Interfaces.Business;

namespace PrilaDex.Payroll.Common.ApplicationLayer.Absence.Lists.ViewModels
{
    /// <summary>
    /// An employee's date ranges handed from the list to the collective registration.
    /// </summary>
    public class EmpDateRanges
    {
        public int EmpId { get; set; }

        public List<DateRange> Ranges { get; set; } = new List<DateRange>();
    }
}
