// Stand-in for the client library of the personal-files (e-folder) document server, which is not
// available here: only the members the modules use.
using System;
using System.Collections.Generic;

namespace PersonalFilesApi.BusinessModel
{
    /// <summary>
    /// The company whose documents the server keeps.
    /// </summary>
    public class Firm
    {
        public long Id { get; set; }

        public string Name { get; set; }

        public string NIP { get; set; }

        public string Email { get; set; }
    }
}
