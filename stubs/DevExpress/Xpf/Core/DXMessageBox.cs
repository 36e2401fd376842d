// Stands in for DevExpress (DevExpress.Xpf.Core.DXMessageBox): shows a message box over the owner's window.
using System.Windows;

namespace DevExpress.Xpf.Core
{
    public static class DXMessageBox
    {
        /// <summary>Shows the message over the window holding <paramref name="owner"/> (floating mode does not change it here).</summary>
        public static MessageBoxResult Show(FrameworkElement owner, string messageBoxText, string caption, MessageBoxButton button,
            MessageBoxImage icon, MessageBoxResult defaultResult, MessageBoxOptions options, FloatingMode floatingMode)
        {
            var window = owner == null ? null : Window.GetWindow(owner);
            return window == null
                ? MessageBox.Show(messageBoxText, caption, button, icon, defaultResult, options)
                : MessageBox.Show(window, messageBoxText, caption, button, icon, defaultResult, options);
        }
    }
}
