using System;
using System.Collections.Generic;
using PrilaDex.Payroll.Interfaces.Business.Enums;

namespace PrilaDex.Payroll.Interfaces.Business
{
    /// <summary>
    /// Reads and writes the values of an employee's HR components. Between StartBulkOperations
    /// and the token's Dispose, a null range means the bulk operation's components and range,
    /// and writes are saved only when the token commits.
    /// </summary>
    public interface IHrDataStorage
    {
        HrDataOperationToken StartBulkOperations(int[] compIds, DateRange range);

        /// <summary>
        /// Ends the bulk operation, saving its writes when commit is set.
        /// </summary>
        bool FinishBulkOperations(bool commit = false);

        string GetComponentName(int compId);

        HrValueFromType GetComponentType(int compId);

        bool IsProgiComponent(int compId);

        IEnumerable<HrDataComponentValue> ReadComponent(int compId, DateRange range);

        /// <summary>
        /// The values within the bulk operation's range.
        /// </summary>
        IEnumerable<HrDataComponentValue> ReadComponent(int compId);

        HrDataComponentValue ReadLastComponentValueOrNull(int compId, DateRange range);

        /// <summary>
        /// The last value that is the employee's own (not global), within the bulk operation's range.
        /// </summary>
        HrDataComponentValue ReadLastIndividualComponentValueOrNull(int compId);

        int CountComponentValues(int compId, DateRange range);

        /// <summary>
        /// Adds the value within the range; forced adds it even when the range already holds one.
        /// </summary>
        bool AppendComponentValue(HrDataComponentValue value, DateRange range, bool forced = false);

        bool AppendComponentValues(IEnumerable<HrDataComponentValue> values, DateRange range);

        /// <summary>
        /// Writes the value's attributes over the component value at index (0: the one whose
        /// range matches the given range).
        /// </summary>
        bool UpdateComponentValue(HrDataComponentValue value, int index, DateRange range);

        /// <summary>
        /// Writes the value's attributes, and its period when set, over the last value.
        /// </summary>
        bool UpdateLastComponentValue(HrDataComponentValue value, DateRange range);

        /// <summary>
        /// Makes the value hold from begin on: the value starting on begin is overwritten,
        /// otherwise the value in force ends the day before and a new one starts.
        /// </summary>
        bool UpdateGlobalComponent(HrDataComponentValue value, DateTime begin);

        /// <summary>
        /// As UpdateGlobalComponent for a threshold component.
        /// </summary>
        bool UpdateProgiComponent(HrDataComponentValue value, DateTime begin, int threshold, int thresholdsCount);

        bool RemoveAllComponentValues(int compId, DateRange range);
    }
}
