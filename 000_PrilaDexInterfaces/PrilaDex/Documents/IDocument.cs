using System.Collections.Generic;

namespace PrilaDex.Documents
{
    /// <summary>
    /// A document of the register with its attachments and subjects.
    /// </summary>
    public interface IDocument
    {
        List<IAttachment> Attachments { get; }

        List<IDocumentSubject> Subjects { get; }
    }
}
