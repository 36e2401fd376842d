// Stands in for DevExpress (DevExpress.Xpf.Editors.Settings.ButtonEditSettings): the settings of an
// editor with a button; DefaultButtonClick is raised when the button is pressed.
using System.Windows;

namespace DevExpress.Xpf.Editors.Settings
{
    public class ButtonEditSettings : TextEditSettings
    {
        public event RoutedEventHandler DefaultButtonClick;
    }
}
