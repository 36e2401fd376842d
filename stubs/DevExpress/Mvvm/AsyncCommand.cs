// Stands in for DevExpress (DevExpress.Mvvm): written from the callers in this repository.
using System;
using System.Threading;
using System.Threading.Tasks;
using System.Windows.Input;

namespace DevExpress.Mvvm
{
    /// <summary>
    /// Command that runs an asynchronous method; each run gets a fresh
    /// <see cref="CancellationTokenSource"/>, and the command is disabled while it runs.
    /// </summary>
    public class AsyncCommand : ICommand
    {
        private readonly Func<Task> executeMethod;
        private readonly Func<bool> canExecuteMethod;

        public AsyncCommand(Func<Task> executeMethod, Func<bool> canExecuteMethod = null)
        {
            this.executeMethod = executeMethod;
            this.canExecuteMethod = canExecuteMethod;
            CancellationTokenSource = new CancellationTokenSource();
        }

        public event EventHandler CanExecuteChanged;

        /// <summary>
        /// Token source of the current (or last) run.
        /// </summary>
        public CancellationTokenSource CancellationTokenSource { get; private set; }

        public bool IsExecuting { get; private set; }

        public bool CanExecute(object parameter)
        {
            return !IsExecuting && (canExecuteMethod == null || canExecuteMethod());
        }

        public async void Execute(object parameter)
        {
            if (!CanExecute(parameter))
            {
                return;
            }
            CancellationTokenSource = new CancellationTokenSource();
            SetExecuting(true);
            try
            {
                await executeMethod();
            }
            finally
            {
                SetExecuting(false);
            }
        }

        private void SetExecuting(bool value)
        {
            IsExecuting = value;
            CanExecuteChanged?.Invoke(this, EventArgs.Empty);
        }
    }
}
