// Stands in for DevExpress (DevExpress.Mvvm): written from the callers in this repository.
using System.Threading.Tasks;

namespace DevExpress.Mvvm
{
    /// <summary>
    /// A notification made by <see cref="INotificationService"/>.
    /// </summary>
    public interface INotification
    {
        Task ShowAsync();
    }
}
