using System;
using System.Collections.Generic;

namespace Lorvomex.Common.Defs
{
    /// <summary>
    /// A result named after the operation that returns it; it fails once an error is added.
    /// </summary>
    public class CResult : IResult
    {
        private readonly List<Exception> errors = new List<Exception>();

        public CResult(string operation)
        {
            Operation = operation;
        }

        public string Operation { get; }

        public IEnumerable<Exception> Errors => errors;

        public bool Succeeded => errors.Count == 0;

        /// <summary>
        /// A new (successful) result of the operation on the given data.
        /// </summary>
        public static CResult New(string operation, params object[] data)
        {
            return new CResult(operation);
        }

        /// <summary>
        /// Throws when the result failed (as SCTUtility.Verify).
        /// </summary>
        public static void Verify(IResult result)
        {
            SCTUtility.Verify(result);
        }

        public CResult Add(Exception error)
        {
            errors.Add(error);
            return this;
        }
    }
}
