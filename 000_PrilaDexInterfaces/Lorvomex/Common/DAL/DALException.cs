using System;

namespace Lorvomex.Common.DAL
{
    /// <summary>
    /// A failure of the data access layer.
    /// </summary>
    public class DALException : Exception
    {
        public DALException(string message, Exception innerException = null)
            : base(message, innerException)
        {
        }
    }
}
