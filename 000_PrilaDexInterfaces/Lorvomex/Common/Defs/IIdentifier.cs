using System;

namespace Lorvomex.Common.Defs
{
    /// <summary>
    /// Identifier of a common-library object.
    /// </summary>
    public interface IIdentifier
    {
        int IntId { get; }

        Guid GuidId { get; set; }
    }
}
