// Stands in for DevExpress (DevExpress.Xpf.Grid.GridControlBand): a header band over grid columns.
using System.Windows;

namespace DevExpress.Xpf.Grid
{
    public class GridControlBand : FrameworkContentElement
    {
        public static readonly DependencyProperty HeaderProperty = DependencyProperty.Register(
            nameof(Header), typeof(object), typeof(GridControlBand));

        public object Header
        {
            get => GetValue(HeaderProperty);
            set => SetValue(HeaderProperty, value);
        }

        public static readonly DependencyProperty HorizontalHeaderContentAlignmentProperty = DependencyProperty.Register(
            nameof(HorizontalHeaderContentAlignment), typeof(HorizontalAlignment), typeof(GridControlBand));

        public static readonly DependencyProperty HeaderStyleProperty = DependencyProperty.Register(
            nameof(HeaderStyle), typeof(Style), typeof(GridControlBand));

        public HorizontalAlignment HorizontalHeaderContentAlignment
        {
            get => (HorizontalAlignment)GetValue(HorizontalHeaderContentAlignmentProperty);
            set => SetValue(HorizontalHeaderContentAlignmentProperty, value);
        }

        public Style HeaderStyle
        {
            get => (Style)GetValue(HeaderStyleProperty);
            set => SetValue(HeaderStyleProperty, value);
        }

        public GridColumnCollection Columns { get; } = new GridColumnCollection();
    }
}
