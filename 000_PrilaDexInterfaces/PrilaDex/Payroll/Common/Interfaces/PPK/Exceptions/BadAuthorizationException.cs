using System;

namespace PrilaDex.Payroll.Common.Interfaces.PPK.Exceptions
{
    /// <summary>
    /// Thrown by an API plugin: the institution refused the authorization data of the connection.
    /// </summary>
    public class BadAuthorizationException : Exception
    {
        public BadAuthorizationException(string message) : base(message)
        {
        }

        public BadAuthorizationException(string message, Exception innerException) : base(message, innerException)
        {
        }
    }
}
