using System;
using Lorvomex.Common.Defs;

namespace Lorvomex.Common.StructTree.Struct
{
    /// <summary>
    /// A kind of elements, known by its guid.
    /// </summary>
    public class CElementKind : IElementKind
    {
        public CElementKind(CIdentifier id)
        {
            Id = id;
        }

        public CIdentifier Id { get; }
    }
}
