namespace PrilaDex.Payroll.Interfaces.Services
{
    /// <summary>
    /// Exports a grid's view to a file.
    /// </summary>
    public interface IGridControlExportService
    {
        /// <summary>
        /// Writes the grid's current view to an Excel file; false when it could not be written.
        /// </summary>
        bool ExportToExcel(string fileName, string sheetName);

        /// <summary>
        /// Writes the grid's current view to a PDF file; false when it could not be written.
        /// </summary>
        bool ExportToPdf(string fileName);

        void ShowPrintPreviewDialog();
    }
}
