using System;
using System.Threading.Tasks;
using DevExpress.Mvvm;
using Lorvomex.Common.Defs.Tracing;

namespace PrilaDex.Payroll.ApplicationLayer
{
    /// <summary>
    /// Runs work off the UI thread and hands its end back to the view's dispatcher.
    /// </summary>
    public static class IDispatcherServiceExtensionMethods
    {
        /// <summary>
        /// Runs taskAction as a task; then, on the dispatcher, runs dispatcherAction when it ended
        /// normally, onCanceled when it was cancelled, onFaulted when it threw (the fault is traced
        /// under taskName). Missing actions are skipped.
        /// </summary>
        public static Task RunTaskWithDispatcher(this IDispatcherService dispatcherService, Action taskAction, Action dispatcherAction,
            Action<Task> onCanceled, Action<Task> onFaulted, string taskName)
        {
            return Task.Run(taskAction).ContinueWith(t =>
            {
                if (t.IsFaulted)
                {
                    FTrace.TraceEvent(SCTTraceEventType.Error, taskName, t.Exception?.InnerException?.Message);
                    if (onFaulted != null)
                    {
                        dispatcherService.BeginInvoke(() => onFaulted(t));
                    }
                }
                else if (t.IsCanceled)
                {
                    if (onCanceled != null)
                    {
                        dispatcherService.BeginInvoke(() => onCanceled(t));
                    }
                }
                else if (dispatcherAction != null)
                {
                    dispatcherService.BeginInvoke(dispatcherAction);
                }
            });
        }
    }
}
