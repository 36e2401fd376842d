/*
 * Guards eZLA import with a named lock: LockImport and UnLockImport pass the same constant
 * resource id with limit 1 and return whatever the lock service reports.
 */
using PrilaDex.LockService.Interfaces;
using PrilaDex.LockService.Interfaces.DTO;
using PrilaDex.Payroll.eZLA.Interfaces;

namespace PrilaDex.Payroll.eZLA.ApplicationLayer
{
    public class ImportLockService : IImportLockService
    {
        //atm we cannot allow to synchronize two times in one time
        protected const string SynchronizationLockServiceResourceId = "41B55485-917D-473D-AA29-659997B05298";

        protected ILockService LockService;

        public ImportLockService(ILockService lockService)
        {
            LockService = lockService;
        }

        /// <summary>
        /// A false result is passed straight back, so callers must check it before importing.
        /// </summary>
        public bool LockImport()
        {
            return LockService.Lock(new LockWithLimit(SynchronizationLockServiceResourceId, 1));
        }

        public bool UnLockImport()
        {
            return LockService.Release(new LockWithLimit(SynchronizationLockServiceResourceId, 1));
        }
    }
}
