// Stand-in for the client library of the personal-files (e-folder) document server, which is not
// available here: only the members the modules use.
namespace PersonalFilesApi.BusinessModel
{
    /// <summary>
    /// Who defined a document type: the system (built in) or the user, for employee documents.
    /// </summary>
    public enum DocumentTypeDefinition
    {
        System,
        DocumentForEmployee
    }
}
