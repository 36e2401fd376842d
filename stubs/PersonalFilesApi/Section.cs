// Stand-in for the client library of the personal-files (e-folder) document server, which is not
// available here: only the members the modules use.
namespace PersonalFilesApi.BusinessModel
{
    /// <summary>
    /// A section of the personal files (e.g. A, B, C).
    /// </summary>
    public class Section
    {
        public string Name { get; set; }
    }
}
