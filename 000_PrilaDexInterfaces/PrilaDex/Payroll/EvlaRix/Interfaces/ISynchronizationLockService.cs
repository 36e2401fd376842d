namespace PrilaDex.Payroll.EvlaRix.Interfaces
{
    /// <summary>
    /// Keeps two users from synchronizing at once.
    /// </summary>
    public interface ISynchronizationLockService
    {
        bool LockSynchronization();

        bool UnLockSynchronization();
    }
}
