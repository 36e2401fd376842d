/*
 * Code-behind for a form that sets properties of files being imported, built around an
 * ImportFilesPropertiesViewModel created through DevExpress ViewModelSource. The constructor used
 * decides what the view model starts from: the container alone, an existing document with an
 * employee-mode flag, or a single employee. Load, key, drop and new-group events are forwarded to
 * that view model; load also subscribes to the hosting BaseWindow's KeyDown. Disposing the
 * control, directly or through OnCloseWindow, disposes the view model held in DataContext.
 */
using PersonalFilesApi.BusinessModel;
using System;
using System.CodeDom.Compiler;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using Unity;
using DevExpress.Xpf.Editors;
using DevExpress.Xpf.Grid;
using DevExpress.Xpf.Grid.LookUp;

using PrilaDex.Payroll.Interfaces.Business;
using PrilaDex.App.Interfaces;
using PrilaDex.Payroll.PersonalFiles.ApplicationLayer.ViewModels;
using PrilaDex.Payroll.Interfaces;
using PrilaDex.Common.Controls;

namespace PrilaDex.Payroll.PersonalFiles.ViewLayer.Controls
{
    /// <summary>
    /// Interaction logic for ImportFilesPropertiesControl.xaml
    /// </summary>
    public partial class ImportFilesPropertiesControl : UserControl, IDisposable
    {
        private IUnityContainer container;

        /// <summary>
        /// Only loads the XAML; DataContext stays unset, so the type-checked handlers below do
        /// nothing until a view model is assigned.
        /// </summary>
        public ImportFilesPropertiesControl()
        {
            InitializeComponent();
        }

        /// <summary>
        /// ViewModelSource.Create returns a runtime-generated subclass of the view model, which is
        /// still an ImportFilesPropertiesViewModel, so the "is" checks in the handlers succeed.
        /// </summary>
        public ImportFilesPropertiesControl(IUnityContainer container) : this()
        {
            this.container = container;
            this.DataContext = DevExpress.Mvvm.POCO.
                ViewModelSource.Create<ImportFilesPropertiesViewModel>(() => new ImportFilesPropertiesViewModel(this.container));
        }

        /// <summary>
        /// The document and the selectedEmployeeMode flag are passed straight to the view model,
        /// which decides how they shape the form.
        /// </summary>
        public ImportFilesPropertiesControl(IUnityContainer container, Document doc, bool selectedEmployeeMode) : this()
        {
            this.container = container;
            this.DataContext = DevExpress.Mvvm.POCO.
                ViewModelSource.Create<ImportFilesPropertiesViewModel>(() => new ImportFilesPropertiesViewModel(this.container, doc, selectedEmployeeMode));
        }

        public ImportFilesPropertiesControl(IUnityContainer container, IEmplData employee) : this()
        {
            this.container = container;
            this.DataContext = DevExpress.Mvvm.POCO.
                ViewModelSource.Create<ImportFilesPropertiesViewModel>(() => new ImportFilesPropertiesViewModel(this.container, employee));
        }

        /// <summary>
        /// Handles only an exact LookUpEdit (a subclass fails the GetType check). Columns are
        /// best-fitted first, so the popup width taken from the table view afterwards reflects the
        /// fitted columns; groups are then expanded so every row is visible when the popup opens.
        /// </summary>
        private void PART_Editor_PopupOpened(object sender, RoutedEventArgs e)
        {
            if (sender.GetType() == typeof(LookUpEdit))
            {
                var editor = sender as LookUpEdit;
                if (editor != null)
                {
                    var gridControl = editor.GetGridControl();
                    if (gridControl != null)
                    {
                        var tableView = gridControl.View as TableView;
                        if (tableView != null)
                        {
                            tableView.BestFitColumns();
                            editor.PopupWidth = tableView.Width;
                            gridControl.ExpandAllGroups();
                        }
                    }
                }
            }
        }

        /// <summary>
        /// The view model is told about the load before the key subscription; keys reach
        /// ManageKeyDown only when the control's direct Parent is a BaseWindow, not when it is
        /// nested deeper.
        /// </summary>
        private void UserControl_Loaded(object sender, RoutedEventArgs e)
        {
            if (this.DataContext != null && this.DataContext is ImportFilesPropertiesViewModel)
            {
                (this.DataContext as ImportFilesPropertiesViewModel).UserControlLoaded(sender);
            }

            if (this.Parent is BaseWindow)
            {
                (this.Parent as BaseWindow).KeyDown += UserControl_KeyDown;
            }
        }

        private void UserControl_KeyDown(object sender, KeyEventArgs e)
        {
            if (this.DataContext != null && this.DataContext is ImportFilesPropertiesViewModel)
            {
                (this.DataContext as ImportFilesPropertiesViewModel).ManageKeyDown(e);
            }
        }

     

        /// <summary>
        /// Scrolls by the raw wheel delta: with offset 300 and a wheel-up Delta of 120, the new
        /// offset is 300 - 120 = 180. Marking the event handled stops inner controls from also
        /// scrolling on the same wheel turn.
        /// </summary>
        private void ScrollViewer_PreviewMouseWheel(object sender, MouseWheelEventArgs e)
        {
            ScrollViewer scrollViewer = (ScrollViewer)sender;
            scrollViewer.ScrollToVerticalOffset(scrollViewer.VerticalOffset - e.Delta);
            e.Handled = true;
        }

        /// <summary>
        /// Raised when a lookup editor receives a value not in its list; the event args go to the
        /// view model, which handles the typed text as a new group.
        /// </summary>
        private void AddNewGroup(DependencyObject sender, ProcessNewValueEventArgs e)
        {
            if (this.DataContext != null && this.DataContext is ImportFilesPropertiesViewModel)
            {
                (this.DataContext as ImportFilesPropertiesViewModel).AddNewGroup(e);
            }
        }

        /// <summary>
        /// Only a file-system drop yields a string array of paths; other drag data makes the "as"
        /// cast return null, and both null and an empty array are ignored.
        /// </summary>
        private void OnDrop(object sender, DragEventArgs e)
        {
            string[] droppedFilePaths = e.Data.GetData(DataFormats.FileDrop, false) as string[];

            if (droppedFilePaths != null && droppedFilePaths.Length > 0)
            {
                (this.DataContext as ImportFilesPropertiesViewModel).AddSelectedFiles(droppedFilePaths);
            }
        }

        /// <summary>
        /// Lets the hosting window trigger disposal when it closes; equivalent to Dispose().
        /// </summary>
        public void OnCloseWindow()
        {
            Dispose(true);
        }

        #region IDisposable Support
        private bool disposedValue = false; // To detect redundant calls

        /// <summary>
        /// Disposes whatever DataContext holds if it implements IDisposable; the flag keeps a
        /// second call from disposing it again.
        /// </summary>
        protected virtual void Dispose(bool disposing)
        {
            if (!disposedValue)
            {
                if (disposing)
                {
                    var viewmodel = this.DataContext as IDisposable;
                    if (viewmodel != null)
                    {
                        viewmodel.Dispose();
                    }
                }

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
