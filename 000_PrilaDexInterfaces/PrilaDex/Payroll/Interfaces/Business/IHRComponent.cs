using System;

namespace PrilaDex.Payroll.Interfaces.Business
{
    /// <summary>
    /// One HR component of an employee: rows (numbered from 1) of attribute values, each row with
    /// its validity period.
    /// </summary>
    public interface IHRComponent
    {
        int GetValuesCount();

        int GetAttribIndexById(int attributeId);

        void GetValue(out IHRValue value, long row, int attribIndex);

        bool SetValue(object value, long row, int attribIndex);

        void SetPeriod(DateTime dateFrom, DateTime dateTo, long row);

        long AddValue2(long afterRow, bool copyValues, bool setPeriod, DateTime dateFrom, DateTime dateTo);
    }
}
