using System;
using System.ComponentModel;
using System.Threading.Tasks;

namespace PrilaDex.Payroll.Reminders.ApplicationLayer.ViewModels.Fields
{
    /// <summary>
    /// Data loaded in the background the first time it is read: Data is default until the load
    /// ends, then announced through PropertyChanged.
    /// </summary>
    public class AsyncDataSource<T> : INotifyPropertyChanged
    {
        private readonly Func<T> load;
        private Task loading;
        private T data;

        public AsyncDataSource(Func<T> load)
        {
            this.load = load;
        }

        public event PropertyChangedEventHandler PropertyChanged;

        public T Data
        {
            get
            {
                if (loading == null)
                {
                    loading = Task.Run(() =>
                    {
                        data = load();
                        PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(nameof(Data)));
                    });
                }
                return data;
            }
        }
    }
}
