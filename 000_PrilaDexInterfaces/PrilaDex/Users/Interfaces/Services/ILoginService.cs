using System;
using System.ComponentModel;
using PrilaDex.Users.Interfaces.DTO;

namespace PrilaDex.Users.Interfaces.Services
{
    /// <summary>
    /// The signed-in user and the logon and logoff events.
    /// </summary>
    public interface ILoginService
    {
        event EventHandler<LoggingCancelEventArgs> UserLoggingOn;
        event EventHandler<CancelEventArgs> UserLoggingOff;
        event EventHandler<EventArgs> UserLoggedOn;
        event EventHandler<EventArgs> UserLoggedOff;

        User CurrentUser { get; }
    }
}
