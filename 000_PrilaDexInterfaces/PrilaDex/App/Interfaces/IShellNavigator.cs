using System;
using PrilaDex.App.Interfaces.Enums;

namespace PrilaDex.App.Interfaces
{
    /// <summary>
    /// The shell's window, menu and command service handed to the modules. Views and menu items
    /// pass as object (a UserControl, a MenuItem), so the interface names no WPF type.
    /// </summary>
    public interface IShellNavigator
    {
        /// <summary>
        /// Adds a menu item under the region or parent item named parentId; a non-null id lets
        /// later items name this one as their parent.
        /// </summary>
        void AddMenuItem(string parentId, object menuItem, string id = null);

        bool? ShowDialog(object control, string title = null, WindowLayoutType windowLayoutType = WindowLayoutType.Default);

        bool? ShowWindow(object control, string title = null, WindowLayoutType windowLayoutType = WindowLayoutType.Default);

        /// <summary>
        /// Shows the view made by createView in the workspace, or in a window of its own, and
        /// returns it.
        /// </summary>
        T ShowView<T>(Func<T> createView, bool newWindow = true);

        /// <summary>
        /// Binds a command of the shell's main window (a CommandBinding).
        /// </summary>
        void AddCommandBinding(object commandBinding);

        void ShowError(string message);
    }
}
