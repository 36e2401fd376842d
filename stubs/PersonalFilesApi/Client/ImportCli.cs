// Stand-in for the client library of the personal-files (e-folder) document server, which is not
// available here: only the members the modules use.
using System;
using System.Collections.Generic;
using System.Linq;
using PersonalFilesApi.BusinessModel;
using PersonalFilesApi.BusinessModel.Message;

namespace PersonalFilesApi.Client
{
    /// <summary>
    /// Bulk import (no call reaches it here).
    /// </summary>
    public class ImportCli : CliBase
    {
        public ImportCli(PersonalFilesApiClient client)
            : base(client)
        {
        }

    }
}
