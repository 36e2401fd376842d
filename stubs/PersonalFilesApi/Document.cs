// Stand-in for the client library of the personal-files (e-folder) document server, which is not
// available here: only the members the modules use.
using System;
using System.Collections.Generic;

namespace PersonalFilesApi.BusinessModel
{
    /// <summary>
    /// A document kept in an employee's personal files.
    /// </summary>
    public class Document
    {
        public Guid Id { get; set; }

        public Group Group { get; set; }

        public long? GroupId { get; set; }

        public DocumentType DocumentType { get; set; }

        public long? DocumentTypeId { get; set; }

        public DocumentStatus DocumentStatus { get; set; }

        public long? DocumentStatusId { get; set; }

        public Localization Localization { get; set; }

        public long? LocalizationId { get; set; }

        public Employee Employee { get; set; }

        public Guid? EmployeeId { get; set; }

        public int? ExternalEmployeeId { get; set; }

        public DateTime? IssueDate { get; set; }

        public DateTime? ExpiryDate { get; set; }

        public DateTime? CreateDate { get; set; }

        public DateTime? UpdateDate { get; set; }

        public string Number { get; set; }

        public string Description { get; set; }

        public bool IsActive { get; set; }

        public List<DocumentFile> DocumentFiles { get; set; }
    }
}
