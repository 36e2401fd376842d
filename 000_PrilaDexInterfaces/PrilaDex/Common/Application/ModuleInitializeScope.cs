using System;
using System.Diagnostics;

namespace PrilaDex.Common.Application
{
    /// <summary>
    /// Traces the start and the end of a module's initialization, with the time it took.
    /// </summary>
    public sealed class ModuleInitializeScope : IDisposable
    {
        private readonly string moduleName;
        private readonly Stopwatch stopwatch;

        public ModuleInitializeScope(object module)
        {
            moduleName = module.GetType().Name;
            Trace.TraceInformation("{0}: initialization started", moduleName);
            stopwatch = Stopwatch.StartNew();
        }

        public void Dispose()
        {
            Trace.TraceInformation("{0}: initialized in {1} ms", moduleName, stopwatch.ElapsedMilliseconds);
        }
    }
}
