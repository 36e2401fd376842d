using System;
using PrilaDex.DocumentsSystem;

namespace PrilaDex.Documents.PredefinedResources.Dictionaries
{
    /// <summary>
    /// What an attachment of a document holds.
    /// </summary>
    public static class AttachmentContentTypes
    {
        public static class Elements
        {
            /// <summary>
            /// The document's own data (a declaration's XML).
            /// </summary>
            public static readonly DictionaryElement DocumentData = new DictionaryElement(new Guid("6F0B6C1E-3A52-4C1B-9E0B-1D6E0C5A0201"), "DocumentData");
        }
    }
}
