// Stands in for DevExpress (DevExpress.Xpf.Core.Native.LayoutHelper): finds elements in the visual tree.
using System.Windows;
using System.Windows.Media;

namespace DevExpress.Xpf.Core.Native
{
    public static class LayoutHelper
    {
        /// <summary>The first element below <paramref name="parent"/> with the given name, or null.</summary>
        public static FrameworkElement FindElementByName(DependencyObject parent, string name)
        {
            for (var i = 0; i < VisualTreeHelper.GetChildrenCount(parent); i++)
            {
                var child = VisualTreeHelper.GetChild(parent, i);
                if (child is FrameworkElement element && element.Name == name)
                    return element;
                var found = FindElementByName(child, name);
                if (found != null)
                    return found;
            }
            return null;
        }
    }
}
