// Stands in for the native program's HR calculation (ICppHrMgr): it calculates nothing and keeps
// each recalculation asked for.
using System;
using System.Collections.Generic;
using PrilaDex.Payroll.Interfaces.Cpp;

namespace Stubs.Host
{
    public class CppHrMgr : ICppHrMgr
    {
        /// <summary>
        /// Recalculations in order: employee ids, element ids, first day, last day.
        /// </summary>
        public List<Tuple<List<int>, List<int>, DateTime, DateTime>> Recalculations { get; } = new List<Tuple<List<int>, List<int>, DateTime, DateTime>>();

        public void Recalculate(List<int> employeeIds, List<int> elementIds, DateTime dateBegin, DateTime dateEnd)
        {
            Recalculations.Add(Tuple.Create(employeeIds, elementIds, dateBegin, dateEnd));
        }
    }
}
