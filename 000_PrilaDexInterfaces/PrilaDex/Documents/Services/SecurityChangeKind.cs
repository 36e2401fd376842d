namespace PrilaDex.Documents.Services
{
    /// <summary>
    /// Whether the accessors gain or lose their access to the documents.
    /// </summary>
    public enum SecurityChangeKind
    {
        Add,
        Remove,
    }
}
