namespace PrilaDex.Payroll.Notifications.Interfaces
{
    /// <summary>
    /// Carries the change notifications between the terminals and hands those from other
    /// terminals to the notification plugins.
    /// </summary>
    public interface INotificationsService
    {
    }
}
