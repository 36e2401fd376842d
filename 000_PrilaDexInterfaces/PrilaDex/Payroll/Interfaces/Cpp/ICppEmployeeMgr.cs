using System.Collections.Generic;
using PrilaDex.Payroll.Interfaces.Business;

namespace PrilaDex.Payroll.Interfaces.Cpp
{
    /// <summary>
    /// The native program's employee manager: employee flags and the employee choice windows.
    /// </summary>
    public interface ICppEmployeeMgr
    {
        void UpdateFlagsToEmployee(int employeeId, int flags);

        /// <summary>
        /// Lets the user pick one employee; null when he cancels.
        /// </summary>
        IEmplData ShowWindowChooseOne();

        /// <summary>
        /// Lets the user pick employees; null when he cancels.
        /// </summary>
        List<IEmplData> ShowWindowChooseMulti();
    }
}
