namespace PrilaDex.Payroll.EvlaRix.Interfaces
{
    /// <summary>
    /// Meta block of a reply.
    /// </summary>
    public interface IMeta
    {
    }
}
