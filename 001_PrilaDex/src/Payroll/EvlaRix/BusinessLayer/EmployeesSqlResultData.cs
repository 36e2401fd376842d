/*
 * Holds one row of an employee query result: an id, two name fields and an end date, each property
 * tagged with the name given to StoredProcedureName.
 */
using PrilaDex.Payroll.EvlaRix.Interfaces;
using PrilaDex.Payroll.Interfaces.Attributes;
using System;

namespace PrilaDex.Payroll.EvlaRix.BusinessLayer
{
    public class EmployeesSqlResultData : IEmployeesSqlResultData
    {
        [StoredProcedureName("idpracownika")]
        public int Idpracownika { get; set; }
        [StoredProcedureName("nazwisko")]
        public string Nazwisko { get; set; }
        [StoredProcedureName("imie1")]
        public string Imie1 { get; set; }
        /// <summary>
        /// Nullable, so a row without an end value carries null rather than a default date.
        /// </summary>
        [StoredProcedureName("data_kon")]
        public DateTime? EndDate { get; set; }       
    }
}
