// Stands in for DevExpress (DevExpress.Xpf.Grid.DataViewBase): the view part of a grid (focus, events).
using System.Linq;
using System.Windows;
using DevExpress.Xpf.Editors;
using System.Windows.Controls;
using DevExpress.XtraPrinting;

namespace DevExpress.Xpf.Grid
{
    public abstract class DataViewBase : Control
    {
        public static readonly DependencyProperty FocusedRowHandleProperty = DependencyProperty.Register(
            nameof(FocusedRowHandle), typeof(int), typeof(DataViewBase),
            new PropertyMetadata(DataControlBase.InvalidRowHandle));

        public static readonly DependencyProperty FocusedColumnProperty = DependencyProperty.Register(
            nameof(FocusedColumn), typeof(ColumnBase), typeof(DataViewBase),
            new PropertyMetadata(null, (d, e) => ((DataViewBase)d).OnFocusedColumnChanged((ColumnBase)e.OldValue, (ColumnBase)e.NewValue)));

        public int FocusedRowHandle
        {
            get => (int)GetValue(FocusedRowHandleProperty);
            set => SetValue(FocusedRowHandleProperty, value);
        }

        public ColumnBase FocusedColumn
        {
            get => (ColumnBase)GetValue(FocusedColumnProperty);
            set => SetValue(FocusedColumnProperty, value);
        }

        /// <summary>The grid this view belongs to.</summary>
        public DataControlBase DataControl { get; internal set; }

        public event FocusedColumnChangedEventHandler FocusedColumnChanged;

        public event RowDoubleClickEventHandler RowDoubleClick;

        public event CellValueChangedEventHandler CellValueChanged;

        public event GridMenuEventHandler ShowGridMenu;

        /// <summary>Raises <see cref="ShowGridMenu"/> for a menu about to open; returns its items.</summary>
        protected GridMenuEventArgs OnShowGridMenu(GridMenuType menuType)
        {
            var args = new GridMenuEventArgs(menuType);
            ShowGridMenu?.Invoke(this, args);
            return args;
        }

        private void OnFocusedColumnChanged(ColumnBase oldColumn, ColumnBase newColumn)
        {
            if (DataControl != null)
                DataControl.CurrentColumn = newColumn;
            FocusedColumnChanged?.Invoke(this, new FocusedColumnChangedEventArgs(oldColumn, newColumn));
        }

        /// <summary>The editor open in the focused cell, if any.</summary>
        public BaseEdit ActiveEditor { get; set; }

        /// <summary>The search box over the rows.</summary>
        public Control SearchControl { get; set; }

        /// <summary>The row handle of the row an element shows (found from its data context).</summary>
        public int GetRowHandleByTreeElement(DependencyObject element)
        {
            var data = (element as FrameworkElement)?.DataContext ?? (element as FrameworkContentElement)?.DataContext;
            var row = data is RowData rowData ? rowData.Row : data;
            var index = DataControl?.Rows.ToList().IndexOf(row) ?? -1;
            return index < 0 ? DataControlBase.InvalidRowHandle : DataControl.GetRowHandleByListIndex(index);
        }

        /// <summary>Sizes the columns to their content; nothing is measured here, so widths stay as set.</summary>
        public void BestFitColumns()
        {
        }

        /// <summary>True after <see cref="ShowEditor"/> opened the focused cell's editor.</summary>
        public bool IsEditing { get; private set; }

        public void ShowEditor() => IsEditing = true;

        public void ExportToXlsx(string filePath) => ExportToXlsx(filePath, null);

        public void ExportToXlsx(string filePath, XlsxExportOptions options) =>
            GridExport.ToXlsx(filePath, options?.SheetName, DataControl.ExportColumns, DataControl.Rows);

        public void ExportToXlsx(System.IO.Stream stream, XlsxExportOptions options) =>
            GridExport.ToXlsx(stream, options?.SheetName, DataControl.ExportColumns, DataControl.Rows);

        public void ExportToXls(string filePath) => GridExport.ToXls(filePath, DataControl.ExportColumns, DataControl.Rows);

        /// <summary>Raises <see cref="RowDoubleClick"/> for a row.</summary>
        protected void OnRowDoubleClick(int rowHandle) => RowDoubleClick?.Invoke(this, new RowDoubleClickEventArgs(rowHandle));

        /// <summary>Raises <see cref="CellValueChanged"/> after a cell of a row took a new value.</summary>
        protected void OnCellValueChanged(int rowHandle, ColumnBase column, object value, object oldValue) =>
            CellValueChanged?.Invoke(this, new CellValueChangedEventArgs(rowHandle, column, value, oldValue));
    }
}
