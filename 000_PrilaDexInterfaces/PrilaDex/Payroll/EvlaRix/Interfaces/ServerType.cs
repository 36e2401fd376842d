namespace PrilaDex.Payroll.EvlaRix.Interfaces
{
    /// <summary>
    /// The HR service servers a configuration may choose.
    /// </summary>
    public enum ServerType
    {
        Paid,
        Test,
        Staging,
    }
}
