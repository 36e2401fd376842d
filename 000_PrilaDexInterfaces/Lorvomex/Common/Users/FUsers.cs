using System.Collections.Generic;
using Lorvomex.Common.Defs;

namespace Lorvomex.Common.Users
{
    /// <summary>
    /// The users of the common library, by id.
    /// </summary>
    public static class FUsers
    {
        public static Dictionary<int, IUser> Users { get; } = new Dictionary<int, IUser>();

        /// <summary>
        /// A new query over the users.
        /// </summary>
        public static FUsersFilter Filter
        {
            get { return new FUsersFilter(); }
        }

        /// <summary>
        /// Gives the user with the id, or null when there is none.
        /// </summary>
        public static IResult GetUser(IIdentifier userId, out IUser user)
        {
            Users.TryGetValue(userId.IntId, out user);
            return new CResult("FUsers.GetUser");
        }
    }
}
