using System;

namespace PrilaDex.Internal.Tools
{
    /// <summary>
    /// The archive's password is missing or wrong.
    /// </summary>
    public class WrongZipPasswordException : Exception
    {
        public WrongZipPasswordException(string message, Exception innerException)
            : base(message, innerException)
        {
        }
    }
}
