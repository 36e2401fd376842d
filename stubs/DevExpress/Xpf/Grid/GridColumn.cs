// Stands in for DevExpress (DevExpress.Xpf.Grid.GridColumn): a grid column; a group index of 0 or more groups by it.
using System.Windows;

namespace DevExpress.Xpf.Grid
{
    public class GridColumn : ColumnBase
    {
        public static readonly DependencyProperty GroupIndexProperty = DependencyProperty.Register(
            nameof(GroupIndex), typeof(int), typeof(GridColumn), new PropertyMetadata(-1));

        public int GroupIndex
        {
            get => (int)GetValue(GroupIndexProperty);
            set => SetValue(GroupIndexProperty, value);
        }

        /// <summary>The grouping level of the column, -1 when it does not group.</summary>
        public int GroupLevel => GroupIndex;
    }
}
