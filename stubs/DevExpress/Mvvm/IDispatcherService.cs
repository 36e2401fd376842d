// Stands in for DevExpress (DevExpress.Mvvm): written from the callers in this repository.
using System;
using System.Threading.Tasks;

namespace DevExpress.Mvvm
{
    /// <summary>
    /// Queues work on the UI thread of the view; the view supplies it.
    /// </summary>
    public interface IDispatcherService
    {
        Task BeginInvoke(Action action);
    }
}
