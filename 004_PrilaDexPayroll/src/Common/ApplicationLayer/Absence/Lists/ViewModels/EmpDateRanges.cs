namespace PrilaDex.Payroll.Common.ApplicationLayer.Absence.Lists.ViewModels
{
    /// <summary>
    /// An employee's date ranges handed from the list to the collective registration.
    /// </summary>
    public class EmpDateRanges
    {
    }
}
