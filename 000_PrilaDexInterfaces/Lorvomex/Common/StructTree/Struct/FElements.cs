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

        /// <summary>
        /// Gives a new, unsaved element of the dictionary dictId.
        /// </summary>
        public static IResult NewElement(IIdentifier dictId, out IElement element)
        {
            element = new CElement { ElementKind = new CIdentifier(dictId.IntId, dictId.GuidId) };
            return new CResult("FElements.NewElement");
        }

        /// <summary>
        /// Keeps the element among the elements of its dictionary (a new one is added).
        /// </summary>
        public static IResult SaveElement(IElement element)
        {
            var item = (CElement)element;
            if (!Elements.TryGetValue(item.ElementKind.GuidId, out var list))
            {
                Elements[item.ElementKind.GuidId] = list = new List<CElement>();
            }

            if (!list.Contains(item))
            {
                list.Add(item);
            }

            return new CResult("FElements.SaveElement");
        }
    }
}
