using System;
using System.Collections.Generic;

namespace PrilaDex.Payroll.EvlaRix.Interfaces
{
    /// <summary>
    /// Which employees the HR service knows, and since when.
    /// </summary>
    public interface IEmployeesInfoRepository : IDisposable
    {
        void RealodContext();

        /// <summary>
        /// Marks the employees (id, end of employment) as synchronized now.
        /// </summary>
        void AddEmployeeAsSynchronize(List<Tuple<int, DateTime?>> employees);

        List<int> GetEmployeeSynchronizedAndActive();

        /// <summary>
        /// Synchronized, still active employees that must now be removed from the service.
        /// </summary>
        List<int> GetNeededEmployeeToRemove();

        void SetAsInactiveEmployee(List<IHRsysUserIdentifier> employees);
    }
}
