using System;

namespace PrilaDex.Payroll.EvlaRix.Interfaces
{
    public interface IEventSqlResultData
    {
        int ID { get; }

        Guid GuidId { get; }

        /// <summary>
        /// The employee the event belongs to.
        /// </summary>
        int Employee { get; }
    }
}
