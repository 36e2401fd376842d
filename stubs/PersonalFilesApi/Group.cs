// Stand-in for the client library of the personal-files (e-folder) document server, which is not
// available here: only the members the modules use.
namespace PersonalFilesApi.BusinessModel
{
    /// <summary>
    /// A numbered group of documents.
    /// </summary>
    public class Group
    {
        public string Name { get; set; }

        public int Number { get; set; }
    }
}
