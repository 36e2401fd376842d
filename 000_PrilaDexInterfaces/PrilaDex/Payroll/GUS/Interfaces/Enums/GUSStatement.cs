namespace PrilaDex.Payroll.GUS.Interfaces.Enums
{
    /// <summary>
    /// The statement chosen in the report dialog: DG-1 (month), Z-03 (quarter), Z-06 (year).
    /// </summary>
    public enum GUSStatement
    {
        Month,
        Quarter,
        Year,
    }
}
