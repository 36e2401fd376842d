/*
 * Wraps the remote client that links local users to employees, for reading, replacing and
 * synchronizing those links. Each method asks the connection manager for the admin client again on
 * every use. SetEmployeeUsersListPermissions(employee, ids) removes all links for the employee
 * first, then builds a list from only the users that have a local mapping, then sends it, so the
 * result replaces the old links instead of adding to them. SetUserEmployeeListPermissions reports
 * its outcome to the user in a message box and returns false when there is no client. The other
 * write paths throw when there is no client or no active connection.
 */
using Microsoft.Practices.Unity;
using PersonalFilesApi.BusinessModel;
using PersonalFilesApi.BusinessModel.Message;
using PrilaDex.App.Interfaces;
using PrilaDex.Payroll.Common.ApplicationLayer.PersonalFiles;
using PrilaDex.Payroll.PersonalFiles.Interfaces;
using System.Collections.Generic;
using Lorvomex.Common.Defs;
using System;
using PersonalFilesApi.Client;

namespace PrilaDex.Payroll.PersonalFiles.ApplicationLayer
{
    public class UserPerEmployeePermission : IUserPerEmployeePermission
    {
        /// <summary>
        /// Resolves IApplicationInfo and IUserSettingSynchronization only when they are needed.
        /// </summary>
        private IUnityContainer container;
        private IConnectionManager connectionManager;
      
        public UserPerEmployeePermission(IUnityContainer container, IConnectionManager connectionManager)
        {
            this.container = container;
            this.connectionManager=connectionManager;
        }

        #region Methodes
        /// <summary>
        /// Requests the admin client. It may be null, so callers check the result before they use
        /// it.
        /// </summary>
        private UserPerEmployeePermissionCli GetUserPerEmployeePermissionClient()
        {
            return connectionManager.GetUserPerEmployeePermissionClient(true);
        }

        /// <summary>
        /// Returns the response Data without checking Success. It returns null only when there is
        /// no client.
        /// </summary>
        private List<UserEmployeePerm> GetUserEmployeePermissionsByEmployee(Employee employee)
        {
            if (GetUserPerEmployeePermissionClient() == null)
                return null;
            // The employee's Id is sent to the service as a string.
            return GetUserPerEmployeePermissionClient().GetUserEmployeePermissionsByEmployeeId(employee.Id.ToString()).Data;
        }

        /// <summary>
        /// Sprawdzenie połączenia
        /// </summary>
        /// <returns>true jeżeli połączone</returns>
        public bool IsConnectionActive()
        {
            // Checks the admin connection, the same one the client comes from.
            return connectionManager.IsConnectionActive(true);
        }

        public bool SetUserEmployeeListPermissions(int idUserKiP, List<int> idEmployees)
        {
            if (GetUserPerEmployeePermissionClient() == null)
                return false;

            List<UserEmployeePerm> userEmployeeList = new List<UserEmployeePerm>();
            // Adds one entry per id in the list, with duplicates kept. Each entry links idUserKiP
            // to the employee through EmployeeExternalId.
            foreach (var idEmployee in idEmployees)
            {
                UserEmployeePerm userEmployee = new UserEmployeePerm();
                userEmployee.UserExternalId = idUserKiP;
                userEmployee.EmployeeExternalId = idEmployee;
                userEmployeeList.Add(userEmployee);
            }
            var resMessage = GetUserPerEmployeePermissionClient().SetUserEmployeeListPermissions(userEmployeeList);
            var appInfo = container.Resolve<IApplicationInfo>();
            // The outcome is shown to the user as well as returned. On failure, the service's
            // error text is shown.
            if (resMessage.Success)
            {
                UserInteraction.ShowMessage("Synchronizacja uprawnień zakończyła się poprawnie.",
                    appInfo.ProductName, PossibleInteractions.OK, InteractionType.Information); 
            }

            else
            {
                UserInteraction.ShowMessage(resMessage.ErrorMsg,
                        appInfo.ProductName, PossibleInteractions.OK, InteractionType.Error);
            }

            return resMessage.Success;
        }

        public bool SetEmployeeUsersListPermissions(Employee employee, List<int> idUsersList)
        {
            // Existing links are removed before the new list is built and sent. This removal and
            // the later send are separate remote calls.
            RemoveUserEmployeeListPermissions(employee);

            List<UserEmployeePerm> userEployeePermissionList = new List<UserEmployeePerm>();
            userEployeePermissionList = GetUserEmployeeListPermissions(employee, idUsersList);
            return SetEmployeeUsersListPermissions(userEployeePermissionList);
        }

        public bool SetEmployeeUsersListPermissions(List<UserEmployeePerm> userEployeePermissionList)
        {
            // Any failure throws, either for no connection or with the service's error, so when
            // the method returns, the result is true.
            if (GetUserPerEmployeePermissionClient() == null || !IsConnectionActive())
                throw new Exception(PersonalFilesResources.NoConnection);
            var resMessage = GetUserPerEmployeePermissionClient().SetUserEmployeeListPermissions(userEployeePermissionList);

            if (!resMessage.Success)
                throw new Exception(resMessage.ErrorMsg);
            return resMessage.Success;
        }

        public List<UserEmployeePerm> GetUserEmployeeListPermissions(Employee employee, List<int> idUsersList)
        {
            if (GetUserPerEmployeePermissionClient() == null || !IsConnectionActive())
                throw new Exception(PersonalFilesResources.NoConnection);
            var userSettingSynchronization = container.Resolve<IUserSettingSynchronization>();

            List<UserEmployeePerm> userEployeePermissionList = new List<UserEmployeePerm>();

            // Users without a local mapping are skipped silently. For example, with ids [3, 5]
            // where only 3 is mapped, one entry is returned.
            foreach (var userId in idUsersList)
            {
                if (userSettingSynchronization.GetMapingDataForUser(userId) != null)
                {
                    UserEmployeePerm userUserEployeePerm = new UserEmployeePerm();
                    userUserEployeePerm.UserExternalId = userId;
                    userUserEployeePerm.Employee = employee;
                    // Each entry carries both the Employee object and its ExternalId.
                    userUserEployeePerm.EmployeeExternalId = employee.ExternalId;
                    userEployeePermissionList.Add(userUserEployeePerm);
                }
            }
            return userEployeePermissionList;
        }

        public void RemoveUserEmployeeListPermissions(Employee employee)
        {
            if (GetUserPerEmployeePermissionClient() == null || !IsConnectionActive())
                throw new Exception(PersonalFilesResources.NoConnection);
            // The client was checked just above, so the list is not null for a missing client. It
            // can still be null when the service returns no data.
            var list = GetUserEmployeePermissionsByEmployee(employee);
            // The result of the removal is not checked.
            GetUserPerEmployeePermissionClient().RemoveUserEmployeeListPermissions(list);
        }

        public ResponseMessageWithData<List<UserEmployeePerm>> SynchronizeEmployees(IDictionary<Employee, List<UserEmployeePerm>> userPermission)
        {
            var client = GetUserPerEmployeePermissionClient();
            if (client == null || !IsConnectionActive())
                throw new Exception(PersonalFilesResources.NoConnection);
            // The response goes back to the caller with its Success flag unchecked.
            return client.SynchronizeUsersRightsForEmployees(userPermission);
        }



        #endregion
    }
}
