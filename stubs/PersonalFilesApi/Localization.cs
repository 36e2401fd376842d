// Stand-in for the client library of the personal-files (e-folder) document server, which is not
// available here: only the members the modules use.
using System;
using System.Collections.Generic;

namespace PersonalFilesApi.BusinessModel
{
    /// <summary>
    /// Where the paper copy of a document is kept.
    /// </summary>
    public class Localization
    {
        public long Id { get; set; }

        public string Name { get; set; }
    }
}
