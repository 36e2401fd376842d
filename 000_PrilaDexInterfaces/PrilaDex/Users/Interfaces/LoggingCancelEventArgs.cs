using System.ComponentModel;
using PrilaDex.Users.Interfaces.DTO;

namespace PrilaDex.Users.Interfaces
{
    /// <summary>
    /// Raised before a user logs on; setting Cancel blocks the logon.
    /// </summary>
    public class LoggingCancelEventArgs : CancelEventArgs
    {
        public LoggingCancelEventArgs(User user)
        {
            User = user;
        }

        public User User { get; }
    }
}
