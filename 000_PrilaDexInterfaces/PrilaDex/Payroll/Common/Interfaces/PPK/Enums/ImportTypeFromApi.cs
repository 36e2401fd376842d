namespace PrilaDex.Payroll.Common.Interfaces.PPK.Enums
{
    /// <summary>
    /// What is read from the institution through its API.
    /// </summary>
    public enum ImportTypeFromApi
    {
        Participant,
        Refund,
        Recount,
        PaymentAfter60,
    }
}
