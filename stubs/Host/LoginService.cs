// Stands in for the shell's login service (ILoginService): the signed-in user is the one the test
// or run sets; LogOn raises the event the shell raises.
using System;
using System.ComponentModel;
using PrilaDex.Users.Interfaces;
using PrilaDex.Users.Interfaces.DTO;
using PrilaDex.Users.Interfaces.Services;

namespace Stubs.Host
{
    public class LoginService : ILoginService
    {
        public event EventHandler<LoggingCancelEventArgs> UserLoggingOn;
        public event EventHandler<CancelEventArgs> UserLoggingOff;
        public event EventHandler<EventArgs> UserLoggedOn;
        public event EventHandler<EventArgs> UserLoggedOff;

        public User CurrentUser { get; private set; }

        public void LogOn(User user)
        {
            CurrentUser = user;
            UserLoggedOn?.Invoke(this, EventArgs.Empty);
        }
    }
}
