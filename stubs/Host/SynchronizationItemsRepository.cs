// Stands in for the database of synchronization items (ISynchronizationItemsRepository); the
// link only disposes it.
using PrilaDex.Payroll.Interfaces.Common;

namespace Stubs.Host
{
    public class SynchronizationItemsRepository : ISynchronizationItemsRepository
    {
        public void Dispose()
        {
        }
    }
}
