// Stands in for DevExpress (DevExpress.Xpf.Docking.BaseLayoutItem): an item of a docking layout.
using System.Windows;
using System.Windows.Controls;

namespace DevExpress.Xpf.Docking
{
    public abstract class BaseLayoutItem : ContentControl
    {
        public static readonly DependencyProperty CaptionProperty = DependencyProperty.Register(
            nameof(Caption), typeof(object), typeof(BaseLayoutItem));

        public object Caption
        {
            get => GetValue(CaptionProperty);
            set => SetValue(CaptionProperty, value);
        }
    }
}
