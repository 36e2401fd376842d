// Stand-in for the client library of the personal-files (e-folder) document server, which is not
// available here: only the members the modules use.
namespace PersonalFilesApi.BusinessModel
{
    /// <summary>
    /// A document kept in an employee's personal files.
    /// </summary>
    public class Document
    {
        public Group Group { get; set; }

        public DocumentType DocumentType { get; set; }
    }
}
