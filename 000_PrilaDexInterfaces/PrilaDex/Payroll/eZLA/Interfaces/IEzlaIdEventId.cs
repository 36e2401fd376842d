/*
 * Pairs a stored certificate's id with the id of its event.
 */
using System;

namespace PrilaDex.Payroll.eZLA.Interfaces
{
    public interface IEzlaIdEventId
    {
        Int64 EzlaId { get; set; }

        Int64 EventId { get; set; }
    }
}
