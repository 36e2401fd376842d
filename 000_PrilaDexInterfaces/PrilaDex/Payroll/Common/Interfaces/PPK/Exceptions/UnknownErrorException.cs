using System;

namespace PrilaDex.Payroll.Common.Interfaces.PPK.Exceptions
{
    /// <summary>
    /// Thrown by an API plugin: the institution answered with an error it does not describe.
    /// </summary>
    public class UnknownErrorException : Exception
    {
        public UnknownErrorException(string message) : base(message)
        {
        }

        public UnknownErrorException(string message, Exception innerException) : base(message, innerException)
        {
        }
    }
}
