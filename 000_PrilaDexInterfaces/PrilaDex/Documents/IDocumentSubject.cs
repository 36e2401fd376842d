using Lorvomex.Common.Defs;
using PrilaDex.DocumentsSystem;

namespace PrilaDex.Documents
{
    /// <summary>
    /// A subject of a document (e.g. its tax payer) and its role there.
    /// </summary>
    public interface IDocumentSubject
    {
        CIdentifier Id { get; }

        DictionaryElement Role { get; }
    }
}
