// Stand-in for the client library of the personal-files (e-folder) document server, which is not
// available here: only the members the modules use.
using System.Collections.Generic;
using System.Linq;
using PersonalFilesApi.BusinessModel;
using PersonalFilesApi.BusinessModel.Message;

namespace PersonalFilesApi.Client
{
    /// <summary>
    /// The files attached to documents.
    /// </summary>
    public class DocumentFileCli : CliBase
    {
        public DocumentFileCli(PersonalFilesApiClient client)
            : base(client)
        {
        }

        public ResponseMessageWithData<List<DocumentFile>> GetDocumentFilesById(string documentId)
        {
            var id = ParseId(documentId);
            return Ok(Server.DocumentFiles.Where(f => f.DocumentId == id).ToList());
        }

        public ResponseMessageWithData<string> DeleteDocumentFiles(List<string> fileIds)
        {
            var ids = fileIds.Select(ParseId).ToList();
            Server.DocumentFiles.RemoveAll(f => ids.Contains(f.Id));
            return Ok(string.Empty);
        }
    }
}
