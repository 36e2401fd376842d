// Stands in for the shell's handler of unexpected errors (IExceptionHandler): it keeps the
// exceptions handed to it.
using System;
using System.Collections.Generic;
using PrilaDex.Common.Interfaces;

namespace Stubs.Host
{
    public class ExceptionHandler : IExceptionHandler
    {
        public List<Exception> Exceptions { get; } = new List<Exception>();

        public void HandleException(Exception exception)
        {
            Exceptions.Add(exception);
        }
    }
}
