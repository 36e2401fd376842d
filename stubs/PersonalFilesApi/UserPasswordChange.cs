// Stand-in for the client library of the personal-files (e-folder) document server, which is not
// available here: only the members the modules use.
using System;
using System.Collections.Generic;

namespace PersonalFilesApi.BusinessModel
{
    /// <summary>
    /// A password change request.
    /// </summary>
    public class UserPasswordChange
    {
        public Guid? UserId { get; set; }

        public int? UserExternalId { get; set; }

        public string OldPassword { get; set; }

        public string NewPassword { get; set; }

        public string NewPassword2 { get; set; }
    }
}
