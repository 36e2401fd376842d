// Stands in for the native program's employee data (IEmployeeMgr): it answers from the employees,
// archive, rights and subject guids the test or run sets.
using System;
using System.Collections.Generic;
using System.Linq;
using PrilaDex.Payroll.Interfaces.Business;

namespace Stubs.Host
{
    public class EmployeeMgr : IEmployeeMgr, IEmployeeMgrUnsafe
    {
        public List<IEmplData> Employees { get; } = new List<IEmplData>();

        public HashSet<ulong> Archived { get; } = new HashSet<ulong>();

        /// <summary>
        /// Rights: employee id, user id.
        /// </summary>
        public HashSet<Tuple<int, int>> Rights { get; } = new HashSet<Tuple<int, int>>();

        public Dictionary<Guid, int> SubjectGuids { get; } = new Dictionary<Guid, int>();

        /// <summary>
        /// Adds the employee with the next free id.
        /// </summary>
        public IEmplData AddEmployee(IEmplData empData)
        {
            empData.id = Employees.Select(e => e.id).DefaultIfEmpty(0).Max() + 1;
            Employees.Add(empData);
            return empData;
        }

        public IEmplData GetEmployeeById(int id)
        {
            return Employees.FirstOrDefault(e => e.id == id);
        }

        public List<IEmplData> GetEmployess(List<int> ids)
        {
            return Employees.Where(e => ids.Contains(e.id)).ToList();
        }

        /// <summary>
        /// The employees set (the run sets the active ones).
        /// </summary>
        public List<IEmplData> GetActiveEmployeesWithCheckingPermission(int rights, DateTime date)
        {
            return Employees.ToList();
        }

        public IEmplData GetEmployessByCMNGuid(Guid guid)
        {
            return SubjectGuids.TryGetValue(guid, out var id) ? GetEmployeeById(id) : null;
        }

        /// <summary>
        /// Matches by PESEL.
        /// </summary>
        public List<int> FindEmployee(IEmplDataImport criteria)
        {
            return Employees.Where(e => !string.IsNullOrEmpty(criteria.Pesel) && e.Pesel == criteria.Pesel).Select(e => e.id).ToList();
        }

        public bool HasRightsToEmployee(int empId, int userId)
        {
            return Rights.Contains(Tuple.Create(empId, userId));
        }

        public bool IsArchive(ulong empId)
        {
            return Archived.Contains(empId);
        }

        public void PullFromArchives(ulong empId, DateTime date)
        {
            Archived.Remove(empId);
        }
    }
}
