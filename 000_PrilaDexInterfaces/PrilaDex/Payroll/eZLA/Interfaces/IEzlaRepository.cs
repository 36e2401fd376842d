namespace PrilaDex.Payroll.eZLA.Interfaces
{
    /// <summary>
    /// The stored e-ZLA certificates.
    /// </summary>
    public interface IEzlaRepository
    {
        /// <summary>
        /// The certificate linked to the event instance; null when none is.
        /// </summary>
        IEzlaData GetEzlaDataByEventId(long eventId);
    }
}
