// Stand-in for the client library of the personal-files (e-folder) document server, which is not
// available here: only the members the modules use.
using System;
using System.Collections.Generic;

namespace PersonalFilesApi.BusinessModel
{
    /// <summary>
    /// An employee as the server knows him; ExternalId is the payroll's employee id.
    /// </summary>
    public class Employee
    {
        public Guid Id { get; set; }

        public int ExternalId { get; set; }

        public string Name { get; set; }

        public string SecondName { get; set; }

        public string SurName { get; set; }

        public string PESEL { get; set; }

        public string IdentityDocumentNumber { get; set; }

        public EmployeeDocumentType IdentityDocumentType { get; set; }

        public long? EmploymentStatusId { get; set; }

        public EmploymentStatus EmploymentStatus { get; set; }

        public string Email { get; set; }

        public Address MainAddress { get; set; }

        public long? MainAddressId { get; set; }

        public bool IsActive { get; set; }
    }
}
