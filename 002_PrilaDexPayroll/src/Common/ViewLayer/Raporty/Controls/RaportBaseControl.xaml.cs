/*
 * Hosts the report-parameters view. The control takes a ready view model, makes it the DataContext
 * and registers its baseViewModel in the shared Unity container as IDictionaryRefreshable. When
 * the control loads, it forwards the event to the view model. The help button fakes an F1 key
 * press. Disposing the control disposes the DataContext once if it implements IDisposable.
 */
#region Usings
using PrilaDex.Payroll.Common.ApplicationLayer;
using PrilaDex.Payroll.Common.ApplicationLayer.Raporty.ViewModels;
using System;
using System.Windows;
using System.Windows.Controls;
using Unity;
#endregion Usings

namespace PrilaDex.Payroll.Common.ViewLayer.Raporty.Controls
{
    #region RaportBaseControl
    /// <summary>
    /// Kontrolka Dane do raportu
    ///</summary >
    public partial class RaportBaseControl : UserControl, IDisposable
    {
        #region Fields

        protected IUnityContainer Container;
        private RaportControlViewModel raportViewModelBase;
        private bool disposedValue;
        #endregion Fields
        #region Constructor
        /// <summary>
        /// Nowa instancja <see cref="RaportBaseControl" />
        /// </summary>
        public RaportBaseControl(RaportControlViewModel viewModel, IUnityContainer container)
        {
            InitializeComponent();

            raportViewModelBase = viewModel;
            Container = container;  
            this.DataContext = raportViewModelBase;

            // RegisterInstance on the shared container replaces any earlier unnamed
            // IDictionaryRefreshable registration, so the most recently constructed control's view
            // model is the one other resolvers get.
            Container.RegisterInstance<IDictionaryRefreshable>(viewModel.baseViewModel);
        }


        #endregion Constructor

        #region Events
        private void Button_Click(object sender, RoutedEventArgs e)
        {
            // Sends F1 to whichever window has keyboard focus and waits until it is processed, so
            // help opens as if the user had pressed the key.
            System.Windows.Forms.SendKeys.SendWait("{F1}");
            System.Windows.Forms.SendKeys.Flush();
        }      
        #endregion Events

        private void UserControl_Loaded(object sender, RoutedEventArgs e)
        {
            // The type check lets a DataContext replaced with some other object skip the call
            // without throwing.
            if (this.DataContext != null && this.DataContext is RaportControlViewModel)
                (this.DataContext as RaportControlViewModel).UserControlLoaded(sender);
        }

        protected virtual void Dispose(bool disposing)
        {
            if (!disposedValue)
            {
                // The flag set below makes a second Dispose call do nothing, so the view model is
                // disposed only once.
                if (disposing)
                {
                    if (this.DataContext is IDisposable)
                    {
                        (this.DataContext as IDisposable).Dispose();
                    }
                }
                


                disposedValue = true;
            }
        }

        public void Dispose()
        {
            this.Dispose(true);
        }
    }
    #endregion
}
