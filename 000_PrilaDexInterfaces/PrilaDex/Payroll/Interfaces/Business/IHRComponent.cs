using System;
using PrilaDex.Payroll.Interfaces.Business.Enums;

namespace PrilaDex.Payroll.Interfaces.Business
{
    /// <summary>
    /// One HR component of an employee: rows (numbered from 1) of attribute values, each row with
    /// its validity period.
    /// </summary>
    public interface IHRComponent
    {
        int GetId();

        string GetName();

        int GetAttrCount();

        /// <summary>
        /// Id of the component's n-th attribute (n from 1 to GetAttrCount).
        /// </summary>
        int GetAttrId(int ordinal);

        string GetAttrName(int attribIndex);

        int GetValuesCount();

        int GetAttribIndexById(int attributeId);

        /// <summary>
        /// Id of the event instance the row belongs to.
        /// </summary>
        long GetEventID(long row);

        bool GetValue(out IHRValue value, long row, int attribIndex);

        bool SetValue(object value, long row, int attribIndex);

        void SetPeriod(DateTime dateFrom, DateTime dateTo, long row);

        int AddValue2(long afterRow, bool copyValues, bool setPeriod, DateTime dateFrom, DateTime dateTo);

        /// <summary>
        /// Whether the row's values are computed by the component's formula.
        /// </summary>
        bool IsCalculated(long row);

        /// <summary>
        /// Whether the row holds a value of the component.
        /// </summary>
        bool IsValue(long row);

        /// <summary>
        /// Marks the attribute of the row for recomputation by its formula.
        /// </summary>
        void DoInitValues(long row, int attributeId);

        void UnFixInitValue(long row, int attribIndex);

        /// <summary>
        /// Removes the row; the rows after it move up by one.
        /// </summary>
        bool DeleteValue(long row);

        /// <summary>
        /// Where the component's values come from: the employee's own or global.
        /// </summary>
        HrValueFromType GetValueFromType();

        /// <summary>
        /// Whether the component's values are thresholds (progi).
        /// </summary>
        bool IsProgi();
    }
}
