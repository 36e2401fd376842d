// Stands in for the run parameters of the shell's common native libraries (ICMNLibsRunParams):
// the session id the test or run sets.
using PrilaDex.CMNLibs.Interfaces;

namespace Stubs.Host
{
    public class CMNLibsRunParams : ICMNLibsRunParams
    {
        public int SessionId { get; set; }
    }
}
