using System;
using System.Collections.Generic;
using Lorvomex.Common.Defs;

namespace Lorvomex.Common.StructTree.Struct
{
    /// <summary>
    /// The elements of the common library's structures, by the structure's guid.
    /// </summary>
    public static class FElements
    {
        public static Dictionary<Guid, List<CElement>> Elements { get; } = new Dictionary<Guid, List<CElement>>();

        /// <summary>
        /// Gives the elements of the structure; none when it is unknown.
        /// </summary>
        public static IResult GetElements(CIdentifier structId, out DREnumerable<CElement> elements)
        {
            Elements.TryGetValue(structId.GuidId, out var list);
            elements = new DREnumerable<CElement>(list);
            return new CResult("FElements.GetElements");
        }
    }
}
