// Stands in for the database of synchronization summaries (ISynchronizationItemSummaryRepository);
// the link only hands it on.
using PrilaDex.Payroll.EvlaRix.Interfaces;

namespace Stubs.Host
{
    public class SynchronizationItemSummaryRepository : ISynchronizationItemSummaryRepository
    {
    }
}
