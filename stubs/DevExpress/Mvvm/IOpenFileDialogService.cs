// Stands in for DevExpress (DevExpress.Mvvm): written from the callers in this repository.
using System.Collections.Generic;

namespace DevExpress.Mvvm
{
    /// <summary>
    /// Open-file dialog; the view supplies it.
    /// </summary>
    public interface IOpenFileDialogService
    {
        string Filter { get; set; }

        int FilterIndex { get; set; }

        string Title { get; set; }

        /// <summary>
        /// True when the user picked at least one file.
        /// </summary>
        bool ShowDialog();

        /// <summary>
        /// The picked files.
        /// </summary>
        IEnumerable<IFileInfo> Files { get; }

        /// <summary>
        /// Full path of the (first) picked file.
        /// </summary>
        string GetFullFileName();
    }
}
