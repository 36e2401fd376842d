/*
 * Opens modal dialogs through the shell navigator for adding a document type and for choosing an
 * e-Teczka document type. The Unity container is passed on to each dialog control, and for the
 * choice dialog the picked short name is read back from the control's view model after the dialog
 * closes.
 */
using Microsoft.Win32;
using Prism.Mvvm;
using PrilaDex.App.Interfaces;
using PrilaDex.Payroll.PersonalFiles.ViewLayer.Controls;
using PrilaDex.Payroll.PersonalFiles.Interfaces;
using System.Windows;
using System.Windows.Controls;
using PersonalFilesApi.BusinessModel;
using Unity;
using PrilaDex.Payroll.Common.ViewLayer.PersonalFiles.Controls;
using PrilaDex.Payroll.Common.ApplicationLayer.PersonalFiles.ViewModels;
using PrilaDex.App.Interfaces.Enums;

namespace PrilaDex.Payroll.PersonalFiles.ViewLayer.Services
{
    public class DocumentsTypeUIService : IDocumentsTypeUIService
    {
        private IUnityContainer container;
        private IShellNavigator shellNavigator;
        private IApplicationInfo appInfo;

        public DocumentsTypeUIService(IUnityContainer container, IShellNavigator shellNavigator)
        {
            this.container = container;
            this.shellNavigator = shellNavigator;
            // Resolved once at construction; only its ProductName is used, as the title of the
            // add-type dialog.
            appInfo = this.container.Resolve<IApplicationInfo>();
        }

        public bool? ShowAddDocumentTypeDialog(DocumentType documentType)
        {
            UserControl control = new AddDocumentTypeControl(this.container, documentType);
            return this.shellNavigator.ShowDialog(control, appInfo.ProductName, WindowLayoutType.NormalNoOwner);
        }

        public bool? ChooseEteczkaDocumentType(string eteczkaDocumentShortName, out string newShortName)
        {
            // Starts empty so the out value is set even when the control has no matching view
            // model.
            newShortName = string.Empty;
            UserControl control = new SetPersonalFileDocumentTypeControl(container, eteczkaDocumentShortName);
            bool? result = shellNavigator.ShowDialog(control, "Typ dokumentu e-Teczki ", WindowLayoutType.Xs);
            // Read after ShowDialog returns and regardless of its result. newShortName becomes
            // null when the view model has no SelectedType, so callers should check the returned
            // result before using it.
            var eteczkaViewModel = control.DataContext as SetPersonalFileDocumentTypeViewModel;
            if (eteczkaViewModel != null)
                newShortName = eteczkaViewModel.SelectedType?.ShortName;
            return result;
        }
    }
}
