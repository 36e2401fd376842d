namespace PrilaDex.Payroll.EvlaRix.Interfaces.Enums
{
    /// <summary>
    /// The state of a request on the HR service, as its name is sent.
    /// </summary>
    public enum ResponseCodeEnum
    {
        Unknown,
        Prepared,
        Created,
        FailedCreated,
        OK,
    }
}
