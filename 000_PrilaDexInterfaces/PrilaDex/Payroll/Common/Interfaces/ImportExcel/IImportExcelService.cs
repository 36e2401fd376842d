/*
 * User-facing steps of the Excel import: editing a profile, picking files, logging an operation,
 * asking about conflicts and showing the summary.
 */
using System;
using PrilaDex.Payroll.Common.Interfaces.ImportExcel.Enums;

namespace PrilaDex.Payroll.Common.Interfaces.ImportExcel
{
    /// <summary>
    /// The dialogs and the log of the import from Excel.
    /// </summary>
    public interface IImportExcelService
    {
        void EditCreateProfile(IProfile Profile, string WindowTitle);

        string ChangeFile();

        string SaveFileDialog(string FileName);

        void SaveLog(int RecordId, OperationLogEnum OperationLogEnum, string Value);

        /// <summary>
        /// Returns the chosen resolution and also sets UseForAll through the out parameter, so the
        /// caller gets two answers from one prompt.
        /// </summary>
        ResolveConflictEnum ShowResolveConflict(string Message, out bool UseForAll);

        void ShowReport(int NumberOfRows, int NumberOfErrors, EventHandler GetReport);
    }
}
