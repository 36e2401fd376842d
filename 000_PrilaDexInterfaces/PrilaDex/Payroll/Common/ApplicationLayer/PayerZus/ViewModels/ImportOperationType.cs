namespace PrilaDex.Payroll.Common.ApplicationLayer.PayerZus.ViewModels
{
    /// <summary>
    /// The payer program's database engine chosen on the import wizard's start page.
    /// </summary>
    public enum ImportOperationType
    {
        MsSqlConnection,

        AccessConnection,
    }
}
