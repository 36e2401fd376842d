// Stand-in for the client library of the personal-files (e-folder) document server, which is not
// available here: only the members the modules use.
using System;

namespace PersonalFilesApi.BusinessModel
{
    /// <summary>
    /// A user's access level on the server (ReadOnly, ReadWrite, Admin ...).
    /// </summary>
    public class UserPermission
    {
        public Guid UserId { get; set; }

        public string Permission { get; set; }
    }
}
