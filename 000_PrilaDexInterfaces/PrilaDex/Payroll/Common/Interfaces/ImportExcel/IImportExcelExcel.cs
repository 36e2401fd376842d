using System.Collections.Generic;

namespace PrilaDex.Payroll.Common.Interfaces.ImportExcel
{
    /// <summary>
    /// Reads the rows of an .xlsx file to import and writes the error report.
    /// </summary>
    public interface IImportExcelExcel
    {
        List<string> GetColumnsNamesFromFile(string Path, bool ImportHiddenColumns, int Skip);

        List<List<IMyCell>> GetDataFromFile(string Path, int FromLine, ref object Stylesheet, bool ImportHiddenColumns, bool ImportHiddenRows);

        bool SaveReport(string Path, List<List<IMyCell>> Report, object Stylesheet);
    }
}
