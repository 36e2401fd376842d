// Stand-in for the client library of the personal-files (e-folder) document server, which is not
// available here: only the members the modules use.
namespace PersonalFilesApi.BusinessModel.Reports
{
    /// <summary>
    /// One report row: an employee and a document type the query asked about.
    /// </summary>
    public class ReportDataOut
    {
        public Employee Employee { get; set; }

        public DocumentType DocumentType { get; set; }
    }
}
