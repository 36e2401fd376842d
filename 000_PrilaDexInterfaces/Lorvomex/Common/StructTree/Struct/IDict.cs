using Lorvomex.Common.Defs;
using System.Collections.Generic;

namespace Lorvomex.Common.StructTree.Struct
{
    /// <summary>
    /// A dictionary of the common library; its extended attributes name the attributes its elements carry.
    /// </summary>
    public interface IDict
    {
        CIdentifier Id { get; }

        string Name { get; }

        List<IExAttribute> ExtendedAttributes { get; }
    }
}
