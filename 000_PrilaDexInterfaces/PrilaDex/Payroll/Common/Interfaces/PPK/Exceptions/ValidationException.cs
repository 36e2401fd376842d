using System;
using System.Collections.Generic;
using PrilaDex.Payroll.Common.Interfaces.PPK.Models;

namespace PrilaDex.Payroll.Common.Interfaces.PPK.Exceptions
{
    /// <summary>
    /// Thrown by an API plugin when the institution rejects the data sent.
    /// </summary>
    public class ValidationException : Exception
    {
        public ValidationException(string message, List<ErrorModel> errors) : base(message)
        {
            Errors = errors;
        }

        /// <summary>
        /// The fields the institution rejected.
        /// </summary>
        public List<ErrorModel> Errors { get; }
    }
}
