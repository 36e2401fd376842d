/*
 * Opens the document windows; each returns a bool?. The filters dialog takes the same
 * IDocumentFilters that the document and report queries read.
 */
using System.Collections.Generic;
using PersonalFilesApi.BusinessModel;
using PrilaDex.Payroll.Common.Interfaces.Raporty.MapRap;
using PrilaDex.Payroll.Interfaces.Business;

namespace PrilaDex.Payroll.PersonalFiles.Interfaces
{
    /// <summary>
    /// The document windows: add, edit, filter, list, preview, group name and reports.
    /// </summary>
    public interface IDocumentsUIService
    {
        bool? ShowAddDocumentDialog();

        bool? ShowAddDocumentDialog(IEmplData employee);

        bool? ShowDocumentFiltersDialog(IDocumentFilters filters);

        bool? ShowEditGroupName(Group group, List<string> listGroupsNames);

        /// <summary>
        /// selectedEmployeeMode is a plain bool here, while IDocumentFilters.SelectedEmployeeMode
        /// is nullable.
        /// </summary>
        bool? ShowEditDocumentDialog(Document doc, bool selectedEmployeeMode);

        bool? ShowDocumentListDialog(IEmplData employee);

        bool? ShowPreviewFilesWindow(List<DocumentFile> documentFiles);

        bool? ShowReportsListDialog(string documentTypeName, List<IReportsDocumentType> reports);
    }
}
