using System;

namespace PrilaDex.Payroll.EvlaRix.Interfaces.Exceptions
{
    /// <summary>
    /// Another user holds the synchronization lock.
    /// </summary>
    public class SynchronizationException : Exception
    {
    }
}
