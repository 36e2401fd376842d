// Stands in for DevExpress (DevExpress.Xpf.Grid.ColumnBase): a grid column bound to a field of the row.
using System.Windows;
using System.Windows.Data;
using DevExpress.Data.Filtering;
using DevExpress.Utils;
using DevExpress.Xpf.Editors.Settings;

namespace DevExpress.Xpf.Grid
{
    public abstract class ColumnBase : FrameworkContentElement
    {
        public static readonly DependencyProperty FieldNameProperty = DependencyProperty.Register(
            nameof(FieldName), typeof(string), typeof(ColumnBase));

        public static readonly DependencyProperty HeaderProperty = DependencyProperty.Register(
            nameof(Header), typeof(object), typeof(ColumnBase));

        public static readonly DependencyProperty EditSettingsProperty = DependencyProperty.Register(
            nameof(EditSettings), typeof(BaseEditSettings), typeof(ColumnBase));

        public static readonly DependencyProperty WidthProperty = DependencyProperty.Register(
            nameof(Width), typeof(double), typeof(ColumnBase), new PropertyMetadata(double.NaN));

        public static readonly DependencyProperty VisibleProperty = DependencyProperty.Register(
            nameof(Visible), typeof(bool), typeof(ColumnBase), new PropertyMetadata(true));

        public static readonly DependencyProperty VisibleIndexProperty = DependencyProperty.Register(
            nameof(VisibleIndex), typeof(int), typeof(ColumnBase), new PropertyMetadata(-1));

        public static readonly DependencyProperty SortIndexProperty = DependencyProperty.Register(
            nameof(SortIndex), typeof(int), typeof(ColumnBase), new PropertyMetadata(-1));

        public static readonly DependencyProperty AllowBestFitProperty = DependencyProperty.Register(
            nameof(AllowBestFit), typeof(DefaultBoolean), typeof(ColumnBase), new PropertyMetadata(DefaultBoolean.Default));

        public static readonly DependencyProperty FilterPopupModeProperty = DependencyProperty.Register(
            nameof(FilterPopupMode), typeof(FilterPopupMode), typeof(ColumnBase));

        public static readonly DependencyProperty HorizontalHeaderContentAlignmentProperty = DependencyProperty.Register(
            nameof(HorizontalHeaderContentAlignment), typeof(HorizontalAlignment), typeof(ColumnBase));

        public int SortIndex
        {
            get => (int)GetValue(SortIndexProperty);
            set => SetValue(SortIndexProperty, value);
        }

        public DefaultBoolean AllowBestFit
        {
            get => (DefaultBoolean)GetValue(AllowBestFitProperty);
            set => SetValue(AllowBestFitProperty, value);
        }

        public FilterPopupMode FilterPopupMode
        {
            get => (FilterPopupMode)GetValue(FilterPopupModeProperty);
            set => SetValue(FilterPopupModeProperty, value);
        }

        public HorizontalAlignment HorizontalHeaderContentAlignment
        {
            get => (HorizontalAlignment)GetValue(HorizontalHeaderContentAlignmentProperty);
            set => SetValue(HorizontalHeaderContentAlignmentProperty, value);
        }

        /// <summary>The column's filter, null when it filters nothing.</summary>
        public CriteriaOperator FilterCriteria { get; set; }

        /// <summary>Binding used for the cell values instead of FieldName.</summary>
        public BindingBase Binding { get; set; }

        public string FieldName
        {
            get => (string)GetValue(FieldNameProperty);
            set => SetValue(FieldNameProperty, value);
        }

        public object Header
        {
            get => GetValue(HeaderProperty);
            set => SetValue(HeaderProperty, value);
        }

        public BaseEditSettings EditSettings
        {
            get => (BaseEditSettings)GetValue(EditSettingsProperty);
            set => SetValue(EditSettingsProperty, value);
        }

        public double Width
        {
            get => (double)GetValue(WidthProperty);
            set => SetValue(WidthProperty, value);
        }

        public bool Visible
        {
            get => (bool)GetValue(VisibleProperty);
            set => SetValue(VisibleProperty, value);
        }

        public int VisibleIndex
        {
            get => (int)GetValue(VisibleIndexProperty);
            set => SetValue(VisibleIndexProperty, value);
        }

        /// <summary>Reads the column's field (a property of the row, by name) from a row.</summary>
        public object GetValue(object row)
        {
            if (row == null || string.IsNullOrEmpty(FieldName))
                return null;
            // Only a public property whose name equals FieldName is read, and Binding is never
            // consulted; DevExpress also takes nested paths such as Customer.Name and uses Binding
            // when one is set.
            return row.GetType().GetProperty(FieldName)?.GetValue(row);
        }
    }
}
