// Stand-in for the client library of the personal-files (e-folder) document server, which is not
// available here: only the members the modules use.
namespace PersonalFilesApi.Client.Helpers
{
    /// <summary>
    /// Address checks.
    /// </summary>
    public static class UrlHelper
    {
        /// <summary>
        /// Whether a server answers at the address.
        /// </summary>
        public static bool CheckConnection(string url)
        {
            return PersonalFilesServer.Find(url) != null;
        }
    }
}
