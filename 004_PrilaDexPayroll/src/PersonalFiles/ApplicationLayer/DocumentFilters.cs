/*
 * Holds the criteria for picking personal-file documents: employees, sections, document types,
 * document states and localizations, plus optional expiry date, report, required and
 * selected-employee flags and a group name. Each typed list also has an object-typed twin property
 * that reads and writes the same data through copies, for callers that only handle untyped lists.
 * The constructors start every list empty, and IsEmptyFilter reports whether any criterion has
 * been set.
 */
using PersonalFilesApi.BusinessModel;
using PrilaDex.Payroll.Interfaces.Business;
using PrilaDex.Payroll.PersonalFiles.Interfaces;
using System;
using System.Collections.Generic;
using System.Linq;

namespace PrilaDex.Payroll.PersonalFiles.ApplicationLayer
{
    public class DocumentFilters : IDocumentFilters
    {
        public virtual List<IEmplData> Employees { get; set; }
        public List<Section> Sections { get; set; }
        private List<DocumentType> documentTypes;
        /// <summary>
        /// Virtual, like Employees and GroupName, so a derived class can override it; the
        /// object-typed twin below reads and writes through this property, so an override also
        /// changes what that twin sees.
        /// </summary>
        public virtual List<DocumentType> DocumentTypes
        {
            get
            {
                return documentTypes;
            }
            set
            {
                documentTypes = value;
            }
        }

        public List<DocumentStatus> DocumentStates { get; set; }
        /// <summary>
        /// The getter builds a new list on each read, so adding to or removing from the returned
        /// list leaves Sections unchanged. To make a change stick, assign a list back through the
        /// setter.
        /// </summary>
        public List<object> SectionsObjects
        {
            get
            {
                if (Sections != null)
                    return this.Sections.Cast<object>().ToList();

                return null;
            }

            set
            {
                // The setter copies the input into a new typed list. Cast throws
                // InvalidCastException when the list is enumerated, here at once by ToList, if any
                // element is not a Section. A null input clears Sections to null rather than to an
                // empty list.
                Sections = value == null ? null : value.Cast<Section>().ToList();
            }
        }

        public List<object> DocumentTypesObjects
        {
            get
            {
                if (DocumentTypes != null)
                    return this.DocumentTypes.Cast<object>().ToList();

                return null;
            }

            set
            {
                DocumentTypes = value == null ? null : value.Cast<DocumentType>().ToList();
            }
        }

        public List<object> DocumentStatesObjects
        {
            get
            {
                if (DocumentStates != null)
                    return this.DocumentStates.Cast<object>().ToList();

                return null;
            }

            set
            {
                DocumentStates = value == null ? null : value.Cast<DocumentStatus>().ToList();
            }
        }
        public DateTime? ExpiryDate { get; set; }
        public bool? Report { get; set; }
        public bool? Required { get; set; }
        public bool? SelectedEmployeeMode { get; set; }
        public List<Localization> Localizations { get; set; }
        public List<object> LocalizationsObjects
        {
            get
            {
                if (Localizations != null)
                    return this.Localizations.Cast<object>().ToList();

                return null;
            }

            set
            {
                Localizations = value == null ? null : value.Cast<Localization>().ToList();
            }
        }

        public virtual string GroupName { get; set; }
        /// <summary>
        /// Starts every list empty and every nullable criterion null, so a new instance reports
        /// IsEmptyFilter as true.
        /// </summary>
        public DocumentFilters()
        {
            Employees = new List<IEmplData>();
            Sections = new List<Section>();
            DocumentTypes = new List<DocumentType>();
            DocumentStates = new List<DocumentStatus>();
            Localizations = new List<Localization>();
            ExpiryDate = null; Report = null; Required = null; SelectedEmployeeMode = null;
        }

        /// <summary>
        /// Filters for one employee: the list holds the given entry even when it is null, so
        /// IsEmptyFilter returns false. SelectedEmployeeMode is set to true here, while the default
        /// constructor leaves it null.
        /// </summary>
        public DocumentFilters(IEmplData emplData)
        {
            Employees = new List<IEmplData>();
            Employees.Add(emplData);
            Sections = new List<Section>();
            DocumentTypes = new List<DocumentType>();
            DocumentStates = new List<DocumentStatus>();
            Localizations = new List<Localization>();
            ExpiryDate = null; Report = null; Required = null; SelectedEmployeeMode = true;
        }

        /// <summary>
        /// SelectedEmployeeMode and GroupName are not checked, so a filter that sets only those
        /// still counts as empty.
        /// </summary>
        public bool IsEmptyFilter()
        {
            // A null list counts as empty: for example, with Sections null, Sections?.Count is
            // null and the comparison null > 0 is false.
            if ((this.Employees?.Count > 0) ||
                (this.Sections?.Count >0) ||
                (this.DocumentTypes?.Count > 0) ||
                (this.DocumentStates?.Count > 0) ||
                (this.Localizations?.Count > 0) ||
                (this.ExpiryDate != null) ||
                (this.Report != null) ||
                (this.Required != null)
                )
                return false;

            return true;
        }
    }
}
