/*
 * An absence event's data as read-only values: user id, holiday Guid, subtype code, date range and
 * two entitlement figures.
 */
using System;

namespace PrilaDex.Payroll.EvlaRix.Interfaces
{
    public interface ISQLEventDataToSend
    {
        int UserIdentifier { get; }

        Guid HolidayIdentifier { get; }

        /// <summary>
        /// The absence subtype code.
        /// </summary>
        int Type { get; }

        DateTime DateFrom { get; }

        DateTime DateTo { get; }

        double Entitlement1 { get; }

        double Entitlement2 { get; }
    }
}
