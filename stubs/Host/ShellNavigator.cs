// Stands in for the shell's navigator (IShellNavigator): it shows nothing and keeps what the
// modules hand it (menu items, command bindings, views, dialogs, errors).
using System;
using System.Collections.Generic;
using PrilaDex.App.Interfaces;
using PrilaDex.App.Interfaces.Enums;

namespace Stubs.Host
{
    public class ShellNavigator : IShellNavigator
    {
        /// <summary>
        /// Added menu items in order: parent id, item, own id.
        /// </summary>
        public List<Tuple<string, object, string>> MenuItems { get; } = new List<Tuple<string, object, string>>();

        public List<object> CommandBindings { get; } = new List<object>();

        public List<object> Views { get; } = new List<object>();

        public List<object> Dialogs { get; } = new List<object>();

        public List<string> Errors { get; } = new List<string>();

        public void AddMenuItem(string parentId, object menuItem, string id = null)
        {
            MenuItems.Add(Tuple.Create(parentId, menuItem, id));
        }

        /// <summary>
        /// No window opens here, so no dialog result is given.
        /// </summary>
        public bool? ShowDialog(object control, string title = null, WindowLayoutType windowLayoutType = WindowLayoutType.Default)
        {
            Dialogs.Add(control);
            return null;
        }

        public bool? ShowWindow(object control, string title = null, WindowLayoutType windowLayoutType = WindowLayoutType.Default)
        {
            Views.Add(control);
            return null;
        }

        public T ShowView<T>(Func<T> createView, bool newWindow = true)
        {
            var view = createView();
            Views.Add(view);
            return view;
        }

        public void AddCommandBinding(object commandBinding)
        {
            CommandBindings.Add(commandBinding);
        }

        public void ShowError(string message)
        {
            Errors.Add(message);
        }
    }
}
