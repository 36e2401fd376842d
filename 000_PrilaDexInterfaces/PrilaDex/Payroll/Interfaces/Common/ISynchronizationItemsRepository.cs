using System;

namespace PrilaDex.Payroll.Interfaces.Common
{
    /// <summary>
    /// The stored synchronization items of the HR service link.
    /// </summary>
    public interface ISynchronizationItemsRepository : IDisposable
    {
    }
}
