using System.Collections.Generic;
using Lorvomex.Common.Defs;

namespace PrilaDex.Documents
{
    /// <summary>
    /// A document of the register, issued by a user.
    /// </summary>
    public class Document : IDocument
    {
        public List<IAttachment> Attachments { get; } = new List<IAttachment>();

        public List<IDocumentSubject> Subjects { get; } = new List<IDocumentSubject>();

        public IIdentifier IssuedById { get; set; }
    }
}
