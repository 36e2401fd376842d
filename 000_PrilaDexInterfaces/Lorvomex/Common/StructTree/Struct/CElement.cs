using Lorvomex.Common.Defs;
using System.Collections.Generic;

namespace Lorvomex.Common.StructTree.Struct
{
    /// <summary>
    /// An element of a structure (dictionary) of the common library.
    /// </summary>
    public class CElement : _CDataTargetFasade, IElement
    {
        public string Title { get; set; }

        public string Shortcut { get; set; }

        /// <summary>
        /// Kind (structure) the element belongs to.
        /// </summary>
        public CIdentifier ElementKind { get; set; }

        public bool Active { get; set; }

        public List<CExtendedAttribute> ExtendedAttributes { get; set; } = new List<CExtendedAttribute>();
    }
}
