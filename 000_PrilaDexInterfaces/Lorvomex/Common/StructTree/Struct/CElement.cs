using System.Collections.Generic;

namespace Lorvomex.Common.StructTree.Struct
{
    /// <summary>
    /// An element of a structure (dictionary) of the common library.
    /// </summary>
    public class CElement
    {
        public string Title { get; set; }

        public bool Active { get; set; }

        public List<CExtendedAttribute> ExtendedAttributes { get; set; } = new List<CExtendedAttribute>();
    }
}
