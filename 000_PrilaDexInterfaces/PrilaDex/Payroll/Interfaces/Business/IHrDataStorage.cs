using System.Collections.Generic;

namespace PrilaDex.Payroll.Interfaces.Business
{
    /// <summary>
    /// Reads and writes the values of an employee's HR components.
    /// </summary>
    public interface IHrDataStorage
    {
        IEnumerable<HrDataComponentValue> ReadComponent(int compId, DateRange range);

        /// <summary>
        /// Adds the value within the range; forced adds it even when the range already holds one.
        /// </summary>
        bool AppendComponentValue(HrDataComponentValue value, DateRange range, bool forced = false);

        /// <summary>
        /// Writes the value's attributes over the component value at index (0: the one whose
        /// range matches the given range).
        /// </summary>
        bool UpdateComponentValue(HrDataComponentValue value, int index, DateRange range);
    }
}
