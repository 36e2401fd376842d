// Stands in for the native program's employee windows (ICppEmployeeMgr): no window opens; a
// choice answers with the employees the test or run sets as picked, and the windows asked for
// are kept.
using System;
using System.Collections.Generic;
using System.Linq;
using PrilaDex.Payroll.Interfaces.Business;
using PrilaDex.Payroll.Interfaces.Cpp;
using PrilaDex.Payroll.Interfaces.Enums;

namespace Stubs.Host
{
    public class CppEmployeeMgr : ICppEmployeeMgr
    {
        public List<IEmplData> Employees { get; } = new List<IEmplData>();

        /// <summary>
        /// The employees the user picks in the choice windows.
        /// </summary>
        public List<IEmplData> Picked { get; } = new List<IEmplData>();

        /// <summary>
        /// Data windows asked for: employee id, tab (null: the first).
        /// </summary>
        public List<Tuple<int, int?>> ShownEmployees { get; } = new List<Tuple<int, int?>>();

        /// <summary>
        /// Matches by PESEL and sets the found employee's id and the status of an employee found.
        /// </summary>
        public bool FindEmploee(IEmplData emplData)
        {
            var found = Employees.FirstOrDefault(e => !string.IsNullOrEmpty(emplData.Pesel) && e.Pesel == emplData.Pesel);
            if (found == null)
            {
                return false;
            }

            emplData.id = found.id;
            emplData.Status = FindEmploeeStatus.FoundEmployee;
            return true;
        }

        public List<IEmplData> GetAllEmployess()
        {
            return Employees.ToList();
        }

        public void ShowEmployeData(int id)
        {
            ShownEmployees.Add(Tuple.Create(id, (int?)null));
        }

        public void ShowEmployeData(int id, int tab)
        {
            ShownEmployees.Add(Tuple.Create(id, (int?)tab));
        }

        public IEmplData ShowWindowChooseOne()
        {
            return Picked.FirstOrDefault();
        }

        public List<IEmplData> ShowWindowChooseMulti()
        {
            return Picked.ToList();
        }

        public void UpdateFlagsToEmployee(int id, int flags)
        {
            foreach (var employee in Employees.Where(e => e.id == id))
            {
                employee.Flags |= flags;
            }
        }
    }
}
