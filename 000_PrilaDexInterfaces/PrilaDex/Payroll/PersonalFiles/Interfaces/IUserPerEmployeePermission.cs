/*
 * Sets and reads which payroll users may see which employees, from either side: one user with a
 * list of employee ids, or one employee with a list of user ids.
 */
using System.Collections.Generic;
using PersonalFilesApi.BusinessModel;
using PersonalFilesApi.BusinessModel.Message;

namespace PrilaDex.Payroll.PersonalFiles.Interfaces
{
    /// <summary>
    /// Which payroll users see which employees' documents.
    /// </summary>
    public interface IUserPerEmployeePermission
    {
        bool IsConnectionActive();

        bool SetUserEmployeeListPermissions(int idUserKiP, List<int> idEmployees);

        bool SetEmployeeUsersListPermissions(Employee employee, List<int> idUsersList);

        bool SetEmployeeUsersListPermissions(List<UserEmployeePerm> userEployeePermissionList);

        /// <summary>
        /// Returns the permissions of the given users for one employee.
        /// </summary>
        List<UserEmployeePerm> GetUserEmployeeListPermissions(Employee employee, List<int> idUsersList);

        void RemoveUserEmployeeListPermissions(Employee employee);

        /// <summary>
        /// Takes a map from each Employee to its permissions; the server's response carries a
        /// permission list.
        /// </summary>
        ResponseMessageWithData<List<UserEmployeePerm>> SynchronizeEmployees(IDictionary<Employee, List<UserEmployeePerm>> userPermission);
    }
}
