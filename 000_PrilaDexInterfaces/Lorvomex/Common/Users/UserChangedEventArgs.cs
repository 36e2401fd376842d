using System;
using Lorvomex.Common.Defs;

namespace Lorvomex.Common.Users
{
    /// <summary>
    /// A user record added, changed or removed: the user before and after the change.
    /// </summary>
    public class UserChangedEventArgs : EventArgs
    {
        public UserChangedEventArgs(DataChangeType changeType, IIdentifier userId, IUser originalUser, IUser user)
        {
            ChangeType = changeType;
            UserId = userId;
            OriginalUser = originalUser;
            User = user;
        }

        public DataChangeType ChangeType { get; }

        public IIdentifier UserId { get; }

        public IUser OriginalUser { get; }

        public IUser User { get; }
    }
}
