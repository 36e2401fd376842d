using Lorvomex.Common.Defs;

namespace Lorvomex.Common.StructTree.Struct
{
    /// <summary>
    /// A stored object of the common library, known by its identifier.
    /// </summary>
    public abstract class _CDataTargetFasade
    {
        public CIdentifier Id { get; set; }
    }
}
