// Stands in for DevExpress (DevExpress.Mvvm): written from the callers in this repository.
namespace DevExpress.Mvvm
{
    /// <summary>
    /// Folder picker; the view supplies it.
    /// </summary>
    public interface IFolderBrowserDialogService
    {
        /// <summary>
        /// True when the user picked a folder.
        /// </summary>
        bool ShowDialog();

        string ResultPath { get; }
    }
}
