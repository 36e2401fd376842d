/*
 * Shows a declaration status message bound to its view model and moves keyboard focus to the OK
 * button once the control can take input. On disposal it disposes the data context if that object
 * implements IDisposable. The model field keeps the view model passed in, but disposal works
 * through DataContext rather than that field.
 */
namespace PrilaDex.PIT.ViewLayer.Controls
{
    using PrilaDex.PIT.ApplicationLayer.ViewModels;
    using System;
    using System.Windows.Controls;
    using System.Windows.Threading;
    using System.Windows.Input;

    /// <summary>
    /// Interaction logic for ShowDeclarationStatus.xaml
    /// </summary>
    public partial class ShowDeclarationStatus : UserControl, IDisposable
    {
        private ShowDeclarationStatusViewModel model = null;

        private bool disposedValue;

        public ShowDeclarationStatus()
        {
            this.InitializeComponent();
        }

        public ShowDeclarationStatus(ShowDeclarationStatusViewModel Model):this()
        {
            this.model = Model;
            this.DataContext = (object)Model;
            // The focus change is queued at Input priority, so it runs after the constructor
            // returns and the control has been shown, not while the button is still being built.
            this.Dispatcher.BeginInvoke( DispatcherPriority.Input, new Action(() =>
            {
                this.OKButton.Focus();                
                Keyboard.Focus(this.OKButton);
            }));
        }

        protected virtual void Dispose(bool disposing)
        {
            // The disposedValue guard makes every Dispose call after the first do nothing.
            if (!this.disposedValue)
            {
                if (disposing)
                {
                    (this.DataContext as IDisposable)?.Dispose();
                }
                this.disposedValue = true;
            }
        }
        public void Dispose()
        {
            this.Dispose(disposing: true);
        }
    }
}
