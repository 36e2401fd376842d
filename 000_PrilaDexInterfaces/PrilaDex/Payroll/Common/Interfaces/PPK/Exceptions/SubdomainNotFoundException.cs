using System;

namespace PrilaDex.Payroll.Common.Interfaces.PPK.Exceptions
{
    /// <summary>
    /// Thrown by an API plugin: the institution does not know the employer's address (subdomain) of its service.
    /// </summary>
    public class SubdomainNotFoundException : Exception
    {
        public SubdomainNotFoundException(string message) : base(message)
        {
        }

        public SubdomainNotFoundException(string message, Exception innerException) : base(message, innerException)
        {
        }
    }
}
