// Stands in for DevExpress (DevExpress.Xpf.Core.DXMessageBoxService): the message-box service a view declares;
// shows DXMessageBox over the view.
using System.Windows;
using DevExpress.Mvvm;
using DevExpress.Mvvm.UI;

namespace DevExpress.Xpf.Core
{
    public class DXMessageBoxService : ServiceBase, IMessageBoxService
    {
        public MessageResult Show(string messageBoxText, string caption, MessageButton button, MessageIcon icon, MessageResult defaultResult)
        {
            return MessageBoxEnumsConverter.ToMessageResult(DXMessageBox.Show(AssociatedObject as FrameworkElement, messageBoxText, caption,
                MessageBoxEnumsConverter.ToMessageBoxButton(button), MessageBoxEnumsConverter.ToMessageBoxImage(icon),
                MessageBoxEnumsConverter.ToMessageBoxResult(defaultResult), MessageBoxOptions.None, FloatingMode.Window));
        }
    }
}
