using System.Collections.Generic;
using PrilaDex.Payroll.Interfaces.Business;

namespace PrilaDex.Payroll.Interfaces.Cpp
{
    /// <summary>
    /// The native program's employee windows and employee lookups.
    /// </summary>
    public interface ICppEmployeeMgr
    {
        /// <summary>
        /// Looks the employee up by the identity data set in emplData and fills the rest in;
        /// false when none matches.
        /// </summary>
        bool FindEmploee(IEmplData emplData);

        List<IEmplData> GetAllEmployess();

        /// <summary>
        /// Opens the employee's data window.
        /// </summary>
        void ShowEmployeData(int id);

        /// <summary>
        /// Opens the employee's data window on the given tab.
        /// </summary>
        void ShowEmployeData(int id, int tab);

        /// <summary>
        /// Lets the user pick one employee; null when cancelled.
        /// </summary>
        IEmplData ShowWindowChooseOne();

        List<IEmplData> ShowWindowChooseMulti();

        void UpdateFlagsToEmployee(int id, int flags);
    }
}
