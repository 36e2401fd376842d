/*
 * Loads document types on a background task through DocumentTypesCache, then on the UI dispatcher
 * refills the bound collection and turns admin mode on when the current user id is non-empty and
 * has admin permission. After the reload the previous selection is found again by Id. Adding and
 * editing open the type dialog, and a result of true triggers the same reload. ShowReports queries
 * the reports linked to the selected type and passes them to a list dialog. Dispose only sets a
 * flag.
 */
#region Using directives

using System;
using System.Collections.ObjectModel;
using System.Linq;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Threading;
using DevExpress.Mvvm;
using DevExpress.Mvvm.POCO;
using PersonalFilesApi.BusinessModel;
using PrilaDex.App.Interfaces;
using PrilaDex.Common.Styles.Generic.Services;
using PrilaDex.Payroll.PersonalFiles.ApplicationLayer.Cache;
using PrilaDex.Payroll.PersonalFiles.ApplicationLayer.Services;
using PrilaDex.Payroll.PersonalFiles.BusinessLayer;
using PrilaDex.Payroll.PersonalFiles.BusinessLayer.Entities;
using PrilaDex.Payroll.PersonalFiles.Interfaces;
using PrilaDex.Payroll.Common.Interfaces.Raporty.MapRap;
using Microsoft.Practices.ServiceLocation;
using Microsoft.Practices.Unity;

#endregion

namespace PrilaDex.Payroll.PersonalFiles.ApplicationLayer.ViewModels
{
    public class DocumentTypesListViewModel : IDisposable
    {
        
        protected IUnityContainer container;
        protected IDocumentsTypeUIService documentsTypeUIService;

        /// <summary>
        /// Public backing field for SelectedType; CanEditTyp and EditType read it directly instead
        /// of going through the property.
        /// </summary>
        public DocumentType selectedType;

        private bool DisposedValue = false;
        
        public virtual bool IsAdminMode { get; set; }

        public DocumentTypesListViewModel()
        {
            container = ServiceLocator.Current.GetInstance<IUnityContainer>();
            documentsTypeUIService = container.Resolve<IDocumentsTypeUIService>();

            // The load starts from the constructor and returns at once, so DocumentTypes stays
            // null until the dispatcher callback runs.
            ShowDocumentTypes();
        }

        private void ShowDocumentTypes()
        {
            // Admin mode is reset to false on every reload, so AddNewType and EditType refuse
            // until the permission check below sets it again.
            IsAdminMode = false;
            WaitShow = true;

            Task.Factory.StartNew(() =>
            {
                // The cache is refreshed before Get, so a reload after adding or editing reads
                // current data.
                DocumentTypesCache.RefreshCache();
                var Types = DocumentTypesCache.Get(container);
                // BeginInvoke only queues this callback, so the task and the ContinueWith that
                // clears WaitShow can finish before the grid is filled.
                Application.Current.Dispatcher.BeginInvoke(DispatcherPriority.DataBind, new Action(() => {
                    // The existing collection is cleared and reused when present and created only
                    // on first load; the refill sits between BeginUpdate and EndUpdate of the
                    // view's grid service.
                    GridSafeUpdateService.BeginUpdate();
                    if (DocumentTypes != null)
                        DocumentTypes.Clear();
                    else
                        DocumentTypes = new ObservableCollection<DocumentType>();
                    foreach (var type in Types)
                        DocumentTypes.Add(type);
                    GridSafeUpdateService.EndUpdate();

                    var _userSettingSynchronization = container.Resolve<IUserSettingSynchronization>();
                    var _userPermissionPersonalFiles = container.Resolve<IUserPermissionPersonalFiles>();
                    // Both conditions must hold: the current user id is not Guid.Empty, and that
                    // id has admin permission.
                    if (_userSettingSynchronization.GetCurrentUserIdPersonalFiles() != Guid.Empty
                        && _userPermissionPersonalFiles.CheckIPersonalFilesHasAdminPermission(_userSettingSynchronization.GetCurrentUserIdPersonalFiles()))
                        IsAdminMode = true;

                    // Maps the selection to the item with the same Id in the refilled list, or to
                    // null if none matches. The setter also raises CanEditTyp, which depends on
                    // the IsAdminMode value just set.
                    if (SelectedType != null)
                        SelectedType = DocumentTypes.FirstOrDefault(x => x.Id == SelectedType.Id);
                }));
            }).ContinueWith(t => WaitShow = false);
        }

        public void ShowReports()
        {
            if (SelectedType == null)
                return;

            // Without a registered IDocumentsUIService there is nothing to show the reports in, so
            // the method leaves before opening a database context.
            if(!container.IsRegistered(typeof(IDocumentsUIService)))
                return;

            using (var dbcontext = new PersonalFilesKiPDbContext())
            {
                // Reports are matched on the selected type's ShortName, sorted by ReportShortName
                // and materialised with ToList before the context is disposed.
                var reports = (from x in dbcontext.ReportsDocumentTypes.Where(r => r.DocumentTypeShortName == SelectedType.ShortName) orderby x.ReportShortName select x).ToList<IReportsDocumentType>();

                if (container.IsRegistered(typeof(IDocumentsUIService)))
                    container.Resolve<IDocumentsUIService>().ShowReportsListDialog(SelectedType.Name, reports);
            }
        }

        public void UserControlLoaded(object sender)
        {
            var _helpOnline = container.Resolve<IHelpOnline>();
            _helpOnline.SetHelpID(sender as UserControl, 131183);
        }

        public virtual ObservableCollection<DocumentType> DocumentTypes { get; set; }
        /// <summary>
        /// Fetched through GetService on each access.
        /// </summary>
        public IGridControlSafeUpdateService GridSafeUpdateService => this.GetService<IGridControlSafeUpdateService>();

        public virtual DocumentType SelectedType
        {
            get
            {
                return selectedType;
            }
            set
            {
                selectedType = value;
                // CanEditTyp depends on the selection, so bindings to it are refreshed whenever
                // SelectedType changes.
                this.RaisePropertyChanged(y => y.CanEditTyp);
            }
        }
        public virtual bool WaitShow { get; set; }

        public void AddNewType()
        {
            if (!this.IsAdminMode)
                return;

            // Passes null where EditType passes the selected type; the list is reloaded only when
            // the dialog returns exactly true.
            var result = documentsTypeUIService.ShowAddDocumentTypeDialog(null);
            if (result == true)
                ShowDocumentTypes();
        }
        public virtual bool CanEditTyp
        {
            get
            {
                // A null selection yields null here, which is not equal to System, so the result
                // is false.
                if (selectedType?.DocumentTypeDefinition == DocumentTypeDefinition.System && this.IsAdminMode)
                    return true;
                else
                    return false;
            }
        }
        public void EditType()
        {
            // Repeats the CanEditTyp check, so the guard also holds when the method is called
            // directly.
            if (selectedType?.DocumentTypeDefinition == DocumentTypeDefinition.System && this.IsAdminMode)
            {
                var result = documentsTypeUIService.ShowAddDocumentTypeDialog(SelectedType);
                if (result == true)
                    ShowDocumentTypes();
            }
        }

        protected virtual void Dispose(bool disposing)
        {
            // Only the flag changes and nothing is released; repeated calls have no further
            // effect.
            if (!DisposedValue)
            {
                DisposedValue = true;
            }
        }

        public void Dispose()
        {
            Dispose(true);
        }
    }
}
