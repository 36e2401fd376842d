// Stands in for DevExpress (DevExpress.Mvvm): written from the callers in this repository.
namespace DevExpress.Mvvm
{
    /// <summary>
    /// Opens documents (views) from a view model; the view supplies it.
    /// </summary>
    public interface IDocumentManagerService
    {
    }
}
