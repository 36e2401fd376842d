// Stands in for the database table of employees known to the HR web service
// (IEmployeesInfoRepository): rows kept in memory.
using System;
using System.Collections.Generic;
using System.Linq;
using PrilaDex.Payroll.EvlaRix.BusinessLayer.Entities;
using PrilaDex.Payroll.EvlaRix.Interfaces;

namespace Stubs.Host
{
    public class EmployeesInfoRepository : IEmployeesInfoRepository
    {
        public List<EvlaRixEmployeesInfo> Rows { get; } = new List<EvlaRixEmployeesInfo>();

        public void RealodContext()
        {
        }

        /// <summary>
        /// Adds or updates each employee as active, its end of employment as the date it is to be
        /// removed on.
        /// </summary>
        public void AddEmployeeAsSynchronize(List<Tuple<int, DateTime?>> employees)
        {
            foreach (var employee in employees)
            {
                var row = Rows.FirstOrDefault(x => x.EmployeeId == employee.Item1);
                if (row == null)
                {
                    row = new EvlaRixEmployeesInfo { Id = Rows.Count + 1, EmployeeId = employee.Item1, FirstSynchronization = DateTime.Now };
                    Rows.Add(row);
                }

                row.LastSynchronization = DateTime.Now;
                row.DeactiveSynchronizationDate = employee.Item2;
                row.IsActive = true;
            }
        }

        public List<int> GetEmployeeSynchronizedAndActive()
        {
            return Rows.Where(x => x.IsActive).Select(x => x.EmployeeId).ToList();
        }

        /// <summary>
        /// Active employees whose employment ended before today.
        /// </summary>
        public List<int> GetNeededEmployeeToRemove()
        {
            return Rows.Where(x => x.IsActive && x.DeactiveSynchronizationDate < DateTime.Today).Select(x => x.EmployeeId).ToList();
        }

        public void SetAsInactiveEmployee(List<IHRsysUserIdentifier> employees)
        {
            foreach (var row in Rows.Where(x => employees.Any(e => e.Identifier == x.EmployeeId.ToString())))
            {
                row.IsActive = false;
            }
        }

        public void Dispose()
        {
        }
    }
}
