// Stand-in for the client library of the personal-files (e-folder) document server, which is not
// available here: only the members the modules use.
using System;
using System.Collections.Generic;

namespace PersonalFilesApi.BusinessModel
{
    /// <summary>
    /// A numbered group of documents.
    /// </summary>
    public class Group
    {
        public long Id { get; set; }

        public string Name { get; set; }

        public int Number { get; set; }

        public DateTime? CreateDate { get; set; }

        public Guid? EmployeeId { get; set; }

        public int? ExternalEmployeeId { get; set; }

        public long? SectionId { get; set; }

        public Section Section { get; set; }
    }
}
