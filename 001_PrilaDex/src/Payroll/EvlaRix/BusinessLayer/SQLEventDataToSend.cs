/*
 * Holds the values of one event to send: a user number, a Guid holiday id, a type, a date range
 * and two double entitlement amounts, with no logic.
 */
using PrilaDex.Payroll.EvlaRix.Interfaces;
using System;

namespace PrilaDex.Payroll.EvlaRix.BusinessLayer
{   public class SQLEventDataToSend : ISQLEventDataToSend
    {
        public int UserIdentifier { get; set; }

        public Guid HolidayIdentifier { get; set; }

        public int Type { get; set; }

        public DateTime DateFrom { get; set; }

        public DateTime DateTo { get; set; }

        public double Entitlement1 { get; set; }

        public double Entitlement2 { get; set; }


    }
}
