// Stand-in for the client library of the personal-files (e-folder) document server, which is not
// available here: only the members the modules use.
using System;

namespace PersonalFilesApi.BusinessModel
{
    /// <summary>
    /// A user's right to see one employee's documents.
    /// </summary>
    public class UserEmployeePerm
    {
        public int UserExternalId { get; set; }

        public int EmployeeExternalId { get; set; }

        public Employee Employee { get; set; }
    }
}
