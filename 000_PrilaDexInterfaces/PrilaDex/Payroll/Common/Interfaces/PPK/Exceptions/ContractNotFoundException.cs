using System;

namespace PrilaDex.Payroll.Common.Interfaces.PPK.Exceptions
{
    /// <summary>
    /// Thrown by an API plugin: the institution has no PPK contract for the data sent.
    /// </summary>
    public class ContractNotFoundException : Exception
    {
        public ContractNotFoundException(string message) : base(message)
        {
        }

        public ContractNotFoundException(string message, Exception innerException) : base(message, innerException)
        {
        }
    }
}
