using System;
using System.Collections.Generic;
using Lorvomex.Common.Defs;

namespace Lorvomex.Common.StructTree.Struct
{
    /// <summary>
    /// The element kinds of the common library, by guid.
    /// </summary>
    public static class FElementKind
    {
        public static Dictionary<Guid, IElementKind> ElementKinds { get; } = new Dictionary<Guid, IElementKind>();

        /// <summary>
        /// Gives the element kind of the guid; null when it is unknown.
        /// </summary>
        public static IResult GetElementKindByGuid(Guid guid, out IElementKind elementKind)
        {
            ElementKinds.TryGetValue(guid, out elementKind);
            return new CResult("FElementKind.GetElementKindByGuid");
        }
    }
}
