using System;

namespace PrilaDex.Payroll.Common.Interfaces.PPK.Exceptions
{
    /// <summary>
    /// Thrown by an API plugin: the institution does not take this kind of declaration.
    /// </summary>
    public class DeclarationNotSupportedException : Exception
    {
        public DeclarationNotSupportedException(string message) : base(message)
        {
        }

        public DeclarationNotSupportedException(string message, Exception innerException) : base(message, innerException)
        {
        }
    }
}
