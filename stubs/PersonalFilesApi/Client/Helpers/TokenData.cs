// Stand-in for the client library of the personal-files (e-folder) document server, which is not
// available here: only the members the modules use.
using System;

namespace PersonalFilesApi.Client.Helpers
{
    /// <summary>
    /// What a token says: whose it is and when it expires.
    /// </summary>
    public class TokenData
    {
        public string sub { get; set; }

        public DateTime exp { get; set; }
    }
}
