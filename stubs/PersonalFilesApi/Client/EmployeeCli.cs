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
    /// Employees; the payroll's employee id (ExternalId) is unique.
    /// </summary>
    public class EmployeeCli : CliBase
    {
        public EmployeeCli(PersonalFilesApiClient client)
            : base(client)
        {
        }

        public ResponseMessageWithData<Employee> GetEmployeeById(string id)
        {
            var guid = ParseId(id);
            return Found(Server.Employees.FirstOrDefault(e => e.Id == guid));
        }

        public ResponseMessageWithData<Employee> GetEmployeeByExternalId(string externalId)
        {
            int.TryParse(externalId, out var id);
            return Found(Server.Employees.FirstOrDefault(e => e.ExternalId == id));
        }

        public ResponseMessageWithData<List<Employee>> GetAllEmployees()
        {
            return Ok(Server.Employees.ToList());
        }

        /// <summary>
        /// The employees with the external id of any given employee.
        /// </summary>
        public ResponseMessageWithData<List<Employee>> FindEmployees(List<Employee> employees)
        {
            return Ok(Server.Employees.Where(e => employees.Any(x => x.ExternalId == e.ExternalId)).ToList());
        }

        /// <summary>
        /// Adds the employee, or updates the one with the same external id.
        /// </summary>
        public ResponseMessageWithData<Employee> AddUpdateEmployee(Employee employee)
        {
            if (employee.ExternalId <= 0)
            {
                return Error<Employee>("Brak identyfikatora pracownika");
            }
            var stored = Server.Employees.FirstOrDefault(e => e.ExternalId == employee.ExternalId);
            employee.Id = stored?.Id ?? (employee.Id == Guid.Empty ? Guid.NewGuid() : employee.Id);
            Server.Employees.Remove(stored);
            Server.Employees.Add(employee);
            return Ok(employee);
        }

        public ResponseMessageWithData<Employee> DeleteEmployee(Employee employee)
        {
            var stored = Server.Employees.FirstOrDefault(e => e.ExternalId == employee.ExternalId);
            if (stored == null)
            {
                return Error<Employee>("Pracownik nie istnieje");
            }
            Server.Employees.Remove(stored);
            return Ok(stored);
        }

        private static ResponseMessageWithData<Employee> Found(Employee employee)
        {
            return employee == null ? Error<Employee>("Pracownik nie istnieje") : Ok(employee);
        }
    }
}
