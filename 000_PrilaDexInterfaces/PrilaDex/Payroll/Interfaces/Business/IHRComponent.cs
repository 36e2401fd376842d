using System;

namespace PrilaDex.Payroll.Interfaces.Business
{
    /// <summary>
    /// An HR component loaded by the HR manager: rows (1-based) of attribute values.
    /// </summary>
    public interface IHRComponent
    {
        int GetId();

        string GetName();

        int GetAttrCount();

        int GetAttrId(int attrIndex);

        string GetAttrName(int attrIndex);

        int GetAttribIndexById(int attrId);

        int GetValuesCount();

        /// <summary>
        /// Id of the event instance the row belongs to.
        /// </summary>
        long GetEventID(int index);

        bool GetValue(out IHRValue value, int index, int attrIndex);

        bool SetValue(IHRValue value, int index, int attrIndex);

        /// <summary>
        /// Adds an empty row over the dates and returns its index.
        /// </summary>
        int AddValue(DateTime beginDate, DateTime endDate);

        /// <summary>
        /// Whether the row's values are computed by the component's formula.
        /// </summary>
        bool IsCalculated(int index);

        /// <summary>
        /// Marks the attribute of the row for recomputation by its formula.
        /// </summary>
        void DoInitValues(int index, int attrId);

        void UnFixInitValue(int index, int attrIndex);
    }
}
