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

        public GridColumnCollection Columns { get; } = new GridColumnCollection();
    }
}
