using System;

namespace PrilaDex.Payroll.Common.Interfaces.PPK.Exceptions
{
    /// <summary>
    /// Thrown by an API plugin: the institution does not know the employer.
    /// </summary>
    public class EmployerNotFoundException : Exception
    {
        public EmployerNotFoundException(string message) : base(message)
        {
        }

        public EmployerNotFoundException(string message, Exception innerException) : base(message, innerException)
        {
        }
    }
}
