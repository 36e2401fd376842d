// Stands in for the shell's session data (ISessionData): the session id the test or run sets
// (0 while no company session is open).
using PrilaDex.Common.Interfaces;

namespace Stubs.Host
{
    public class SessionData : ISessionData
    {
        public int SessionId { get; set; }
    }
}
