// Stands in for DevExpress (DevExpress.Xpf.Grid.GridSummaryItem): a summary over a field.
using System.Windows;

namespace DevExpress.Xpf.Grid
{
    public class GridSummaryItem : DependencyObject
    {
        public static readonly DependencyProperty FieldNameProperty = DependencyProperty.Register(
            nameof(FieldName), typeof(string), typeof(GridSummaryItem));

        public string FieldName
        {
            get => (string)GetValue(FieldNameProperty);
            set => SetValue(FieldNameProperty, value);
        }

        /// <summary>The computed value.</summary>
        public object Value { get; internal set; }
    }
}
