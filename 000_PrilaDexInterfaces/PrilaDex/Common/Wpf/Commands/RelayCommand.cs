/*
 * Wraps delegates as a WPF ICommand: Execute calls the stored action, CanExecute asks the stored
 * predicate, and change notices come from CommandManager.RequerySuggested, so WPF re-queries
 * CanExecute itself.
 */
using System;
using System.Windows.Input;

namespace PrilaDex.Common.Wpf.Commands
{
    /// <summary>
    /// A command that runs the given action when the given predicate (if any) allows it.
    /// </summary>
    public class RelayCommand : ICommand
    {
        private readonly Action<object> execute;
        private readonly Predicate<object> canExecute;

        public RelayCommand(Action<object> execute, Predicate<object> canExecute = null)
        {
            this.execute = execute;
            this.canExecute = canExecute;
        }

        /// <summary>
        /// Adapts parameterless delegates by ignoring the command parameter; canExecute must not be
        /// null here, since the wrapping lambda calls it.
        /// </summary>
        public RelayCommand(Action execute, Func<bool> canExecute)
            : this(p => execute(), p => canExecute())
        {
        }

        public event EventHandler CanExecuteChanged
        {
            add { CommandManager.RequerySuggested += value; }
            remove { CommandManager.RequerySuggested -= value; }
        }

        public bool CanExecute(object parameter)
        {
            // With no predicate the command is always enabled.
            return canExecute == null || canExecute(parameter);
        }

        public void Execute(object parameter)
        {
            execute(parameter);
        }
    }
}
