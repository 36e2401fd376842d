/*
 * Pairs a dictionary value's text with its numeric id; the constructor takes both, so neither is
 * left at its default.
 */
using PrilaDex.Payroll.Common.Interfaces.ImportExcel;

namespace PrilaDex.Payroll.Common.BusinessLayer.ImportExcel.Entities
{
    public class DictElem : IDictElem
    {
        public string Value { get; set; }
        public int ValueId { get; set; }

        public DictElem(string value, int valueId)
        {
            Value = value;
            ValueId = valueId;
        }
    }
}
