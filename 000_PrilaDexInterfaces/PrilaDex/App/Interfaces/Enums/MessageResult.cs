namespace PrilaDex.App.Interfaces.Enums
{
    /// <summary>
    /// The user's answer to a question.
    /// </summary>
    public enum MessageResult
    {
        Yes,
        No
    }
}
