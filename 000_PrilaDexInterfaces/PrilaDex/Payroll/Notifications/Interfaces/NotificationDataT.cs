using System;

namespace PrilaDex.Payroll.Notifications.Interfaces
{
    /// <summary>
    /// A notification together with the object it is about (null when it could not be loaded).
    /// </summary>
    [Serializable]
    public class NotificationData<T> : NotificationData
    {
        public NotificationData(INotificationData data, T value)
        {
            Id = data.Id;
            Operation = data.Operation;
            TypeOfObject = data.TypeOfObject;
            Remote = data.Remote;
            Value = value;
        }

        public T Value { get; private set; }
    }
}
