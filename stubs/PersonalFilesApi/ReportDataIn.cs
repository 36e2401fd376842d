// Stand-in for the client library of the personal-files (e-folder) document server, which is not
// available here: only the members the modules use.
using System;
using System.Collections.Generic;

namespace PersonalFilesApi.BusinessModel.Reports
{
    /// <summary>
    /// Report query: which employees lack (or have) which document types.
    /// </summary>
    public class ReportDataIn
    {
        public bool? IsRequired { get; set; }

        public bool DocumentExists { get; set; }

        public List<Employee> Employees { get; set; }

        public List<DocumentType> DocumentTypes { get; set; }

        public DateTime? ExpiryDate { get; set; }
    }
}
