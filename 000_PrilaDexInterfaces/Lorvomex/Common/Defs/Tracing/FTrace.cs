using System.Diagnostics;

namespace Lorvomex.Common.Defs.Tracing
{
    /// <summary>
    /// The program's trace log: entries go to the trace listeners as "kind source: message".
    /// </summary>
    public static class FTrace
    {
        public static void TraceEvent(SCTTraceEventType type, string source, string message)
        {
            Trace.WriteLine($"{type} {source}: {message}");
        }

        /// <summary>
        /// Writes the entry followed by the objects it concerns (e.g. the exception).
        /// </summary>
        public static void TraceEvent(SCTTraceEventType type, string source, string message, params object[] data)
        {
            TraceEvent(type, source, data == null || data.Length == 0 ? message : message + " " + string.Join(" ", data));
        }
    }
}
