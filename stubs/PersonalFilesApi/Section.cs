// Stand-in for the client library of the personal-files (e-folder) document server, which is not
// available here: only the members the modules use.
using System;
using System.Collections.Generic;

namespace PersonalFilesApi.BusinessModel
{
    /// <summary>
    /// A section of the personal files (e.g. A, B, C).
    /// </summary>
    public class Section
    {
        public long Id { get; set; }

        public string Name { get; set; }
    }
}
