// Stand-in for the client library of the personal-files (e-folder) document server, which is not
// available here: only the members the modules use.
using System;
using System.Collections.Generic;

namespace PersonalFilesApi.BusinessModel
{
    /// <summary>
    /// The employment status of an employee on the server (e.g. candidate).
    /// </summary>
    public class EmploymentStatus
    {
        public long Id { get; set; }

        public string Name { get; set; }
    }
}
