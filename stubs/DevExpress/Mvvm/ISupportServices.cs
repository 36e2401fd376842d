// Stands in for DevExpress (DevExpress.Mvvm): written from the callers in this repository.
namespace DevExpress.Mvvm
{
    /// <summary>
    /// A view model that carries a container of the services its view supplies.
    /// </summary>
    public interface ISupportServices
    {
        IServiceContainer ServiceContainer { get; }
    }
}
