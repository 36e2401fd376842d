// Stands in for DevExpress (DevExpress.Mvvm): written from the callers in this repository.
namespace DevExpress.Mvvm
{
    /// <summary>
    /// Holds the services (message box, dialogs, dispatcher ...) a view hands to its view model.
    /// </summary>
    public interface IServiceContainer
    {
        void RegisterService(object service);

        void RegisterService(string key, object service);

        T GetService<T>() where T : class;

        T GetService<T>(string key) where T : class;
    }
}
