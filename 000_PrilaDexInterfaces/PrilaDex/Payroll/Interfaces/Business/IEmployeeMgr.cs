using System;
using System.Collections.Generic;

namespace PrilaDex.Payroll.Interfaces.Business
{
    /// <summary>
    /// The native program's employee data.
    /// </summary>
    public interface IEmployeeMgr
    {
        IEmplData GetEmployeeById(int id);

        List<IEmplData> GetEmployess(List<int> ids);

        /// <summary>
        /// The employees active on the date to whom the user has the rights.
        /// </summary>
        List<IEmplData> GetActiveEmployeesWithCheckingPermission(int rights, DateTime date);

        /// <summary>
        /// The employee of the common library's subject guid, or null.
        /// </summary>
        IEmplData GetEmployessByCMNGuid(Guid guid);

        /// <summary>
        /// The ids of the employees matching the identity data of criteria.
        /// </summary>
        List<int> FindEmployee(IEmplDataImport criteria);

        bool HasRightsToEmployee(int empId, int userId);

        bool IsArchive(ulong empId);

        /// <summary>
        /// Brings an archived employee back, employed again from the date.
        /// </summary>
        void PullFromArchives(ulong empId, DateTime date);
    }
}
