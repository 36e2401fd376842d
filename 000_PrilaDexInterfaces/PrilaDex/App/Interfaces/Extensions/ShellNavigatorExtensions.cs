using System.Windows.Input;

namespace PrilaDex.App.Interfaces.Extensions
{
    public static class ShellNavigatorExtensions
    {
        /// <summary>
        /// Binds the command's execute and can-execute handlers in the shell's main window.
        /// </summary>
        public static void RegisterCommand(this IShellNavigator shellNavigator, ICommand command,
            ExecutedRoutedEventHandler executed, CanExecuteRoutedEventHandler canExecute)
        {
            shellNavigator.AddCommandBinding(new CommandBinding(command, executed, canExecute));
        }
    }
}
