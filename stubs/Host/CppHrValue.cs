// Stands in for the native program's HR value windows (ICppHrValue): no window opens; the
// windows asked for are kept.
using System;
using System.Collections.Generic;
using PrilaDex.Payroll.Interfaces.Cpp;

namespace Stubs.Host
{
    public class CppHrValue : ICppHrValue
    {
        /// <summary>
        /// Set windows asked for: employee id, set id.
        /// </summary>
        public List<Tuple<int, long>> ShownSets { get; } = new List<Tuple<int, long>>();

        /// <summary>
        /// Element windows asked for: employee id, element id, date.
        /// </summary>
        public List<Tuple<int, long, DateTime?>> ShownElements { get; } = new List<Tuple<int, long, DateTime?>>();

        public void ShowHrValueDialog(int empId, long setId)
        {
            ShownSets.Add(Tuple.Create(empId, setId));
        }

        public void ShowHrValueDialogElem(int empId, long elemId, DateTime? dateFrom = null)
        {
            ShownElements.Add(Tuple.Create(empId, elemId, dateFrom));
        }
    }
}
