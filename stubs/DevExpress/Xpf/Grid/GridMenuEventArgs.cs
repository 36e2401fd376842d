// Stands in for DevExpress (DevExpress.Xpf.Grid.GridMenuEventArgs): a grid menu about to open, whose items
// handlers may add to.
using System.Collections.ObjectModel;
using System.Windows;
using DevExpress.Xpf.Bars;

namespace DevExpress.Xpf.Grid
{
    public delegate void GridMenuEventHandler(object sender, GridMenuEventArgs e);

    public class GridMenuEventArgs : RoutedEventArgs
    {
        public GridMenuEventArgs(GridMenuType menuType)
        {
            MenuType = menuType;
        }

        public GridMenuType MenuType { get; }

        public ObservableCollection<BarItem> Customizations { get; } = new ObservableCollection<BarItem>();
    }
}
