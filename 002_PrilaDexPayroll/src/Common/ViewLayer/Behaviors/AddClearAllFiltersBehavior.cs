/*
 * Adds a "remove all filters and sortings" item to the column-header context menu of a DevExpress
 * grid. The menu handler is hooked in the grid's Loaded event, where the grid's View is read, and
 * OnDetaching unhooks both handlers. The item's command is enabled only while a sort or filter is
 * active. Running it clears the sorting and then each column's filter.
 */
using DevExpress.Mvvm.UI.Interactivity;
using DevExpress.Xpf.Bars;
using DevExpress.Xpf.Grid;
using PrilaDex.Common.Wpf.Commands;
using System.Linq;
using System.Windows;

namespace PrilaDex.Payroll.Common.ViewLayer.Behaviors
{
    public class AddClearAllFiltersBehavior : Behavior<GridControl>
    {
        protected override void OnAttached()
        {
            base.OnAttached();
            AssociatedObject.Loaded += AssociatedObject_Loaded;
        }

        protected override void OnDetaching()
        {
            base.OnDetaching();
            AssociatedObject.View.ShowGridMenu -= View_ShowGridMenu;
            AssociatedObject.Loaded -= AssociatedObject_Loaded;
        }

        private void AssociatedObject_Loaded(object sender, RoutedEventArgs e)
        {
            AssociatedObject.View.ShowGridMenu += View_ShowGridMenu;
        }

        private void View_ShowGridMenu(object sender, GridMenuEventArgs e)
        {
            if (e.MenuType == GridMenuType.Column)
            {
                // Matching on the caption stops a second copy of the item from being added when
                // the Customizations collection already holds one.
                if (e.Customizations.Any(x => x is BarButtonItem item && item?.Content as string == "Usuń wszystkie filtry i sortowania"))
                {
                    return;
                }

                var cmd = new RelayCommand(RemoveAllFitlers, CanRemoveAllFitlers);
                e.Customizations.Add(new BarButtonItem { Content = "Usuń wszystkie filtry i sortowania", Command = cmd });
            }
        }

        private bool CanRemoveAllFitlers()
        {
            // When SortInfo is null, the lifted comparison null > 0 is false, so only an active
            // filter can enable the command.
            return AssociatedObject.SortInfo?.Count > 0 || AssociatedObject.ActiveFilterInfo != null;
        }

        private void RemoveAllFitlers()
        {

            AssociatedObject.ClearSorting();
            // In a banded grid the columns are collected from each band's Columns. Otherwise the
            // grid's flat Columns list is used.
            var columns = AssociatedObject.Bands?.Count > 0 ? AssociatedObject.Bands.SelectMany(x => x.Columns) : AssociatedObject.Columns;

            foreach (var item in columns)
            {
                AssociatedObject.ClearColumnFilter(item);
            }
        }
    }
}
