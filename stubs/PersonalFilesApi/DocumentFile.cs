// Stand-in for the client library of the personal-files (e-folder) document server, which is not
// available here: only the members the modules use.
using System;
using System.Collections.Generic;

namespace PersonalFilesApi.BusinessModel
{
    /// <summary>
    /// A file attached to a document.
    /// </summary>
    public class DocumentFile
    {
        public Guid Id { get; set; }

        public Guid? DocumentId { get; set; }

        public string Name { get; set; }

        public byte[] File { get; set; }

        public bool IsSigned { get; set; }

        public DateTime? SignedDate { get; set; }

        public string NameOfSignedFile { get; set; }
    }
}
