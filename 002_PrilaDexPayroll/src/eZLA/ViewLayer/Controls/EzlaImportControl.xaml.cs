/*
 * Hosts the DevExpress tree list of imported e-ZLA items and wires it to an EzlaImportViewModel.
 * The container constructor resolves the services and builds the view model through
 * ViewModelSource. It also hands the view model three callbacks (ExportToXlsx, Print and
 * RefreshView), so the view model can drive grid operations it has no direct access to. Grid
 * events keep rows sorted by Surname and then StartDate, expand only top-level nodes when data
 * arrives, and let child rows follow their top-level parent when filtering. The owner checks
 * CanCloseWindow and then calls OnCloseWindow, which disposes the view model held in DataContext.
 */
using DevExpress.Mvvm;
using DevExpress.Xpf.Bars;
using DevExpress.Xpf.Grid.TreeList;
using PrilaDex.App.Interfaces;
using PrilaDex.Common.Tools;
using PrilaDex.OnlineLicencing.Interfaces;
using PrilaDex.Payroll.BusinessLayer.Managers.Cpp;
using PrilaDex.Payroll.eZLA.ApplicationLayer.ViewModels;
using PrilaDex.Payroll.eZLA.Interfaces;
using PrilaDex.Payroll.Interfaces;
using PrilaDex.Payroll.Interfaces.Cpp;
using PrilaDex.Users.Interfaces;
using System;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using Unity;
using Unity.Resolution;
using Lorvomex.Common.Users;
using System.ComponentModel;
using DevExpress.XtraScheduler.Xml;
using PrilaDex.Common.Tools.Redundancy;
using System.Collections.Generic;
using DevExpress.Xpf.Grid;
using DevExpress.XtraPrinting;
using DevExpress.Xpf.Core;

namespace PrilaDex.Payroll.eZLA.ViewLayer.Controls
{
    /// <summary>
    /// Logika interakcji dla klasy EzlaImportControl.xaml
    /// </summary>
    public partial class EzlaImportControl : UserControl, IDisposable
    {
        /// <summary>
        /// These are assigned only by the container constructor and stay null under the
        /// parameterless constructor or after a failed resolution.
        /// </summary>
        protected IUnityContainer Container;
        protected IEzlaDataProcessingService EzlaDataProcessingService;
        protected ILicencingManager licencingManager;
        protected IApplicationInfo iApplicationInfo;
        protected IEzlaSettings ezlaSettings;
        protected IEzlaService ezlaService;        
        protected ICppEmployeeMgr cppEmployeeManager;

        #region Diposable

        private bool disposedValue;

        /// <summary>
        /// disposedValue turns repeat calls into no-ops, and the only resource released is
        /// DataContext, when it implements IDisposable.
        /// </summary>
        protected virtual void Dispose(bool disposing)
        {
            if (!disposedValue)
            {
                if (disposing)
                {
                    (DataContext as IDisposable)?.Dispose();
                }

                disposedValue = true;
            }
        }

        public void Dispose()
        {
            // Do not change this code. Put clean-up code in 'Dispose(bool disposing)' method
            Dispose(disposing: true);
        }

        #endregion

        #region Constructors

        public EzlaImportControl()
        {
            // These are static settings, so they affect every DevExpress grid and tree list in the
            // process, not just this control, and they must be set before InitializeComponent
            // creates the grid.
            DXGridDataController.DisableThreadingProblemsDetection = true;
            TreeListDataController.DisableThreadingProblemsDetection = true;
            InitializeComponent();
        }

        public EzlaImportControl(IUnityContainer container)
            : this()
        {
            Container = container;

            // If any resolution or the view-model creation throws, the constructor returns with
            // DataContext unset and the exception is swallowed.
            try
            {
                // Interfaces
                EzlaDataProcessingService = container.Resolve<IEzlaDataProcessingService>();
                licencingManager = container.Resolve<ILicencingManager>();
                iApplicationInfo = container.Resolve<IApplicationInfo>();
                ezlaSettings = container.Resolve<IEzlaSettings>();
                ezlaService = container.Resolve<IEzlaService>();                
                cppEmployeeManager = container.Resolve<ICppEmployeeMgr>();

                // Viewmodel
                DataContext = DevExpress.Mvvm.POCO.ViewModelSource.Create
                (
                    () => new EzlaImportViewModel(
                        EzlaDataProcessingService,
                        licencingManager,
                        ezlaSettings,
                        ezlaService,                        
                        iApplicationInfo,
                        cppEmployeeManager,
                        ExportToXlsx,
                        Print,
                        RefreshView)
                );
            }
            catch (Exception)
            {
                return;
            }            
        }

        #endregion


        /// <summary>
        /// Only second-level nodes, the direct children of roots, get their images redrawn. A null
        /// Nodes collection fails the "&gt; 0" comparison and is treated as empty.
        /// </summary>
        private void RefreshView()
        {
            if (ImportedListItemsView.Nodes?.Count > 0)
            {
                foreach (TreeListNode node in ImportedListItemsView.Nodes)
                {
                    if (node.Nodes?.Count > 0)
                    {
                        foreach (TreeListNode item in node.Nodes)
                        {
                            ImportedListItemsView.RefreshNodeImage(item);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// The export runs only when the user confirms the dialog. DataAware mode with Text export
        /// writes cell values as text into one sheet of a single file.
        /// </summary>
        protected void ExportToXlsx(ISaveFileDialogService SaveFileDialogService)
        {
            if (SaveFileDialogService.ShowDialog())
            {
                var options = new XlsxExportOptionsEx()
                {
                    ExportType = DevExpress.Export.ExportType.DataAware,

                    TextExportMode = DevExpress.XtraPrinting.TextExportMode.Text,
                    ExportMode = XlsxExportMode.SingleFile,
                    SheetName = "Lista e-ZLA"
                };

                ImportedListItemsView.ExportToXlsx(SaveFileDialogService.GetFullFileName(), options);
            }
        }

        protected void Print()
        {
            ImportedListItemsView.Print();
        }

        /// <summary>
        /// A missing view model, for example after a failed construction, lets the window close.
        /// </summary>
        public bool CanCloseWindow()
        {
            var vm = DataContext as EzlaImportViewModel;
            return (vm == null) || vm.CanCloseWindow();
        }

        public void OnCloseWindow()
        {
            this.Dispose();
        }

        /// <summary>
        /// Each node is expanded when its ActualLevel is at most the given level and collapsed
        /// otherwise.
        /// </summary>
        private void ExpandNodes(int level)
        {
            var iterator = new TreeListNodeIterator(ImportedListItemsView.Nodes, true);
            while (iterator.MoveNext())
            {
                // Example: with level 0, a root node (ActualLevel 0) is expanded while its level-1
                // and level-2 descendants are collapsed, so each root shows only its direct
                // children.
                iterator.Current.IsExpanded = iterator.Current.ActualLevel <= level;
            }
        }

        #region Eventhandlers

        private void ImportedListItems_ItemsSourceChanged(object sender, DevExpress.Xpf.Grid.ItemsSourceChangedEventArgs e)
        {
            // Count() enumerates the new source. An empty source, or one that is not
            // IEnumerable<object>, skips all of this setup.
            if (e.NewItemsSource is IEnumerable<object> items && items.Count() > 0)
            {
                ExpandNodes(0);
                ImportedListItemsView.BestFitColumns();

                // Clearing first means the Surname-then-StartDate order replaces any sort already
                // present instead of adding to it.
                ImportedListItems.SortInfo?.Clear();

                // SortIndex 0 makes Surname the primary key and SortIndex 1 makes StartDate the
                // tiebreaker.
                GridSortInfo si1 = new GridSortInfo("Surname", System.ComponentModel.ListSortDirection.Ascending) { SortIndex = 0 };
                GridSortInfo si2 = new GridSortInfo("StartDate", System.ComponentModel.ListSortDirection.Ascending) { SortIndex = 1 };

                ImportedListItems.SortInfo.AddRange(new GridSortInfo[] { si1, si2 });

                //First move focused pos to be able to expanding at startup
                ImportedListItemsView.MoveFocusedRow(1);
            }
        }

        private void ExpandAll_ItemClick(object sender, RoutedEventArgs e)
        {
            ImportedListItemsView.ExpandAllNodes();
        }

        private void CollapseAll_ItemClick(object sender, RoutedEventArgs e)
        {
            ImportedListItemsView.CollapseAllNodes();
        }

        /// <summary>
        /// Whatever row has focus, the IEzlaDataToImport is read from its level-0 ancestor. Level 2
        /// climbs two parents, level 1 climbs one, and level 0 uses itself; any other level leaves
        /// itemToImport null and nothing happens.
        /// </summary>
        private void DisplayEmployee_Click(object sender, RoutedEventArgs e)
        {
            ImportedListItems.RefreshData();

            if (ImportedListItemsView.FocusedNode != null)
            {
                IEzlaDataToImport itemToImport = null;
                if (ImportedListItemsView.FocusedNode.Level == 2)
                {
                    itemToImport = ImportedListItemsView.FocusedNode?.ParentNode?.ParentNode.Content as IEzlaDataToImport;
                } else if (ImportedListItemsView.FocusedNode.Level == 1)
                {
                    itemToImport = ImportedListItemsView.FocusedNode?.ParentNode.Content as IEzlaDataToImport;
                }
                else if (ImportedListItemsView.FocusedNode.Level == 0)
                {
                    itemToImport = ImportedListItemsView.FocusedNode.Content as IEzlaDataToImport;
                }

                // An id above 0 opens that employee and an id of 0 shows the no-employee message.
                // A negative id or null EzlaEmployeeData matches neither branch, so the click is
                // ignored.
                if (itemToImport != null && itemToImport.EzlaEmployeeData?.id > 0)
                {
                    (DataContext as EzlaImportViewModel).ShowUser(itemToImport.EzlaEmployeeData.id);
                }
                else if (itemToImport != null && itemToImport.EzlaEmployeeData?.id == 0)
                {
                    (DataContext as EzlaImportViewModel).ShowInfoMessage("Brak pracownika w bazie.");
                }
            }
        }

        private void ImportedListItemsView_CustomNodeFilter(object sender, TreeListNodeFilterEventArgs e)
        {
            // A level-1 or level-2 node is forced visible when its root ancestor passes the
            // filter, so filtering on root values keeps whole branches. For all other nodes, the
            // default filter decides.
            if ((e.Node.ActualLevel == 1 && !e.Node.ParentNode.IsFiltered) ||
                (e.Node.ActualLevel == 2 && !e.Node.ParentNode.ParentNode.IsFiltered))
            {
                e.Visible = true;
                e.Handled = true;
            }
        }

        /// <summary>
        /// For the Surname and Name columns, values from child nodes are left out of the filter
        /// popup, so it lists only the values of top-level rows.
        /// </summary>
        private void ImportedListItemsView_CustomFilterPopupList(object sender, CustomColumnFilterListEventArgs e)
        {
            if (e.Column.FieldName == "Surname" || e.Column.FieldName == "Name")
            {
                //Ignorujemy wszystkie Nodes poza głównymi (ActualLevel = 0)
                if (e.Node.ActualLevel > 0)
                {
                    e.Visible = false;
                }
            }
        }

        /// <summary>
        /// Wymuszamy porządek sortowania po pierszej styczności z użytkownikiem
        /// </summary>
        private void ImportedListItemsView_EndSorting(object sender, RoutedEventArgs e)
        {
            // After any user sort, StartDate is put back at sort position 1, so rows that share
            // the user's primary sort value stay ordered by start date.
            ImportedListItems.Columns["StartDate"].SortIndex = 1;
        }

        #endregion
    }
}
