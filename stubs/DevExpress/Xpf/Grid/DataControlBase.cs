// Stands in for DevExpress (DevExpress.Xpf.Grid.DataControlBase): the data grid's common part.
// Row handles are the positions in the items source; nothing draws.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Text;
using System.Windows;
using System.Windows.Controls;
using DevExpress.Data;
using DevExpress.Data.Filtering;

namespace DevExpress.Xpf.Grid
{
    public abstract class DataControlBase : Control
    {
        public const int InvalidRowHandle = int.MinValue;

        /// <summary>The handle of the row for a new item.</summary>
        public const int NewItemRowHandle = int.MinValue + 1;

        public static readonly DependencyProperty ItemsSourceProperty = DependencyProperty.Register(
            nameof(ItemsSource), typeof(object), typeof(DataControlBase),
            new PropertyMetadata(null, (d, e) => ((DataControlBase)d).OnItemsSourceChanged(e.OldValue, e.NewValue)));

        public static readonly DependencyProperty ViewProperty = DependencyProperty.Register(
            nameof(View), typeof(DataViewBase), typeof(DataControlBase),
            new PropertyMetadata(null, (d, e) => ((DataControlBase)d).OnViewChanged((DataViewBase)e.NewValue)));

        public static readonly DependencyProperty CurrentColumnProperty = DependencyProperty.Register(
            nameof(CurrentColumn), typeof(ColumnBase), typeof(DataControlBase));

        public static readonly DependencyProperty SelectedItemProperty = DependencyProperty.Register(
            nameof(SelectedItem), typeof(object), typeof(DataControlBase));

        private readonly List<int> _selected = new List<int>();
        private int _selectionLock;
        private bool _selectionChangedWhileLocked;

        public object ItemsSource
        {
            get => GetValue(ItemsSourceProperty);
            set => SetValue(ItemsSourceProperty, value);
        }

        public DataViewBase View
        {
            get => (DataViewBase)GetValue(ViewProperty);
            set => SetValue(ViewProperty, value);
        }

        public ColumnBase CurrentColumn
        {
            get => (ColumnBase)GetValue(CurrentColumnProperty);
            set => SetValue(CurrentColumnProperty, value);
        }

        public object SelectedItem
        {
            get => GetValue(SelectedItemProperty);
            set => SetValue(SelectedItemProperty, value);
        }

        /// <summary>The controller over the items source (server mode when the source is an <see cref="IListServer"/>).</summary>
        public DataControllerBase DataController { get; private set; } = new DataControllerBase(null);

        /// <summary>
        /// Counts every row of the source, so filters never lower it; in DevExpress it counts only
        /// the rows the view shows.
        /// </summary>
        public int VisibleRowCount => DataController.ListSourceRowCount;

        public event ItemsSourceChangedEventHandler ItemsSourceChanged;

        public event GridSelectionChangedEventHandler SelectionChanged;

        protected virtual void OnItemsSourceChanged(object oldValue, object newValue)
        {
            DataController = CreateDataController(newValue);
            _selected.Clear();
            ItemsSourceChanged?.Invoke(this, new ItemsSourceChangedEventArgs(oldValue, newValue));
        }

        private void OnViewChanged(DataViewBase view)
        {
            if (view != null)
                view.DataControl = this;
        }

        public object GetRow(int rowHandle) => DataController.GetRow(GetListIndexByRowHandle(rowHandle));

        /// <summary>
        /// Handle and list index are the same number here, so sorting and filtering never move a
        /// row; in DevExpress a handle follows the sorted, filtered view and can map to another
        /// list index.
        /// </summary>
        public int GetListIndexByRowHandle(int rowHandle) =>
            rowHandle >= 0 && rowHandle < DataController.ListSourceRowCount ? rowHandle : -1;

        public int GetRowHandleByListIndex(int listIndex) =>
            listIndex >= 0 && listIndex < DataController.ListSourceRowCount ? listIndex : InvalidRowHandle;

        public int GetRowHandleByVisibleIndex(int visibleIndex) => GetRowHandleByListIndex(visibleIndex);

        /// <summary>Reads a field (a property of the row, by name) of a row.</summary>
        public object GetCellValue(int rowHandle, string fieldName)
        {
            var row = GetRow(rowHandle);
            return row?.GetType().GetProperty(fieldName)?.GetValue(row);
        }

        /// <summary>Writes a field (a property of the row, by name) of a row.</summary>
        public void SetCellValue(int rowHandle, string fieldName, object value)
        {
            var row = GetRow(rowHandle);
            row?.GetType().GetProperty(fieldName)?.SetValue(row, value);
        }

        public GridSortInfoCollection SortInfo { get; } = new GridSortInfoCollection();

        /// <summary>The column filters joined with And; null when no column filters.</summary>
        public CriteriaOperator ActiveFilterInfo
        {
            get
            {
                var filters = GetColumns().Select(c => c.FilterCriteria).Where(f => !ReferenceEquals(f, null)).ToArray();
                return filters.Length == 0 ? null : new GroupOperator(GroupOperatorType.And, filters);
            }
        }

        public void ClearColumnFilter(ColumnBase column) => column.FilterCriteria = null;

        public void ClearSorting()
        {
            SortInfo.Clear();
            foreach (var column in GetColumns())
                column.SortIndex = -1;
        }

        public int[] GetSelectedRowHandles() => _selected.ToArray();

        public IList SelectedItems => _selected.Select(GetRow).ToList();

        public void BeginSelection() => _selectionLock++;

        public void EndSelection()
        {
            if (--_selectionLock == 0 && _selectionChangedWhileLocked)
            {
                _selectionChangedWhileLocked = false;
                RaiseSelectionChanged();
            }
        }

        public void SelectItem(int rowHandle)
        {
            if (GetListIndexByRowHandle(rowHandle) < 0 || _selected.Contains(rowHandle))
                return;
            _selected.Add(rowHandle);
            RaiseSelectionChanged();
        }

        public void UnselectAll()
        {
            if (_selected.Count == 0)
                return;
            _selected.Clear();
            RaiseSelectionChanged();
        }

        private void RaiseSelectionChanged()
        {
            if (_selectionLock > 0)
            {
                _selectionChangedWhileLocked = true;
                return;
            }
            SelectedItem = _selected.Count > 0 ? GetRow(_selected[_selected.Count - 1]) : null;
            SelectionChanged?.Invoke(this, new GridSelectionChangedEventArgs(this));
        }

        public void RefreshData() => DataController = CreateDataController(ItemsSource);

        private static DataControllerBase CreateDataController(object source) =>
            source is IListServer server ? new ServerModeDataController(server) : new DataControllerBase(source);

        /// <summary>Copies the selected rows to the clipboard, one line each, cells split by tabs.</summary>
        public void CopySelectedItemsToClipboard()
        {
            // Hidden columns are copied too, in collection order, and no header line is written;
            // DevExpress copies only the visible columns, in their on-screen order.
            var columns = GetColumns().Where(c => !string.IsNullOrEmpty(c.FieldName)).ToList();
            var text = new StringBuilder();
            foreach (var handle in _selected)
            {
                var row = GetRow(handle);
                text.AppendLine(string.Join("\t", columns.Select(c => Convert.ToString(c.GetValue(row)))));
            }
            Clipboard.SetText(text.ToString());
        }

        /// <summary>Writes the columns' layout (field name, width, visibility, order).</summary>
        public void SaveLayoutToStream(Stream stream)
        {
            // Writes one tab-separated line per column, such as "Name\t120.5\tTrue\t0", rather
            // than the XML layout DevExpress writes, so only RestoreLayoutFromStream of this stub
            // reads it back.
            var writer = new StreamWriter(stream, Encoding.UTF8);
            foreach (var column in GetColumns())
                writer.WriteLine(string.Join("\t", column.FieldName, column.Width.ToString(CultureInfo.InvariantCulture), column.Visible, column.VisibleIndex));
            writer.Flush();
        }

        /// <summary>Reads what <see cref="SaveLayoutToStream"/> wrote back onto the columns of the same field.</summary>
        public void RestoreLayoutFromStream(Stream stream)
        {
            var reader = new StreamReader(stream, Encoding.UTF8);
            string line;
            while ((line = reader.ReadLine()) != null)
            {
                var parts = line.Split('\t');
                var column = GetColumns().FirstOrDefault(c => c.FieldName == parts[0]);
                if (column == null || parts.Length < 4)
                    continue;
                column.Width = double.Parse(parts[1], CultureInfo.InvariantCulture);
                column.Visible = bool.Parse(parts[2]);
                column.VisibleIndex = int.Parse(parts[3]);
            }
        }

        protected abstract IEnumerable<ColumnBase> GetColumns();

        internal IList<ColumnBase> ExportColumns => GetColumns().Where(c => c.Visible && !string.IsNullOrEmpty(c.FieldName)).ToList();

        internal IEnumerable<object> Rows => Enumerable.Range(0, DataController.ListSourceRowCount).Select(DataController.GetRow);
    }
}
