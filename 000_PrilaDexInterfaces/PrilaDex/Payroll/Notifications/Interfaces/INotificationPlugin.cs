using System;

namespace PrilaDex.Payroll.Notifications.Interfaces
{
    /// <summary>
    /// Passes on the notifications about one type of object (TypeOfObject) to its module.
    /// </summary>
    public interface INotificationPlugin
    {
        Type TypeOfObject { get; }

        void PublishNotificationInfo(INotificationData data);
    }
}
