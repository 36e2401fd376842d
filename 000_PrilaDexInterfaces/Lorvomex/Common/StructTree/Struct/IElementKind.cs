using Lorvomex.Common.Defs;

namespace Lorvomex.Common.StructTree.Struct
{
    /// <summary>
    /// A kind of elements of the common library (e.g. the users).
    /// </summary>
    public interface IElementKind
    {
        CIdentifier Id { get; }
    }
}
