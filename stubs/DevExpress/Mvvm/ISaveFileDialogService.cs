// Stands in for DevExpress (DevExpress.Mvvm): written from the callers in this repository.
using System.IO;

namespace DevExpress.Mvvm
{
    /// <summary>
    /// Save-file dialog; the view supplies it.
    /// </summary>
    public interface ISaveFileDialogService
    {
        string DefaultExt { get; set; }

        string DefaultFileName { get; set; }

        string Filter { get; set; }

        int FilterIndex { get; set; }

        /// <summary>
        /// True when the user picked a file.
        /// </summary>
        bool ShowDialog();

        /// <summary>
        /// Full path of the picked file.
        /// </summary>
        string GetFullFileName();

        /// <summary>
        /// Opens the picked file for writing.
        /// </summary>
        Stream OpenFile();
    }
}
