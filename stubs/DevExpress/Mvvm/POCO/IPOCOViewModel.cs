// Stands in for DevExpress (DevExpress.Mvvm.POCO): written from the callers in this repository.
namespace DevExpress.Mvvm.POCO
{
    /// <summary>
    /// Marks the classes <see cref="ViewModelSource"/> builds.
    /// </summary>
    public interface IPOCOViewModel
    {
    }
}
