using System;

namespace PrilaDex.Common.Interfaces
{
    /// <summary>
    /// The shell's handler of unexpected errors (logs them and tells the user).
    /// </summary>
    public interface IExceptionHandler
    {
        void HandleException(Exception exception);
    }
}
