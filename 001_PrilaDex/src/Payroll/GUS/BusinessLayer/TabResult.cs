/*
 * A plain Id and double Value pair, with each property tagged by a StoredProcedureName attribute
 * carrying its own name.
 */
using PrilaDex.Payroll.GUS.Interfaces;
using PrilaDex.Payroll.Interfaces.Attributes;

namespace PrilaDex.Payroll.GUS.BusinessLayer
{
    public class TabResult : ITabResult
    {
        [StoredProcedureName("Id")]
        public int Id { get; set; }

        [StoredProcedureName("Value")]
        public double Value { get; set; }
    }
}
