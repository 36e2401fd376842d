namespace PrilaDex.Payroll.EvlaRix.Interfaces
{
    /// <summary>
    /// The stored summaries of synchronization runs.
    /// </summary>
    public interface ISynchronizationItemSummaryRepository
    {
    }
}
