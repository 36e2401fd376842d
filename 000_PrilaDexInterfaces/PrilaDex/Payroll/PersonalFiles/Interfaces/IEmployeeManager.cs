/*
 * Keeps payroll employees (IEmplData) in step with the server's Employee records. It synchronizes
 * one or many, deletes, anonymizes by id and looks employees up.
 */
using System.Collections.Generic;
using PersonalFilesApi.BusinessModel;
using PrilaDex.Payroll.Interfaces.Business;

namespace PrilaDex.Payroll.PersonalFiles.Interfaces
{
    /// <summary>
    /// Payroll employees on the personal-files server.
    /// </summary>
    public interface IEmployeeManager
    {
        bool IsConnectionActive();

        bool SynchronizeEmployee(IEmplData emplData);

        bool SynchronizeEmployees(List<IEmplData> emplsData);

        bool DeleteEmployee(IEmplData emplData);

        List<Employee> GetAllEmployees();

        /// <summary>
        /// Looks up one Employee by the payroll-side external id.
        /// </summary>
        Employee GetEmployeesByExternalId(int externalId);

        List<Employee> FindEmployees(List<IEmplData> emplsData);

        /// <summary>
        /// FindEmployees takes either payroll IEmplData or server Employee lists.
        /// </summary>
        List<Employee> FindEmployees(List<Employee> employees);

        bool AnonymizeEmployee(int employeeId);
    }
}
