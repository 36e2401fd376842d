using PrilaDex.LockService.Interfaces.DTO;
using PrilaDex.LockService.Interfaces;
using PrilaDex.Payroll.EvlaRix.Interfaces;

namespace PrilaDex.Payroll.EvlaRix.ApplicationLayer.Services
{
    /// <summary>
    /// Keeps synchronisation from running in parallel. Lock and release must pass the same resource
    /// id and limit, so this constant must not change while a lock may still be held.
    /// </summary>
    public class SynchronizationLockService : ISynchronizationLockService
    {
        protected const string SynchronizationLockServiceResourceId = "838B9F69-C31B-4371-B1F4-F04E3F867C27";

        protected ILockService LockService;

        public SynchronizationLockService(ILockService lockService)
        {
            LockService = lockService;
        }

        /// <summary>
        /// Metoda ustawiająca lock synchronizacji.
        /// </summary>
        /// <returns>Rezultat operacji. true - udana, false - nieudana.</returns>
        public bool LockSynchronization()
        {
            return this.LockService.Lock(new LockWithLimit(SynchronizationLockServiceResourceId, 1));
        }

        /// <summary>
        /// Metoda usuwająca lock synchronizacji.
        /// </summary>
        /// <returns>Rezultat operacji. true - udana, false - nieudana.</returns>
        public bool UnLockSynchronization()
        {
            return this.LockService.Release(new LockWithLimit(SynchronizationLockServiceResourceId, 1));
        }
    }
}
