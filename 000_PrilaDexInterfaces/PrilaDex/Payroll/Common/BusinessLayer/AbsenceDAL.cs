namespace PrilaDex.Payroll.Common.BusinessLayer
{
    /// <summary>
    /// Data access helpers of absences; the built files use none of them yet.
    /// </summary>
    public static class AbsenceDAL
    {
    }
}
