// Stand-in for the client library of the personal-files (e-folder) document server, which is not
// available here: only the members the modules use.
using System;
using System.Collections.Generic;
using System.Linq;
using PersonalFilesApi.BusinessModel;
using PersonalFilesApi.BusinessModel.Message;

namespace PersonalFilesApi.Client
{
    /// <summary>
    /// Which users may see which employees' documents.
    /// </summary>
    public class UserPerEmployeePermissionCli : CliBase
    {
        public UserPerEmployeePermissionCli(PersonalFilesApiClient client)
            : base(client)
        {
        }

        public ResponseMessageWithData<List<UserEmployeePerm>> GetUserEmployeePermissionsByEmployeeId(string employeeId)
        {
            var id = ParseId(employeeId);
            var employee = Server.Employees.FirstOrDefault(e => e.Id == id);
            return Ok(employee == null ? new List<UserEmployeePerm>() : Server.EmployeePermissions.Where(p => p.EmployeeExternalId == employee.ExternalId).ToList());
        }

        public ResponseMessageWithData<List<UserEmployeePerm>> SetUserEmployeeListPermissions(List<UserEmployeePerm> permissions)
        {
            foreach (var permission in permissions)
            {
                if (!Server.Employees.Any(e => e.ExternalId == permission.EmployeeExternalId))
                {
                    return Error<List<UserEmployeePerm>>("Pracownik nie istnieje w e-Teczce");
                }
                Server.EmployeePermissions.RemoveAll(p => Same(p, permission));
                Server.EmployeePermissions.Add(permission);
            }
            return Ok(permissions);
        }

        public ResponseMessageWithData<List<UserEmployeePerm>> RemoveUserEmployeeListPermissions(List<UserEmployeePerm> permissions)
        {
            (permissions ?? new List<UserEmployeePerm>()).ForEach(x => Server.EmployeePermissions.RemoveAll(p => Same(p, x)));
            return Ok(permissions);
        }

        /// <summary>
        /// Adds the employees (as in AddUpdateEmployee) and sets their users' rights.
        /// </summary>
        public ResponseMessageWithData<List<UserEmployeePerm>> SynchronizeUsersRightsForEmployees(IDictionary<Employee, List<UserEmployeePerm>> rights)
        {
            var employees = new EmployeeCli(Client);
            var result = new List<UserEmployeePerm>();
            foreach (var pair in rights)
            {
                var reply = employees.AddUpdateEmployee(pair.Key);
                if (!reply.Success)
                {
                    return Error<List<UserEmployeePerm>>(reply.ErrorMsg);
                }
                var set = SetUserEmployeeListPermissions(pair.Value);
                if (!set.Success)
                {
                    return set;
                }
                result.AddRange(pair.Value);
            }
            return Ok(result);
        }

        private static bool Same(UserEmployeePerm a, UserEmployeePerm b)
        {
            return a.UserExternalId == b.UserExternalId && a.EmployeeExternalId == b.EmployeeExternalId;
        }
    }
}
