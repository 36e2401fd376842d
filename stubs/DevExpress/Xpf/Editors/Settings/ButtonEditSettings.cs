// Stands in for DevExpress (DevExpress.Xpf.Editors.Settings.ButtonEditSettings): raises DefaultButtonClick
// when the editor's button is pressed.
using System.Windows;

namespace DevExpress.Xpf.Editors.Settings
{
    public class ButtonEditSettings : TextEditSettings
    {
        public event RoutedEventHandler DefaultButtonClick;

        /// <summary>Called by the editor when its default button is clicked.</summary>
        public void RaiseDefaultButtonClick(object editor) => DefaultButtonClick?.Invoke(editor, new RoutedEventArgs());
    }
}
