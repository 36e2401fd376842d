// Stands in for DevExpress (DevExpress.Mvvm.UI): written from the callers in this repository.
using System.Collections.Generic;
using System.Windows;
using System.Windows.Media;

namespace DevExpress.Mvvm.UI
{
    /// <summary>
    /// Walks the visual tree.
    /// </summary>
    public static class LayoutTreeHelper
    {
        /// <summary>
        /// Every descendant of <paramref name="parent"/> in the visual tree, depth first.
        /// </summary>
        public static IEnumerable<DependencyObject> GetVisualChildren(DependencyObject parent)
        {
            int count = VisualTreeHelper.GetChildrenCount(parent);
            for (int i = 0; i < count; i++)
            {
                DependencyObject child = VisualTreeHelper.GetChild(parent, i);
                yield return child;
                foreach (DependencyObject descendant in GetVisualChildren(child))
                {
                    yield return descendant;
                }
            }
        }
    }
}
