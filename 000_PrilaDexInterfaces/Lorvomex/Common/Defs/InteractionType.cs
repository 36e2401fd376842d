namespace Lorvomex.Common.Defs
{
    /// <summary>
    /// The kind of a message.
    /// </summary>
    public enum InteractionType
    {
        Information,
        Error
    }
}
