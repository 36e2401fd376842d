// Stands in for DevExpress (DevExpress.Mvvm): written from the callers in this repository.
namespace DevExpress.Mvvm
{
    /// <summary>
    /// A file picked in a file dialog.
    /// </summary>
    public interface IFileInfo
    {
        string Name { get; }

        string DirectoryName { get; }
    }
}
