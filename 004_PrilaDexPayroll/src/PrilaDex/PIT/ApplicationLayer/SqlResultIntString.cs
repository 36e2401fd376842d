/*
 * Holds one Id/Value pair, with each property tagged "Id" or "Value" through
 * StoredProcedureNameAttribute.
 */
using PrilaDex.Payroll.Interfaces.Attributes;

namespace PrilaDex.PIT.ApplicationLayer
{
    public class SqlResultIntString
    {
        [StoredProcedureNameAttribute("Id")]
        public int Id { get; set; }

        [StoredProcedureNameAttribute("Value")]
        public string Value { get; set; }
    }
}
