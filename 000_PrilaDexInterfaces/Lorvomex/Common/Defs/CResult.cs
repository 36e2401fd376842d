using System;
using System.Collections.Generic;
using System.Linq;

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

        public bool Error => !Succeeded;

        /// <summary>
        /// Same as Succeeded.
        /// </summary>
        public bool Success => Succeeded;

        /// <summary>
        /// Messages for the user about the errors.
        /// </summary>
        public List<string> UsersInfos { get; } = new List<string>();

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

        /// <summary>
        /// Takes over the errors of another operation's result.
        /// </summary>
        public CResult Add(IResult result)
        {
            if (result is CResult other)
            {
                errors.AddRange(other.errors);
            }
            else if (result != null && !result.Succeeded)
            {
                errors.Add(new Exception(Operation));
            }

            return this;
        }

        public static implicit operator bool(CResult result)
        {
            return result != null && result.Succeeded;
        }

        /// <summary>
        /// The errors of the given types (or of types derived from them, when inherited is set).
        /// </summary>
        public Exception[] GetErrors(bool inherited, Type[] types)
        {
            return errors.Where(e => types.Any(t => inherited ? t.IsInstanceOfType(e) : e.GetType() == t)).ToArray();
        }

        public T[] GetErrors<T>(bool inherited) where T : Exception
        {
            return GetErrors(inherited, new[] { typeof(T) }).Cast<T>().ToArray();
        }

        /// <summary>
        /// Takes the result in, as Add does, for a check of Success right after the call.
        /// </summary>
        public CResult Check(IResult result)
        {
            return Add(result);
        }
    }
}
