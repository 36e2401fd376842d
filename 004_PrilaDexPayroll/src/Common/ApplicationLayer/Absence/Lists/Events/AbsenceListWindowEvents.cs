using System.Collections.Generic;
using PrilaDex.Payroll.Common.ApplicationLayer.Absence.Lists.ViewModels;
using PrilaDex.Payroll.Interfaces.Business;

namespace PrilaDex.Payroll.Common.ApplicationLayer.Absence.Lists.Events
{
    /// <summary>
    /// Raised to register an absence of the category for the employee over the given ranges.
    /// </summary>
    public delegate void WindowRegistrationAbsenceDateRangeEvent(int typeId, long empId, List<DateRange> ranges, string absenceType);

    /// <summary>
    /// Raised to register absences of the category (by its guid) for several employees at once.
    /// </summary>
    public delegate void WindowRegistrationCollectiveAbsencesEvent(string guid, List<EmpDateRanges> ranges);

    /// <summary>
    /// Raised when the list's view is loaded, so the host sets its context help on it.
    /// </summary>
    public delegate void SetIDHelp(object view);
}
