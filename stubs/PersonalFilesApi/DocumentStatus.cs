// Stand-in for the client library of the personal-files (e-folder) document server, which is not
// available here: only the members the modules use.
using System;
using System.Collections.Generic;

namespace PersonalFilesApi.BusinessModel
{
    /// <summary>
    /// The state of a document (e.g. current, archived).
    /// </summary>
    public class DocumentStatus
    {
        public long Id { get; set; }

        public string Name { get; set; }
    }
}
