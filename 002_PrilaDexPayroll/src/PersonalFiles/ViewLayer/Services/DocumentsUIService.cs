/*
 * Opens the personal-files document dialogs. Each method builds one view control, gives it the
 * data it shows or edits, and shows it modally through the shell navigator with the product name
 * as the window title. The navigator's nullable result is returned unchanged.
 */
using System.Collections.Generic;
using Unity;
using PrilaDex.App.Interfaces;
using PrilaDex.App.Interfaces.Enums;
using PrilaDex.Payroll.PersonalFiles.Interfaces;
using PrilaDex.Payroll.PersonalFiles.ViewLayer.Controls;
using PrilaDex.Payroll.PersonalFiles.ApplicationLayer;
using PrilaDex.Payroll.Interfaces.Business;
using PrilaDex.Payroll.Common.Interfaces.Raporty.MapRap;

namespace PrilaDex.Payroll.PersonalFiles.ViewLayer.Services
{
    public class DocumentsUIService : IDocumentsUIService
    {
        private IUnityContainer container;
        private IShellNavigator shellNavigator;
        /// <summary>
        /// Supplies the dialog title. It is resolved from the container in the constructor, so
        /// IApplicationInfo must already be registered when this service is built.
        /// </summary>
        private IApplicationInfo appInfo;

        public DocumentsUIService(IUnityContainer container, IShellNavigator shellNavigator)
        {
            this.container = container;
            this.shellNavigator = shellNavigator;
            this.appInfo = container.Resolve<IApplicationInfo>();
        }

        /// <summary>
        /// This is the same control the employee overload and the edit dialog use, but built with
        /// only the container, so no employee or document is preset.
        /// </summary>
        public bool? ShowAddDocumentDialog()
        {
            ImportFilesPropertiesControl control = new ImportFilesPropertiesControl(this.container);
            return shellNavigator.ShowDialog(control, this.appInfo.ProductName);
        }

        public bool? ShowAddDocumentDialog(IEmplData employee)
        {
            ImportFilesPropertiesControl control = new ImportFilesPropertiesControl(this.container, employee);
            return shellNavigator.ShowDialog(control, this.appInfo.ProductName);
        }

        /// <summary>
        /// The caller's filter object goes straight to the control. Like the group editor, this
        /// dialog uses the sizable layout rather than the default one.
        /// </summary>
        public bool? ShowDocumentFiltersDialog(IDocumentFilters filters)
        {
            DocumentsListFilters control = new DocumentsListFilters(this.container, filters);
            return shellNavigator.ShowDialog(control, this.appInfo.ProductName, WindowLayoutType.CommonSizable);
        }

        /// <summary>
        /// The control also receives the list of existing group names and the application info.
        /// </summary>
        public bool? ShowEditGroupName(PersonalFilesApi.BusinessModel.Group group, List<string> listGroupsNames)
        {
            GroupEditControl control = new GroupEditControl(this.container, this.appInfo, group, listGroupsNames);
            return shellNavigator.ShowDialog(control, this.appInfo.ProductName, WindowLayoutType.CommonSizable);
        }

        /// <summary>
        /// The flag is passed to the control as given. This method does not interpret it.
        /// </summary>
        public bool? ShowEditDocumentDialog(PersonalFilesApi.BusinessModel.Document doc, bool selectedEmployeeMode)
        {
            ImportFilesPropertiesControl control = new ImportFilesPropertiesControl(this.container, doc, selectedEmployeeMode);
            return shellNavigator.ShowDialog(control, this.appInfo.ProductName);
        }

        /// <summary>
        /// The list control gets no container. It receives a new filter set built from the
        /// employee.
        /// </summary>
        public bool? ShowDocumentListDialog(IEmplData employee)
        {
            DocumentsList control = new DocumentsList(new DocumentFilters(employee));
            return shellNavigator.ShowDialog(control, this.appInfo.ProductName);
        }

        public bool? ShowPreviewFilesWindow(List<PersonalFilesApi.BusinessModel.DocumentFile> documentFiles)
        {
            PreviewDocumentFiles control = new PreviewDocumentFiles(this.container, documentFiles);
            return shellNavigator.ShowDialog(control, this.appInfo.ProductName);
        }

        /// <summary>
        /// The report list is built only from the type name and the reports, without the container.
        /// </summary>
        public bool? ShowReportsListDialog(string documentTypeName, List<IReportsDocumentType> reports)
        {
            ReportsListControl control = new ReportsListControl(documentTypeName, reports);
            return shellNavigator.ShowDialog(control, this.appInfo.ProductName);
        }
    }
}
