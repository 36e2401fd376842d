namespace PrilaDex.Payroll.Common.Interfaces.PPK
{
    /// <summary>
    /// The refunds and payments received from the institution, for display.
    /// </summary>
    public interface IRefundToDisplay
    {
    }
}
