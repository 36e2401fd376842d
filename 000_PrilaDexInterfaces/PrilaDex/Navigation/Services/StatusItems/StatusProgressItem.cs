/*
 * Holds a status-bar operation's state for WPF binding; each setter stores the value and raises
 * PropertyChanged with its property's name.
 */
using System.ComponentModel;

namespace PrilaDex.Navigation.Services.StatusItems
{
    /// <summary>
    /// The status-bar item that shows a running operation and its text.
    /// </summary>
    public class StatusProgressItem : INotifyPropertyChanged
    {
        private bool isOperationInProgress;
        private string text;

        public event PropertyChangedEventHandler PropertyChanged;

        public bool IsOperationInProgress
        {
            get { return isOperationInProgress; }
            set
            {
                // The event is raised on every set, even when the value is unchanged, and after
                // the field is written, so handlers read the new value.
                isOperationInProgress = value;
                PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(nameof(IsOperationInProgress)));
            }
        }

        public string Text
        {
            get { return text; }
            set
            {
                text = value;
                PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(nameof(Text)));
            }
        }
    }
}
