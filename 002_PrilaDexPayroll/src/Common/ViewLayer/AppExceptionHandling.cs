/*
 * Turns exceptions that reach the WPF dispatcher into a message box and then calls back the owner
 * so it can close. AssignHandling subscribes to Application.Current's DispatcherUnhandledException
 * and records a window name, and UnassignHandling removes that subscription, so the two calls are
 * meant to be paired. Without that pairing, one exception would raise duplicate dialogs.
 * HandleException can also be called directly for exceptions the caller catches itself.
 */
using System;
using System.Linq;
using System.Windows;
using System.Windows.Threading;

using Lorvomex.Common.Defs;

namespace PrilaDex.Payroll.Common.ViewLayer
{
    class AppExceptionHandling
    {
        /// <summary>
        /// This is set to true only on the unhandled-exception path, so the owner receiving the
        /// closed callback can tell that an error triggered the close.
        /// </summary>
        public bool ClosedCalledOnError { get; private set; }

        private string _windowName;

        private const bool _userFriendlyExceptionHandling = false;

        private event EventHandler _closed;

        /// <summary>
        /// The callback is only stored here; it runs once per dispatcher exception, after the
        /// message box is dismissed.
        /// </summary>
        public AppExceptionHandling(EventHandler closed)
        {
            this._closed = closed;
        }

        public void AssignHandling(string windowName)
        {
            Application.Current.DispatcherUnhandledException += Current_DispatcherUnhandledException;
            this._windowName = windowName;
        }

        public void UnassignHandling()
        {
            Application.Current.DispatcherUnhandledException -= Current_DispatcherUnhandledException;
        }

        public void HandleException(Exception exception, string source)
        {
            HandleExceptionForDeveloper(exception, source);
        }

        private void Current_DispatcherUnhandledException(object sender, DispatcherUnhandledExceptionEventArgs e)
        {
            this.ClosedCalledOnError = true;
            HandleException(e.Exception, "unhandled exception");
            // Marking the exception handled keeps WPF from terminating the application, and the
            // owner then closes through the callback instead.
            e.Handled = true;
            _closed(this, new EventArgs());
        }

        private bool HandleExceptionForDeveloper(Exception exception, string source)
        {
            // This walks to the innermost exception, so the root cause is shown rather than any
            // wrapper around it.
            while (exception.InnerException != null)
                exception = exception.InnerException;

            string[] newLines = {Environment.NewLine};

            // Only the first ten non-empty stack lines are kept, so a 25-line trace shows ten
            // lines followed by "...".
            var stack = exception.StackTrace.Split(newLines, StringSplitOptions.RemoveEmptyEntries).Take(10);
            string error = String.Join(Environment.NewLine, stack);

            MessageBox.Show(exception.Message + Environment.NewLine + Environment.NewLine + error + Environment.NewLine + "...", "Error from " + source, MessageBoxButton.OK);
            return true;
        }
        

        private bool HandleExceptionForUser(Exception exception)
        {
            while (exception.InnerException != null)
                exception = exception.InnerException;

            CResult.New(exception.Message, exception.StackTrace);
            MessageBox.Show("Wystąpił błąd, należy uruchomić ponownie " + _windowName, "Error", MessageBoxButton.OK);
            return true;
        }
    }
}
