using System.Collections.Generic;

namespace PrilaDex.Payroll.Interfaces.Business
{
    /// <summary>
    /// The values of one HR component of one employee over a range, edited in place and written
    /// back by CommitChanges.
    /// </summary>
    public interface IHrComponentStorage
    {
        int HrComponentId { get; }

        IEnumerable<HrDataComponentValue> ReadValues();

        HrDataComponentValue ReadValueOrNull(int index);

        bool SetAttibute(HrDataValue value, int attrId, int index);

        /// <summary>
        /// False when the value at index is computed by a formula and cannot be edited.
        /// </summary>
        bool FormulaCalcValidation(int index);

        bool CommitChanges();
    }
}
