/*
 * Holds one row of event data from a stored procedure: a numeric id, a Guid and an employee
 * number, each bound through its StoredProcedureName attribute.
 */
using PrilaDex.Payroll.EvlaRix.Interfaces;
using PrilaDex.Payroll.Interfaces.Attributes;
using System;

namespace PrilaDex.Payroll.EvlaRix.BusinessLayer
{
    /// <summary>
    /// klasa reprezentuje dane o zarejestrowanym nieobecnościach.
    /// </summary>
    public class EventSqlResultData : IEventSqlResultData
    {
        [StoredProcedureName("id")]
        public int ID { get; set; }

        [StoredProcedureName("Guid")]
        public Guid GuidId { get; set; }
        
        [StoredProcedureName("employee")]
        public int Employee { get; set; }


    }
}
