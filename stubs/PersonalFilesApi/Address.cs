// Stand-in for the client library of the personal-files (e-folder) document server, which is not
// available here: only the members the modules use.
namespace PersonalFilesApi.BusinessModel
{
    /// <summary>
    /// An employee's address.
    /// </summary>
    public class Address
    {
    }
}
