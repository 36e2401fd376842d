using System;

namespace PrilaDex.Payroll.Notifications.Interfaces
{
    /// <summary>
    /// A notification that an object of some type was changed.
    /// </summary>
    [Serializable]
    public class NotificationData : INotificationData
    {
        public int Id { get; set; }

        public OperationType Operation { get; set; }

        public Type TypeOfObject { get; set; }

        public bool Remote { get; set; }
    }
}
