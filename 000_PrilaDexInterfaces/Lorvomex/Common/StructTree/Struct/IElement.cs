using Lorvomex.Common.Defs;

namespace Lorvomex.Common.StructTree.Struct
{
    /// <summary>
    /// An element of a structure of the common library.
    /// </summary>
    public interface IElement
    {
        CIdentifier Id { get; set; }

        string Title { get; set; }

        string Shortcut { get; set; }

        bool Active { get; set; }
    }
}
