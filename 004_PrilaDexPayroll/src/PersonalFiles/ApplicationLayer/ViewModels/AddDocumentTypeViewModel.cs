/*
 * Backs the dialog for creating or editing a user document type in the personal files module. The
 * constructor resolves the services and takes the section and document-type lists from their
 * caches. When an existing type was passed in, UserControlLoaded fills the fields from it and
 * switches to edit mode. Each change to shortcut, name or section runs a validation that sets that
 * field's error text, notifies the view and recomputes HasErrors. SaveButton rechecks the required
 * fields, rejects a duplicate shortcut for new types, writes the values into a new or the edited
 * DocumentType and sets DialogResult when the manager reports success.
 */
using DevExpress.Mvvm;
using DevExpress.Mvvm.DataAnnotations;
using DevExpress.Mvvm.POCO;
using Microsoft.Practices.Unity;
using PersonalFilesApi.BusinessModel;
using PrilaDex.App.Interfaces;
using PrilaDex.Payroll.PersonalFiles.ApplicationLayer.Cache;
using PrilaDex.Payroll.PersonalFiles.Interfaces;
using System;
using System.Collections.Generic;
using System.Linq;


namespace PrilaDex.Payroll.PersonalFiles.ApplicationLayer.ViewModels
{
    [POCOViewModel(ImplementIDataErrorInfo = true)]
    public class AddDocumentTypeViewModel : IDisposable
    {
        private IUnityContainer container;
        private IApplicationInfo applicationInfo;

        private IDocumentTypeManager documentTypeManager;
        /// <summary>
        /// The DevExpress POCO proxy overrides this getter to supply the registered message box
        /// service. The view model must therefore be created through ViewModelSource for the
        /// messages in SaveButton to appear.
        /// </summary>
        protected virtual IMessageBoxService MessageBoxService { get { return null; } }

        public virtual bool? DialogResult { get; set; }

        public virtual Action<bool> ForceShowErrors { get; set; }
        public virtual bool HasErrors { get; set; }
        public virtual bool IsEdit { get; set; }
        public virtual string DocumentTypeDescription { get; set; }

        [PrilaDex.Common.Styles.Generic.Validations.ValidationByProperty]
        public virtual string DocumentTypeShortcut { get; set; }
        public virtual string DocumentTypeShortcutError { get; set; }

        /// <summary>
        /// Snapshot of the document-type cache taken in the constructor, which CanAddNewType uses
        /// to check shortcut uniqueness.
        /// </summary>
        List<DocumentType> documentTypes;
        /// <summary>
        /// The type being edited, or null when a new one is created. It decides edit mode in
        /// UserControlLoaded and which object SaveButton updates.
        /// </summary>
        DocumentType documentTypeEdit;
        public void UserControlLoaded(object sender)
        {
            if(documentTypeEdit != null)
            {
                DocumentTypeDescription = documentTypeEdit.Description;
                DocumentTypeShortcut = documentTypeEdit.ShortName;
                DocumentTypeName = documentTypeEdit.Name;
                SectionsSelected = SectionsList.FirstOrDefault(x => x.Id == documentTypeEdit.SectionId);
                // Keeps the original section id so SaveButton can warn when the section is
                // changed.
                SectionIDBeforeEdit = SectionsSelected.Id;
                IsEdit = true;
            }
            else
            {
                IsEdit = false;
            }
        }

        [PrilaDex.Common.Styles.Generic.Validations.ValidationByProperty]
        public virtual string DocumentTypeName { get; set; }
        public virtual string DocumentTypeNameError { get; set; }

        private long SectionIDBeforeEdit { get; set; }
        
        public virtual List<Section> SectionsList { get; set; }

        [PrilaDex.Common.Styles.Generic.Validations.ValidationByProperty]
        public virtual Section SectionsSelected { get; set; }
        public virtual string SectionsSelectedError { get; set; }

        public AddDocumentTypeViewModel(IUnityContainer container, DocumentType documentType)
        {
            this.container = container;
            documentTypeEdit = documentType;
            applicationInfo = this.container.Resolve<IApplicationInfo>();
            documentTypeManager = this.container.Resolve<IDocumentTypeManager>();

            SectionsList = SectionsCache.Get(container);
            documentTypes = DocumentTypesCache.Get(container);

            // HasErrors starts true because all three required fields are empty until the user
            // fills them or an edited type is loaded.
            HasErrors = true;

            SectionIDBeforeEdit = 0;
        }

        public void CancelWindow() => DialogResult = false;

        public void SaveButton()
        {
            if(string.IsNullOrEmpty(DocumentTypeShortcut) || string.IsNullOrEmpty(DocumentTypeName) || SectionsSelected == null)
            {
                MessageBoxService.ShowMessage("Nie wszystkie dane zostały poprawnie uzupełnione.", applicationInfo.ProductName);
                return;
            }

            if(CanAddNewType())
            {
                if (this.documentTypeManager != null)
                {
                    DocumentType docType = null;

                    // A new type gets the user prefix on its short name, so shortcut "ABC" is
                    // stored as "U_ABC", with fixed defaults for the other flags. An edited type
                    // keeps its existing short name because the shortcut field is not written
                    // back.
                    if (documentTypeEdit == null)
                    {
                        docType = new DocumentType()
                        {
                            DocumentTypeDefinition = DocumentTypeDefinition.DocumentForEmployee,
                            IsActive = true,
                            ShortName = "U_" + DocumentTypeShortcut,
                            IsRequired = false,
                            Expires = false,
                            AfterDaysExpires = 0,
                            Sign = false
                        };
                    }
                    else
                    {
                        // The warning only informs, and the save continues with the new section.
                        if(SectionIDBeforeEdit != SectionsSelected.Id)
                        {
                            MessageBoxService.ShowMessage("Zmiana 'Sekcji' spowoduje przeniesienie dokumentów do nowej sekcji\njako 'Dokumenty nieprzypisane do grupy'.", applicationInfo.ProductName, MessageButton.OK, MessageIcon.Warning);
                        }

                        docType = documentTypeEdit;
                    }

                    docType.Description = DocumentTypeDescription;
                    docType.Name = DocumentTypeName;
                    docType.SectionId = SectionsSelected.Id;

                    // DialogResult is set to true only when the manager reports success; otherwise
                    // an error is shown and DialogResult stays unchanged.
                    if (this.documentTypeManager.AddUpdateDocumentType(docType))
                    {
                        DialogResult = true;
                    }
                    else
                    {
                        MessageBoxService.ShowMessage("Wystąpił błąd podczas dodawania nowego typu dokumentu", applicationInfo.ProductName);
                    }
                }
            }
            else
                MessageBoxService.ShowMessage("Typ dokumentu o podanym skrócie już istnieje.", applicationInfo.ProductName);
        }

        /// <summary>
        /// Edit mode always passes. For a new type the shortcut is prefixed with "U_" and compared
        /// exactly against existing short names, so "ABC" is rejected if "U_ABC" is present. An
        /// empty or missing list passes.
        /// </summary>
        private bool CanAddNewType()
        {
            if (IsEdit)
                return true;

            if (documentTypes?.Count > 0)
            {
                var existingTypeExists = documentTypes.FirstOrDefault(x => x.ShortName == "U_" + DocumentTypeShortcut + "");
                if (existingTypeExists == null)
                    return true;
                else
                    return false;
            }

            return true;
        }

        /// <summary>
        /// DevExpress POCO calls these On...Changed methods after the matching property changes,
        /// which runs that property's validation.
        /// </summary>
        protected void OnDocumentTypeShortcutChanged() => documentTypeShortcutValidation();
        protected void OnDocumentTypeNameChanged() => documentTypeNameValidation();
        protected void OnSectionsSelectedChanged() => sectionsSelectedValidation();

        /// <summary>
        /// HasErrors is true while any of shortcut, name or section is missing, the same test
        /// SaveButton makes before saving.
        /// </summary>
        protected void SetError()
        {
            if(string.IsNullOrEmpty(DocumentTypeShortcut) || string.IsNullOrEmpty(DocumentTypeName) || SectionsSelected == null)
            {
                HasErrors = true;
            }
            else
            {
                HasErrors = false;
            }
        }

        #region Validations

        private void documentTypeShortcutValidation()
        {
            if (string.IsNullOrEmpty(DocumentTypeShortcut))
                DocumentTypeShortcutError = "Wprowadź skrót.";
            else
                DocumentTypeShortcutError = string.Empty;

            // Raising change notification for the validated property makes the view re-read its
            // error state after the error text changes.
            this.RaisePropertyChanged(x => x.DocumentTypeShortcut);

            // ForceShowErrors, when the view has supplied it, is asked to display errors right
            // away.
            if (ForceShowErrors != null)
                ForceShowErrors(true);

            SetError();
        }

        private void documentTypeNameValidation()
        {
            if (string.IsNullOrEmpty(DocumentTypeName))
                DocumentTypeNameError = "Wprowadź nazwę.";
            else
                DocumentTypeNameError = string.Empty;

            this.RaisePropertyChanged(x => x.DocumentTypeName);

            if (ForceShowErrors != null)
                ForceShowErrors(true);

            SetError();
        }

        private void sectionsSelectedValidation()
        {
            if (SectionsSelected == null)
                SectionsSelectedError = "Wybierz sekcję.";
            else
                SectionsSelectedError = string.Empty;

            this.RaisePropertyChanged(x => x.SectionsSelected);

            if (ForceShowErrors != null)
                ForceShowErrors(true);

            SetError();
        }

        #endregion

        #region IDisposable Support
        private bool disposedValue = false; // To detect redundant calls
        /// <summary>
        /// Only marks the instance as disposed; no resources are released.
        /// </summary>
        protected virtual void Dispose(bool disposing)
        {
            if (!disposedValue)
            {
                disposedValue = true;
            }
        }

        public void Dispose()
        {
            Dispose(true);
        }
        #endregion
    }
}
