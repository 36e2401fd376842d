namespace Lorvomex.Common.Defs.Tracing
{
    /// <summary>
    /// The kind of a trace entry.
    /// </summary>
    public enum SCTTraceEventType
    {
        Error,
        Warning,
        Public,
    }
}
