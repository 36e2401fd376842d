/*
 * Kinds of message the shell's message service can add or show.
 */
namespace PrilaDex.Common.Interfaces
{
    public enum MessageType
    {
        Warning,
        Error
    }
}
