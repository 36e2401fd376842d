/*
 * The criteria a document list is narrowed by. IDocumentManager.FindDocuments and GetDocuments and
 * IReportManager.GetReport each take it, and IsEmptyFilter reports on the whole set.
 */
using System;
using System.Collections.Generic;
using PersonalFilesApi.BusinessModel;
using PrilaDex.Payroll.Interfaces.Business;

namespace PrilaDex.Payroll.PersonalFiles.Interfaces
{
    /// <summary>
    /// What a document list is narrowed to.
    /// </summary>
    public interface IDocumentFilters
    {
        List<IEmplData> Employees { get; set; }

        List<Section> Sections { get; set; }

        List<DocumentType> DocumentTypes { get; set; }

        List<DocumentStatus> DocumentStates { get; set; }

        /// <summary>
        /// Sections, document types, states and localizations each appear twice, as a typed list
        /// and as a List&lt;object&gt;; these are separate properties.
        /// </summary>
        List<object> SectionsObjects { get; set; }

        List<object> DocumentTypesObjects { get; set; }

        List<object> DocumentStatesObjects { get; set; }

        DateTime? ExpiryDate { get; set; }

        /// <summary>
        /// Report, Required and SelectedEmployeeMode are nullable, so null is a third value apart
        /// from true and false.
        /// </summary>
        bool? Report { get; set; }

        bool? Required { get; set; }

        bool? SelectedEmployeeMode { get; set; }

        List<Localization> Localizations { get; set; }

        List<object> LocalizationsObjects { get; set; }

        string GroupName { get; set; }

        bool IsEmptyFilter();
    }
}
