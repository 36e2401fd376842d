/*
 * Replaces the DevExpress message-box service's Show with a version that opens the dialog as a
 * popup-mode floating window owned by the associated element.
 */
using DevExpress.Mvvm;
using DevExpress.Xpf.Core;
using System.Windows;

namespace PrilaDex.Payroll.Reminders.ApplicationLayer.Services
{
    public class DXMessageBoxServiceEx : DXMessageBoxService, IMessageBoxService
    {
        MessageResult IMessageBoxService.Show(string messageBoxText, string caption, MessageButton button, MessageIcon icon, MessageResult defaultResult)
        {
            // Enum values cross between the MVVM and WPF types through MessageBoxEnumsConverter in
            // both directions.
            return MessageBoxEnumsConverter.ToMessageResult(DXMessageBox.Show((FrameworkElement)AssociatedObject, messageBoxText, caption,
                MessageBoxEnumsConverter.ToMessageBoxButton(button), MessageBoxEnumsConverter.ToMessageBoxImage(icon),
                MessageBoxEnumsConverter.ToMessageBoxResult(defaultResult), MessageBoxOptions.None, DevExpress.Xpf.Core.FloatingMode.Popup));
        }

    }
}
