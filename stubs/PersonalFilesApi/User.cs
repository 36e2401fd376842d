// Stand-in for the client library of the personal-files (e-folder) document server, which is not
// available here: only the members the modules use.
using System;
using System.Collections.Generic;

namespace PersonalFilesApi.BusinessModel
{
    /// <summary>
    /// A user account of the server; ExternalId is the payroll user's id.
    /// </summary>
    public class User
    {
        public Guid Id { get; set; }

        public int ExternalId { get; set; }

        public string Login { get; set; }

        public string Password { get; set; }

        public bool? IsActive { get; set; }
    }
}
