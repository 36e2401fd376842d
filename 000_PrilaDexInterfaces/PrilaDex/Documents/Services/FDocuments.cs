using System.Collections.Generic;
using Lorvomex.Common.Defs;

namespace PrilaDex.Documents.Services
{
    /// <summary>
    /// The documents' security: who may open each document, by the document's id.
    /// </summary>
    public static class FDocuments
    {
        public static Dictionary<int, HashSet<int>> Accessors { get; } = new Dictionary<int, HashSet<int>>();

        /// <summary>
        /// Gives the accessors access to the documents, or takes it away.
        /// </summary>
        public static IResult ChangeDocumentsSecurity(IIdentifier[] documents, IIdentifier[] accessors, SecurityChangeKind kind)
        {
            foreach (var document in documents)
            {
                if (!Accessors.TryGetValue(document.IntId, out var set))
                {
                    Accessors[document.IntId] = set = new HashSet<int>();
                }

                foreach (var accessor in accessors)
                {
                    if (kind == SecurityChangeKind.Add)
                    {
                        set.Add(accessor.IntId);
                    }
                    else
                    {
                        set.Remove(accessor.IntId);
                    }
                }
            }

            return new CResult("FDocuments.ChangeDocumentsSecurity");
        }
    }
}
