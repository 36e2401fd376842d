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

        public int FocusedRowHandle
        {
            get => (int)GetValue(FocusedRowHandleProperty);
            set => SetValue(FocusedRowHandleProperty, value);
        }

        /// <summary>The grid this view belongs to.</summary>
        public DataControlBase DataControl { get; internal set; }

        public event FocusedColumnChangedEventHandler FocusedColumnChanged;

        public event RowDoubleClickEventHandler RowDoubleClick;

        public event CellValueChangedEventHandler CellValueChanged;

        public event GridMenuEventHandler ShowGridMenu;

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

        /// <summary>Opens the focused cell's editor; nothing is shown here.</summary>
        public void ShowEditor()
        {
        }

        public void ExportToXlsx(string filePath) => ExportToXlsx(filePath, null);

        public void ExportToXlsx(string filePath, XlsxExportOptions options) =>
            GridExport.ToXlsx(filePath, options?.SheetName, DataControl.ExportColumns, DataControl.Rows);

        public void ExportToXlsx(System.IO.Stream stream, XlsxExportOptions options) =>
            GridExport.ToXlsx(stream, options?.SheetName, DataControl.ExportColumns, DataControl.Rows);

        public void ExportToXls(string filePath) => GridExport.ToXls(filePath, DataControl.ExportColumns, DataControl.Rows);
    }
}
