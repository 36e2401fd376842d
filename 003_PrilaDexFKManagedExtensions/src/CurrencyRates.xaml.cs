/*
 * Code-behind for a grid of currency rates, keeping the grid's selection and focused column in
 * step with a CurrencyRatesViewModel and saving and restoring the grid layout through
 * ISettingsService. Selection flows both ways. A grid selection change pushes row keys into the
 * view model's SelectedCurrencyRateIds, and a change of that property rebuilds the grid selection.
 * The shared _isGridSelctionCurrentlyModifiedByView flag stops either direction from re-handling
 * the other's update. The layout is restored on the first Loaded and saved on every Unloaded.
 * Loaded also hands the view model its copy and export callbacks, so those actions only work once
 * the control has loaded.
 */
using DevExpress.Data;
using DevExpress.Data.Async.Helpers;
using DevExpress.Xpf.Grid;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using PrilaDex.Common.Interfaces;
using PrilaDex.Common.Controls;
using Clipboard = System.Windows.Clipboard;
using DevExpress.Xpf.Core;
using System.Diagnostics;
using Microsoft.Practices.Prism;
using PrilaDex.Common.Interfaces.Enums;
using PrilaDex.App.Interfaces.BindableProperties;
using PrilaDex.FK.Api.Interfaces;

namespace PrilaDex.FK.ManagedExtensions
{

    /// <summary>
    /// Interaction logic for ExchangeRates.xaml
    /// </summary>
    public partial class CurrencyRates : ICustomZoomAreas, IActiveAware, IBindableProperiesSet, INotifyPropertyChanged
    {
        #region Private Members

        private readonly ISettingsService _settingsService;
        private readonly IDateProvider _dateProvider;

        /// <summary>
        /// Set only after the first Loaded has restored the layout, so later Loaded events skip the
        /// restore.
        /// </summary>
        private bool _isLoaded;

        private CurrencyRatesViewModel viewModel;
        private bool _isActive;
        /// <summary>
        /// Raised while one side of the selection sync is writing, so the matching handler on the
        /// other side ignores the echo.
        /// </summary>
        private bool _isGridSelctionCurrentlyModifiedByView;

        #region IDisposable Support
        private bool disposedValue = false;
        #endregion

        #endregion

        #region Public Properties

        /// <summary>
        /// Takes the first id from GetSelectedItemsIds; when nothing is selected, FirstOrDefault on
        /// the int sequence gives 0, so this yields 0 rather than null.
        /// </summary>
        public int? CurrentItemId => GetSelectedItemsIds().FirstOrDefault();

        public IEnumerable<int> SelectedItemsId => GetSelectedItemsIds();

        public int SelectedItemsCount => GetSelectedItemsCount();

        public string FilterString { get; set; }

        public IEnumerable<object> SelectedRows => new List<object>();

        public event PropertyChangedEventHandler PropertyChanged;

        #endregion
        #region IActiveAware

        public bool IsActive
        {
            get => _isActive;
            // Acts only on a real change, so IsActiveChanged fires once per transition. On
            // activation the view model re-announces Currencies so bindings re-read the list.
            set
            {
                if (_isActive == value)
                    return;

                _isActive = value;
                if (_isActive)
                    viewModel.OnPropertyChanged("Currencies");
                IsActiveChanged?.Invoke(this, new EventArgs());
            }
        }

        public event EventHandler IsActiveChanged;

        #endregion 
        #region Public Methods

        public CurrencyRates(CurrencyRatesViewModel viewModel, ISettingsService settingsService, IDateProvider dateProvider)
        {
            InitializeComponent();
            this.viewModel = viewModel;
            DataContext = viewModel;

            _settingsService = settingsService;
            _dateProvider = dateProvider;

            Unloaded += OnUnloaded;
            Loaded += OnLoaded;

            // These defaults feed the date editors' Space-key fill: the "from" field gets the
            // current posting date minus five days, and the "to" field gets the posting date
            // itself.
            FilterDateFrom.DefaultDate = _dateProvider.GetCurrentPostingDate() - TimeSpan.FromDays(5);
            FilterDateTo.DefaultDate = _dateProvider.GetCurrentPostingDate();

            viewModel.PropertyChanged += Context_PropertyChanged;
        }

        /// <summary>
        /// Runs on every Loaded, not just the first. Each time it re-applies the column-derived
        /// rate type, re-wires the view model callbacks and clears the date and search filters.
        /// </summary>
        private void OnLoaded(object sender, RoutedEventArgs routedEventArgs)
        {
            // Restore must come before _isLoaded is set, because RestoreGridLayout returns early
            // once the flag is true.
            RestoreGridLayout();
            _isLoaded = true;

            

            if (!(this.DataContext is CurrencyRatesViewModel context))
                return;

            var currentColumn = CurrencyRatesGrid.CurrentColumn;

            // The focused column's Tag decides the initial SelectedCurrencyRateType, the same rule
            // that TableView_FocusedColumnChanged applies later.
            var currencyRateType = GetSelectedCurrencyRateTypeFromColumnTag(currentColumn);
            
            context.SelectedCurrencyRateType = currencyRateType;
           
            context.CopyToClipboardAction = CopyRowsToClipboard;
            context.ExportToExcelAction = ExportToXls;

            FilterDateFrom.EditValue = null;
            FilterDateTo.EditValue = null;
            FilterSearch.Text = "";

            CurrencyRatesGridView.Focus();            
        }

        private void Context_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            if (!(this.DataContext is CurrencyRatesViewModel context))
                return;

            // Handles only changes that came from the view model. When
            // CurrencyRatesGrid_SelectionChanged itself wrote the ids, the flag is already set and
            // the grid is left alone.
            if (e.PropertyName == "SelectedCurrencyRateIds" && !_isGridSelctionCurrentlyModifiedByView)
            {
                // The key-to-index lookup needs the server-mode controller's ListSourceEx, so the
                // grid is expected to run in server mode here.
                var controller = CurrencyRatesGrid.DataController as DevExpress.Data.ServerModeDataController;
                _isGridSelctionCurrentlyModifiedByView = true;

                // BeginSelection and EndSelection batch the unselect and reselect into one
                // selection update instead of one per id.
                CurrencyRatesGrid.BeginSelection();
                CurrencyRatesGrid.UnselectAll();

                int? lastSelected = null;
                foreach (var item in context.SelectedCurrencyRateIds)
                {
                    // Each view model id is a row key. It maps first to a list index through the
                    // data source, then to the grid row handle that SelectItem needs.
                    var listIndex = controller.ListSourceEx.GetRowIndexByKey(item);
                    var handleId = CurrencyRatesGrid.GetRowHandleByListIndex(listIndex);
                    lastSelected = handleId;
                    CurrencyRatesGrid.SelectItem(handleId);
                }

                CurrencyRatesGrid.EndSelection();

                // The last id in the list becomes the focused row, so keyboard focus follows the
                // selection the view model set.
                if (lastSelected.HasValue)
                    CurrencyRatesGrid.View.FocusedRowHandle = lastSelected.Value;

                _isGridSelctionCurrentlyModifiedByView = false;
            }
        }

        private void OnUnloaded(object sender, RoutedEventArgs routedEventArgs)
        {
            SaveGridLayout();
        }

        private void SaveGridLayout()
        {
            using (var stream = new MemoryStream())
            {
                CurrencyRatesGrid.SaveLayoutToStream(stream);
                // The layout is stored at user level under the control's type name, so each user
                // gets one saved layout per control type.
                _settingsService.SaveSettings(SettingsLevel.User, GetType().Name, stream);
            }
        }

        private void RestoreGridLayout()
        {
            if (_isLoaded == true)
                return;

            if (_settingsService.IsExist(SettingsLevel.User, GetType().Name))
            {
                MemoryStream stream = null;
                // ReadSettings may still hand back null, so the stream is checked before the
                // layout is applied.
                _settingsService.ReadSettings(SettingsLevel.User, GetType().Name, out stream);
                if (stream != null)
                {
                    CurrencyRatesGrid.RestoreLayoutFromStream(stream);
                    stream.Close();
                }
            }
        }

        private int[] GetSelectedItemsIds()
        {
            // Row handles are resolved to row objects and then to ids through GetIdFromRowData.
            // Unloaded rows count as 0 and rows without an Id property count as int.MinValue.
            var ids = CurrencyRatesGrid.GetSelectedRowHandles();
            var retList = new int[ids.Count()];

            for (int i = 0; i < ids.Count(); i++)
            {
                var gridRow = CurrencyRatesGrid.GetRow(ids[i]);
                retList[i] = GetIdFromRowData(gridRow);
            }
            return retList.ToArray();
        }

        private int GetSelectedItemsCount()
        {
            return CurrencyRatesGrid.GetSelectedRowHandles().Count();
        }

        private int GetIdFromRowData(object rowData)
        {
            // In async server mode a row may still be a NotLoadedObject placeholder, so it counts
            // as 0 rather than being read.
            if (rowData == null || rowData is NotLoadedObject)
                return 0;
            object obj = null;
            // Rows delivered from a background thread come wrapped in a read-only proxy, and the
            // Id is read from the wrapped OriginalRow.
            if (rowData is ReadonlyThreadSafeProxyForObjectFromAnotherThread)
                obj = ((ReadonlyThreadSafeProxyForObjectFromAnotherThread)rowData).OriginalRow;
            else
                obj = rowData;
            PropertyInfo prop = obj.GetType().GetProperty("Id");
            if (prop == null)
                return int.MinValue;
            // The unboxing cast needs the Id property to hold exactly an int; any other type
            // throws InvalidCastException.
            return (int)prop.GetValue(obj, null);
        }

        #endregion

        #region Private Methods

        /// <summary>
        /// disposedValue makes the view model disposal run at most once, however often
        /// Dispose(true) is called.
        /// </summary>
        protected virtual void Dispose(bool disposing)
        {
            if (!disposedValue)
            {
                if (disposing)
                {
                    if (viewModel != null)
                        viewModel.Dispose();
                }

                disposedValue = true;
            }
        }

        public void Dispose()
        {
            // Detaches this control from the view model before disposing it, so later view model
            // notifications no longer reach the grid.
            this.viewModel.PropertyChanged -= Context_PropertyChanged;
            this.viewModel.UnsubscribeEvents();
            Dispose(true);
        }
        #endregion

        #region Events Handlers
     
        private void TableView_FocusedColumnChanged(object sender, FocusedColumnChangedEventArgs e)
        {
            if (!(this.DataContext is CurrencyRatesViewModel context))
                return;

            var currencyRateType = GetSelectedCurrencyRateTypeFromColumnTag(e.NewColumn);            
            context.SelectedCurrencyRateType = currencyRateType;
        }
        
        /// <summary>
        /// Columns mark their rate type in Tag. A null column or a Tag of any other type maps to
        /// CurrencyRateType.None.
        /// </summary>
        private CurrencyRateType GetSelectedCurrencyRateTypeFromColumnTag(ColumnBase column)
        {
            var tag = column?.Tag;
            if (!(tag is CurrencyRateType))
                return CurrencyRateType.None;

            return (CurrencyRateType)tag;
        }

        private void CurrencyRatesGrid_SelectionChanged(object sender, GridSelectionChangedEventArgs e)
        {
            // First tells bindings on this control that SelectedItemsId changed, then mirrors the
            // selection into the view model.
            OnPropertyChanged("SelectedItemsId");

            if (!(this.DataContext is CurrencyRatesViewModel context))
                return;

            // Set around the assignment so that the view model's resulting PropertyChanged is not
            // turned back into a grid reselection.
            _isGridSelctionCurrentlyModifiedByView = true;
            // Handles are captured and mapped to ids now, against the current grid state.
            context.SelectedCurrencyRateIds = CurrencyRatesGrid.GetSelectedRowHandles().Select(GetItemIdFromHandle).ToList();            
            _isGridSelctionCurrentlyModifiedByView = false;
        }

        private void CurrencyRatesGrid_MouseDown(object sender, MouseButtonEventArgs e)
        {
            // Marks the mouse-down as handled, so the routed event stops bubbling to the grid's
            // ancestors.
            e.Handled = true;
        }

        private void CurrencyRatesGrid_PreviewKeyDown(object sender, KeyEventArgs e)
        {
            // Matches only Ctrl alone with C, not Ctrl+Shift+C. Marking it handled keeps the
            // grid's built-in copy from running as well.
            if (Keyboard.Modifiers == ModifierKeys.Control && e.Key == Key.C)
            {
                CopyRowsToClipboard();
                e.Handled = true;
            }
        }

        /// <summary>
        /// Works in the opposite direction to the lookup in Context_PropertyChanged: row handle,
        /// then list index, then data-source row key.
        /// </summary>
        private int GetItemIdFromHandle(int handle)
        {
            var controller = CurrencyRatesGrid.DataController as DevExpress.Data.ServerModeDataController;
            var listIndex = CurrencyRatesGrid.GetListIndexByRowHandle(handle);
            // A negative list index, as for rows that have no data-source row, maps to 0, the same
            // id used for "no key".
            if (listIndex < 0)
                return 0;
            var rowKey = controller.ListSourceEx.GetRowKey(listIndex);
            if (rowKey != null)
                return (int)rowKey;

            return 0;
        }
        #endregion

        private void CurrencyRatesGridView_RowDoubleClick(object sender, RowDoubleClickEventArgs e)
        {
            if (!(this.DataContext is CurrencyRatesViewModel context))
                return;

            // In use mode a double-click applies the current rate instead of opening it for
            // editing. The routed command targets this control.
            var command = context.UseMode ? CurrencyRateCommands.UseCurrent : CurrencyRateCommands.Edit;
            command.Execute(null, this);
        }

        private void OnPropertyChanged(string propertyName)
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }

        private void CopyRowsToClipboard()
        {
            CurrencyRatesGrid.CopySelectedItemsToClipboard();
        }

        private void ExportToXls()
        {
            using (var saveFileDialog = new System.Windows.Forms.SaveFileDialog())
            {
                saveFileDialog.Filter = "Arkusz MS Excel (.xlsx)|*.xlsx|Poprzednie wersje MS Excel (.xls)|*.xls";
                // Anything but Cancel counts as acceptance, and only then is the chosen file name
                // used.
                if (saveFileDialog.ShowDialog() != System.Windows.Forms.DialogResult.Cancel)
                {
                    var sFileName = saveFileDialog.FileName;
                    var fi = new FileInfo(sFileName);

                    // The format follows the chosen extension. An extension other than these two
                    // writes nothing.
                    switch (fi.Extension)
                    {
                        case ".xls":
                            CurrencyRatesGridView.ExportToXls(sFileName);
                            break;
                        case ".xlsx":
                            CurrencyRatesGridView.ExportToXlsx(sFileName);
                            break;
                    }

                    // Opens the file with the shell's default program. Failures to start it are
                    // swallowed, so the export itself still counts as done.
                    if (File.Exists(sFileName))
                    {
                        try
                        {
                            Process.Start(sFileName);
                        }
                        catch
                        {
                        }
                    }
                }
            }
        }

        #region IBindableProperiesSet

        /// <summary>
        /// Exposes the control's own InputBindings through the interface, so key bindings added
        /// there act on this control.
        /// </summary>
        InputBindingCollection IBindableProperiesSet.InputBindings => this.InputBindings;
        #endregion
    }
}
