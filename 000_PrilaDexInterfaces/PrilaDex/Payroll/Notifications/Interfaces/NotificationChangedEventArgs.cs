using System;
using Lorvomex.Common.DAL;
using Lorvomex.Common.Defs;

namespace PrilaDex.Payroll.Notifications.Interfaces
{
    /// <summary>
    /// A change notification as posted to the shared context: the notice, the post's identifier
    /// and the kind of change.
    /// </summary>
    [Serializable]
    public class NotificationChangedEventArgs : EventArgs
    {
        public NotificationChangedEventArgs(INotificationData data, CIdentifier id, DataChangeType changeType)
        {
            this.data = data;
            Id = id;
            ChangeType = changeType;
        }

        public NotificationChangedEventArgs(NotificationChangedEventArgs source)
            : this(source.data, source.Id, source.ChangeType)
        {
        }

        public INotificationData data { get; private set; }

        public CIdentifier Id { get; private set; }

        public DataChangeType ChangeType { get; private set; }
    }
}
