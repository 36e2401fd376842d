// Stand-in for the client library of the personal-files (e-folder) document server, which is not
// available here: only the members the modules use.
using System;

namespace PersonalFilesApi.BusinessModel
{
    /// <summary>
    /// An employee's metadata export: a named zip file.
    /// </summary>
    public class ExportData
    {
        public string Name { get; set; }

        public byte[] File { get; set; }
    }
}
