using System.Collections.Generic;
using System.Linq;
using Lorvomex.Common.Defs;

namespace Lorvomex.Common.Users
{
    /// <summary>
    /// The users' rights to operations.
    /// </summary>
    public static class FOPermissions
    {
        /// <summary>
        /// Operation names granted, by user id; a user not listed has none.
        /// </summary>
        public static Dictionary<int, HashSet<string>> Granted { get; } = new Dictionary<int, HashSet<string>>();

        /// <summary>
        /// haveAccess is true when the user has every one of the operations.
        /// </summary>
        public static IResult VerifyAccess(IIdentifier userId, List<IOperation> operations, out bool haveAccess)
        {
            haveAccess = userId != null && Granted.TryGetValue(userId.IntId, out var granted) && operations.All(o => o != null && granted.Contains(o.Name));
            return new CResult("FOPermissions.VerifyAccess");
        }
    }
}
