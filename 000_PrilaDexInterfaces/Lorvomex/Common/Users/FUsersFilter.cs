using System.Collections.Generic;
using System.Linq;
using Lorvomex.Common.Defs;

namespace Lorvomex.Common.Users
{
    /// <summary>
    /// A query over the program's users (FUsers.Filter).
    /// </summary>
    public class FUsersFilter
    {
        public IResult All(out IList<IUser> users)
        {
            users = FUsers.Users.Values.ToList();
            return new CResult("FUsersFilter.All");
        }
    }
}
