using System.IO;
using PrilaDex.DocumentsSystem;

namespace PrilaDex.Documents
{
    /// <summary>
    /// An attachment of a document of the register.
    /// </summary>
    public interface IAttachment
    {
        DictionaryElement ContentType { get; }

        Stream Content { get; }
    }
}
