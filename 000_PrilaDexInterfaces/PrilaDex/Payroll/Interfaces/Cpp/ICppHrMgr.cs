using System;
using System.Collections.Generic;

namespace PrilaDex.Payroll.Interfaces.Cpp
{
    /// <summary>
    /// The native program's HR data calculation.
    /// </summary>
    public interface ICppHrMgr
    {
        /// <summary>
        /// Recalculates the HR elements of the employees for the days from dateBegin to dateEnd.
        /// </summary>
        void Recalculate(List<int> employeeIds, List<int> elementIds, DateTime dateBegin, DateTime dateEnd);
    }
}
