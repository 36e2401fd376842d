using System;
using System.Windows.Input;
using DevExpress.Mvvm;
using PrilaDex.Common.Wpf.ViewModel;

namespace PrilaDex.FK.ManagedExtensions.ViewModels
{
    /// <summary>
    /// View model of the renumbering parameters window. While the renumbering runs, a close
    /// request cancels it instead.
    /// </summary>
    public class RenumberDocumentsParamsViewModel : ViewModelBase
    {
        private bool isProcessing;

        public RenumberDocumentsParamsViewModel()
        {
            CancelProcesingCommand = new DelegateCommand(() => IsProcessing = false);
        }

        public object View { get; set; }

        /// <summary>
        /// Closes the hosting window.
        /// </summary>
        public Action Close { get; set; }

        public bool IsProcessing
        {
            get { return isProcessing; }
            set
            {
                isProcessing = value;
                OnPropertyChanged(nameof(IsProcessing));
            }
        }

        public ICommand CancelProcesingCommand { get; }
    }
}
