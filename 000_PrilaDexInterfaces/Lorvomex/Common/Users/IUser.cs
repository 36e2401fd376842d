using System;
using Lorvomex.Common.Defs;

namespace Lorvomex.Common.Users
{
    /// <summary>
    /// A user of the common library.
    /// </summary>
    public interface IUser
    {
        IIdentifier Id { get; }
        string LoginName { get; }
        string Password { get; }
        string Description { get; }
        DateTime? ActiveFrom { get; }
        DateTime? ActiveTo { get; }
        bool Hidden { get; }
        int UserType { get; }
        UserAuthenticationMode Authentication { get; }
    }
}
