namespace PrilaDex.Payroll.EvlaRix.Interfaces
{
    /// <summary>
    /// Paging of a list reply.
    /// </summary>
    public interface IPagination
    {
    }
}
