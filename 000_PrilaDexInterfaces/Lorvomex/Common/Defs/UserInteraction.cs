using Lorvomex.Common.Defs.Tracing;

namespace Lorvomex.Common.Defs
{
    /// <summary>
    /// Messages to the user from code that has no window of its own; without the shell's message
    /// window they go to the trace log.
    /// </summary>
    public static class UserInteraction
    {
        public static void ShowMessage(string message, string caption, PossibleInteractions interactions, InteractionType type = InteractionType.Information)
        {
            FTrace.TraceEvent(type == InteractionType.Error ? SCTTraceEventType.Error : SCTTraceEventType.Public, caption, message);
        }
    }
}
