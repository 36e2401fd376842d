using System;
using Microsoft.Practices.Prism.Logging;

namespace Host
{
    /// <summary>
    /// Prism's log, written to the console.
    /// </summary>
    public class ConsoleLogger : ILoggerFacade
    {
        public void Log(string message, Category category, Priority priority)
        {
            Console.WriteLine("[{0}] {1}", category, message);
        }
    }
}
