using System;

namespace PrilaDex.Payroll.Interfaces.Business
{
    /// <summary>
    /// The native program's HR data of one employee: components added by id, their values loaded
    /// for a date range, changed and saved back.
    /// </summary>
    public interface IHRMgr
    {
        void FreeValues();

        /// <summary>
        /// Drops the components added so far.
        /// </summary>
        void FreeHRComponentsSet();

        void SetEmpId(int empId);

        void AddHRComponent(long componentId);

        void LoadValues(DateTime dateFrom, DateTime dateTo);

        void GetComponent(out IHRComponent component, long componentId);

        bool SaveValues();
    }
}
