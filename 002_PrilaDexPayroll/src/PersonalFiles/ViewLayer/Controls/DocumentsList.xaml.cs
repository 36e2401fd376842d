/*
 * Code-behind for a WPF document list control. It creates a DocumentsListViewModel through
 * DevExpress ViewModelSource and makes it the DataContext. It hands the view model an xlsx export
 * callback and a grouping handler so the view model can act on grid controls it does not
 * reference. Key presses from the hosting container or window are turned into WinForms Keys and
 * passed to the view model. Mouse presses on grouped grid rows store the clicked group, employee,
 * document and group level in the view model.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using PrilaDex.Common.Controls;
using PrilaDex.Common.Controls.Views;
using DevExpress.Mvvm.POCO;
using PrilaDex.Payroll.PersonalFiles.BusinessLayer;
using PrilaDex.Payroll.PersonalFiles.ApplicationLayer.ViewModels;
using PrilaDex.Payroll.PersonalFiles.Interfaces;
using PersonalFilesApi = PersonalFilesApi.BusinessModel;
using DevExpress.Xpf.Grid;
using DevExpress.Xpf.Printing;
using DevExpress.XtraPrinting;
using System.Windows.Forms;


namespace PrilaDex.Payroll.PersonalFiles.ViewLayer.Controls
{
    /// <summary>
    /// Interaction logic for DocumentsList.xaml
    /// </summary>
    public partial class DocumentsList
    {
        /// <summary>
        /// Uses no filters and editable mode.
        /// </summary>
        public DocumentsList()
            : this(null, false)
        {
        }

        public void OnCloseWindow()
        {
            (DataContext as DocumentsListViewModel).Closing(new System.ComponentModel.CancelEventArgs());
        }

        public DocumentsList(bool readOnlyWindowMode)
       : this(null, readOnlyWindowMode)
        {
        }

        public DocumentsList(IDocumentFilters filters)
            : this(filters, false)
        {

        }
        public DocumentsList(IDocumentFilters filters, bool readOnlyWindowMode = false)
        {
            InitializeComponent();

            // ViewModelSource.Create builds the DevExpress POCO proxy rather than a plain
            // instance.
            var viewModel = ViewModelSource
                .Create(() => new DocumentsListViewModel(filters, ExportToXlsx, readOnlyWindowMode));

            // Lets the view model trigger the fixed grouping that GroupDocuments applies to the
            // grid.
            viewModel.GroupByHandler = GroupDocuments;

            DataContext = viewModel;
        }

        /// <summary>
        /// Writes into the caller's stream. When ReportsAreVisible is true the report grid is
        /// exported, otherwise the document list, each with its own sheet name.
        /// </summary>
        protected void ExportToXlsx(System.IO.Stream stream)
        {
            // TextExportMode.Value exports cell values instead of display text.
            XlsxExportOptions options = new XlsxExportOptions(TextExportMode.Value, true)
            {
                ExportMode = XlsxExportMode.SingleFile
            };
            PrintableControlLink link;
            if (!(DataContext as DocumentsListViewModel).ReportsAreVisible)
            {
                link = new PrintableControlLink(DocumentsListView, "e-Teczka: lista dokumentów");
                options.SheetName = "Lista dokumentów";
            }
            else
            {
                link = new PrintableControlLink(RaportListView, "e-Teczka: raport");
                options.SheetName = "Raport";

            }
            link.ExportToXlsx(stream, options);
        }

        private void UserControl_Loaded(object sender, RoutedEventArgs e)
        {
            if (DataContext != null && DataContext is DocumentsListViewModel)
            {
                (DataContext as DocumentsListViewModel).UserControlLoaded(sender);
            }

            // Removing the handler before adding it keeps it attached once even if Loaded fires
            // repeatedly. Parents that are neither CppStylesContainer nor BaseWindow get no key
            // forwarding.
            if (Parent is CppStylesContainer)
            {
                (Parent as CppStylesContainer).KeyDown -= UserControl_KeyDown;
                (Parent as CppStylesContainer).KeyDown += UserControl_KeyDown;
            }
            else if (Parent is BaseWindow)
            {
                (Parent as BaseWindow).KeyDown -= UserControl_KeyDown;
                (Parent as BaseWindow).KeyDown += UserControl_KeyDown;
            }
        }

        private void UserControl_KeyDown(object sender, System.Windows.Input.KeyEventArgs e)
        {
            var isCtrlDown = e.KeyboardDevice.IsKeyDown(Key.LeftCtrl) || e.KeyboardDevice.IsKeyDown(Key.RightCtrl);
            var isAltDown = e.KeyboardDevice.IsKeyDown(Key.LeftAlt) || e.KeyboardDevice.IsKeyDown(Key.RightAlt);

            // KeyInterop gives the Win32 virtual-key code, which is cast to Keys because the view
            // model takes the WinForms enum.
            ManageKeyDown((Keys)KeyInterop.VirtualKeyFromKey(e.Key), isCtrlDown, isAltDown);
        }

        public void ManageKeyDown(Keys key, bool isCtrlDown, bool isAltDown)
        {
            if (DataContext != null && DataContext is DocumentsListViewModel)
            {
                (DataContext as DocumentsListViewModel).ManageKeyDown(key, isCtrlDown, isAltDown);
            }
        }
        /// <summary>
        /// Moves focus to the next element in tab order. When nothing has keyboard focus, Button1
        /// becomes the starting point.
        /// </summary>
        public void ManageTab()
        {
            var tRequest = new TraversalRequest(FocusNavigationDirection.Next);

            var currentFocusedElement = Keyboard.FocusedElement as UIElement;

            if (currentFocusedElement != null)
            {
                currentFocusedElement.MoveFocus(tRequest);
            }
            else
            {
                this.Button1.Focus();
            }
        }

        private void GroupDocuments()
        {
            // Grouping is cleared first so the result is always name, then section, then group, at
            // levels 0, 1 and 2.
            DocumentsListGrid.ClearGrouping();
            NameColumn.GroupIndex = 0;
            SectionColumn.GroupIndex = 1;
            GroupColumn.GroupIndex = 2;
        }

        public void UpdateFilters(IDocumentFilters filters, bool singleEmployeeMode)
        {
            (DataContext as DocumentsListViewModel).UpdateFilters(filters, singleEmployeeMode);
        }

        /// <summary>
        /// Reads GroupRowData from the DataContext of the clicked content to learn which group row
        /// was hit.
        /// </summary>
        private void win_PreviewMouseDown(object sender, MouseButtonEventArgs e)
        {
            try
            {
                PersonalFilesApi::Group group = null;
                PersonalFilesApi::Employee employee = null;
                ContentControl element = sender as ContentControl;
                DocumentExtended document = null;
                // Stays -1 when the click is not on a group row and is passed on as is.
                int selectedLevel = -1;
                if (element?.Content != null)
                {
                    FrameworkElement element2 = element.Content as FrameworkElement;
                    if (element2?.DataContext != null)
                    {
                        GroupRowData info = element2.DataContext as GroupRowData;
                        document = info?.Row as DocumentExtended;
                        selectedLevel = info?.Level ?? -1;
                        if (document != null)
                        {
                            // The group is taken only when the clicked row sits at the group
                            // column's level. The employee is taken for any grouped row that has a
                            // document, so clicking a name-level header sets the employee but
                            // leaves the group null.
                            if (info?.Level == GroupColumn.GroupLevel && info.Row != null)
                            {
                                group = document?.Document?.Group;
                                employee = document?.Document?.Employee;
                            }
                            employee = document?.Document?.Employee;
                        }
                    }

                }

                // Runs even when nothing was found, so a click outside a group row sets group,
                // employee and document to null and the level to -1.
                if (DataContext != null && DataContext is DocumentsListViewModel)
                {
                    DocumentsListViewModel vm = DataContext as DocumentsListViewModel;
                    vm.SetChooseGroup(group);
                    vm.SetChooseEmployee(employee);
                    vm.DocumentFromSelectedGroup = document;
                    vm.SelectedGroupLevel = selectedLevel;
                }

            }
            catch (Exception)
            {
            }
        }
    }
}
