using PrilaDex.Documents;

namespace PrilaDex.CommonDocuments.Client
{
    /// <summary>
    /// A document of the register as the client reads it.
    /// </summary>
    public interface IClientDocument
    {
        IDocument Document { get; }
    }
}
