/*
 * The IHRMgr calls minus saving: set employee, add components, load values, get a component.
 */
using System;

namespace PrilaDex.Payroll.Interfaces.Business
{
    public interface IHRMgrUnsafe
    {
        void FreeValues();

        void SetEmpId(int empId);

        void AddHRComponent(long compId);

        void LoadValues(DateTime dateFrom, DateTime dateTo);

        void GetComponent(out IHRComponentUnsafe component, long compId);
    }
}
