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
    /// Document states.
    /// </summary>
    public class DocumentStatusCli : CliBase
    {
        public DocumentStatusCli(PersonalFilesApiClient client)
            : base(client)
        {
        }

        public ResponseMessageWithData<List<DocumentStatus>> GetAllDocumentStatuses()
        {
            return Ok(Server.DocumentStatuses.ToList());
        }
    }
}
