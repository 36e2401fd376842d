// Stand-in for the client library of the personal-files (e-folder) document server, which is not
// available here: only the members the modules use.
using System;
using System.Collections.Generic;

namespace PersonalFilesApi.BusinessModel
{
    /// <summary>
    /// A kind of document, filed under a section.
    /// </summary>
    public class DocumentType
    {
        public long Id { get; set; }

        public string Name { get; set; }

        public string ShortName { get; set; }

        public string Description { get; set; }

        public Section Section { get; set; }

        public long? SectionId { get; set; }

        public bool IsActive { get; set; }

        public bool? IsRequired { get; set; }

        public bool? Expires { get; set; }

        public int? AfterDaysExpires { get; set; }

        public bool? Sign { get; set; }

        public DocumentTypeDefinition DocumentTypeDefinition { get; set; }
    }
}
