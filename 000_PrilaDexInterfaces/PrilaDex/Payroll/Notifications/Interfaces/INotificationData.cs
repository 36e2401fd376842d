using System;

namespace PrilaDex.Payroll.Notifications.Interfaces
{
    /// <summary>
    /// A notification that an object of some type was changed; Remote marks one that came from
    /// another terminal.
    /// </summary>
    public interface INotificationData
    {
        int Id { get; set; }

        OperationType Operation { get; set; }

        Type TypeOfObject { get; set; }

        bool Remote { get; set; }
    }
}
