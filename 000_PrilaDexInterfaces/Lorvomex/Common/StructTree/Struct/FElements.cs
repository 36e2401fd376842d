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

        /// <summary>
        /// Gives the element of the element kind kindId whose shortcut (title) is shortcut; null
        /// when there is none.
        /// </summary>
        public static IResult GetElementByShortcut(string shortcut, IIdentifier kindId, bool onlyActive, out IElement element)
        {
            element = null;
            foreach (var list in Elements.Values)
            {
                foreach (var item in list)
                {
                    if (item.Title == shortcut && item.ElementKind?.IntId == kindId?.IntId && (!onlyActive || item.Active))
                    {
                        element = item;
                    }
                }
            }

            return new CResult("FElements.GetElementByShortcut");
        }
    }
}
