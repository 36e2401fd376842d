// Stands in for DevExpress (DevExpress.Mvvm): written from the callers in this repository.
namespace DevExpress.Mvvm
{
    /// <summary>
    /// Creates desktop notifications; the view supplies it.
    /// </summary>
    public interface INotificationService
    {
        INotification CreatePredefinedNotification(string text1, string text2, string text3);
    }
}
