// Stands in for DevExpress (DevExpress.Xpf.Docking.DockLayoutManager): holds the root layout group.
using System.Windows;
using System.Windows.Controls;
using System.Windows.Markup;

namespace DevExpress.Xpf.Docking
{
    [ContentProperty(nameof(LayoutRoot))]
    public class DockLayoutManager : Control
    {
        public static readonly DependencyProperty LayoutRootProperty = DependencyProperty.Register(
            nameof(LayoutRoot), typeof(LayoutGroup), typeof(DockLayoutManager));

        public LayoutGroup LayoutRoot
        {
            get => (LayoutGroup)GetValue(LayoutRootProperty);
            set => SetValue(LayoutRootProperty, value);
        }
    }
}
