using Lorvomex.Common.Defs;
using System.Collections.Generic;

namespace Lorvomex.Common.StructTree.Struct
{
    /// <summary>
    /// A dictionary with the attributes its elements carry.
    /// </summary>
    public class CDict : IDict
    {
        public CIdentifier Id { get; set; }

        public string Name { get; set; }

        public List<IExAttribute> ExtendedAttributes { get; } = new List<IExAttribute>();
    }
}
