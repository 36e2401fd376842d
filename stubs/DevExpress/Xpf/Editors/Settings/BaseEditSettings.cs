// Stands in for DevExpress (DevExpress.Xpf.Editors.Settings.BaseEditSettings): a grid column's editor settings.
using System.Windows;

namespace DevExpress.Xpf.Editors.Settings
{
    public class BaseEditSettings : DependencyObject
    {
    }
}
