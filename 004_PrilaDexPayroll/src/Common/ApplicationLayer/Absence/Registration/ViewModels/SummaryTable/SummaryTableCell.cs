namespace PrilaDex.Payroll.Common.ApplicationLayer.Absence.Registration.ViewModels.SummaryTable
{
    /// <summary>
    /// Helpers of summary table cells; the built files use none of them yet.
    /// </summary>
    public static class SummaryTableCell
    {
    }
}
