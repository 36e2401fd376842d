// Stand-in for the client library of the personal-files (e-folder) document server, which is not
// available here: only the members the modules use.
namespace PersonalFilesApi.BusinessModel
{
    /// <summary>
    /// A kind of document, filed under a section.
    /// </summary>
    public class DocumentType
    {
        public Section Section { get; set; }
    }
}
