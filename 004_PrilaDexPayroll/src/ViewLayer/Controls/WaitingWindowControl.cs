using System.Threading;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Controls;
using Unity;

namespace PrilaDex.Payroll.ViewLayer.Controls
{
    /// <summary>
    /// A waiting window: runs the task when shown, lets the user cancel it, and closes when the
    /// task ends.
    /// </summary>
    public class WaitingWindowControl : UserControl
    {
        public WaitingWindowControl(IUnityContainer container, Task task, CancellationTokenSource tokenSource, string cancelText)
        {
            var cancel = new Button { Content = cancelText, HorizontalAlignment = HorizontalAlignment.Center };
            cancel.Click += (s, e) => tokenSource.Cancel();
            Content = cancel;
            Loaded += (s, e) =>
            {
                task.ContinueWith(t => Dispatcher.BeginInvoke((System.Action)(() => Window.GetWindow(this)?.Close())));
                if (task.Status == TaskStatus.Created)
                {
                    task.Start();
                }
            };
        }
    }
}
