// Stands in for the shell's database administrator login (IDBAdmin): it holds the login the
// test or run sets.
using PrilaDex.Administration.Interfaces;

namespace Stubs.Host
{
    public class DBAdmin : IDBAdmin
    {
        public string Login { get; set; }

        public string Password { get; set; }
    }
}
