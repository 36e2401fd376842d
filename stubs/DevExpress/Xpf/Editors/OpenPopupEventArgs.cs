// Stands in for DevExpress (DevExpress.Xpf.Editors.OpenPopupEventArgs): raised before a popup opens.
using System.Windows;

namespace DevExpress.Xpf.Editors
{
    public delegate void OpenPopupEventHandler(object sender, OpenPopupEventArgs e);

    public class OpenPopupEventArgs : RoutedEventArgs
    {
        public bool Cancel { get; set; }
    }
}
