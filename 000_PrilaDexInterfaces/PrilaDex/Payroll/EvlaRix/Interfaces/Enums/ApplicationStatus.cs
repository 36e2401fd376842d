namespace PrilaDex.Payroll.EvlaRix.Interfaces.Enums
{
    /// <summary>
    /// The state of a holiday on the HR service, as its name is sent.
    /// </summary>
    public enum ApplicationStatus
    {
        created,
        aceepted,
    }
}
