using System.Windows;
using PrilaDex.App.Interfaces;
using Lorvomex.Common.UI.Controls.Interfaces;

namespace PrilaDex.FK.Application
{
    public class CMNShowWindow : IShowWindow
    {
        IShellNavigator shellNavigator;

        public CMNShowWindow(IShellNavigator shellNavigator)
        {
            this.shellNavigator = shellNavigator;
        }

        //
        // Summary:
        //     Shows dialog.
        //
        // Parameters:
        //   control:
        //     Dialog content.
        //
        //   title:
        //     Dialog title.
        //
        //   windowLayoutType:
        //     Type indicates which size should be used in LayoutSizeProvider class.
        //
        // Returns:
        //     System.Windows.DialogResult value.
        public bool? ShowDialog(object control, string title = null, WindowLayoutType windowLayoutType = WindowLayoutType.ScreenFraction)
        {
            // The windowLayoutType argument is not passed on; ScreenFraction is always used. A
            // control that is not a UserControl arrives as null.
            return shellNavigator.ShowDialog(control as System.Windows.Controls.UserControl, title, PrilaDex.App.Interfaces.Enums.WindowLayoutType.ScreenFraction);
        }

        //
        // Summary:
        //     Shows window.
        //
        // Parameters:
        //   control:
        //     Window content.(should be type of UserControl)
        //
        //   title:
        //     Window title.
        //
        //   windowLayoutType:
        //     Type indicates which size should be used in LayoutSizeProvider class.
        //
        //   isSingleInstanceWindow:
        //     isSingleInstanceWindow.
        //
        // Returns:
        //     System.Windows.DialogResult value.
        public bool? ShowWindow(object control, string title = null, WindowLayoutType windowLayoutType = WindowLayoutType.ScreenFraction, bool isSingleInstanceWindow = true)
        {
            // Both windowLayoutType and isSingleInstanceWindow are ignored here: the layout is
            // always ScreenFraction and the single-instance flag is never forwarded.
            return shellNavigator.ShowWindow(control as System.Windows.Controls.UserControl, title, PrilaDex.App.Interfaces.Enums.WindowLayoutType.ScreenFraction);
        }
    }
}
