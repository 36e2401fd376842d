/*
 * Hosts the Lorvomex HR synchronization window, whose view model is created by the caller and
 * passed in. It becomes the DataContext, receives the control's Loaded event, and is disposed
 * along with the control. ControlParams supplies the window title and size to the host that shows
 * this control.
 */
using DevExpress.Mvvm.POCO;
using DevExpress.Xpf.Grid;
using PrilaDex.App.Interfaces;
using PrilaDex.Payroll.EvlaRix.ApplicationLayer.ViewModels;
using PrilaDex.Payroll.EvlaRix.Interfaces;
using System;
using System.Windows;
using System.Windows.Controls;

namespace PrilaDex.Payroll.EvlaRix.ViewLayer.Controls
{
    /// <summary>
    /// Interaction logic for EvlaRixImportWindowControl.xaml
    /// </summary>
    public partial class EvlaRixImportWindowControl : UserControl, IHasControlParams, IDisposable
    {
        private EvlaRixImportWindowViewModel model;

        public EvlaRixImportWindowControl()
        {
            InitializeComponent();
        }

        /// <summary>
        /// The view model is kept both in the field and as DataContext. Dispose acts on
        /// DataContext, so replacing DataContext later changes what gets disposed.
        /// </summary>
        public EvlaRixImportWindowControl(EvlaRixImportWindowViewModel Model) : this()
        {
            model = Model;
            this.DataContext = Model;
        }

        #region Zdarzenia

        /// <summary>
        /// The handler does nothing if DataContext is not this view model type.
        /// </summary>
        private void OnControlLoaded(object sender, RoutedEventArgs e)
        {
            if (DataContext is EvlaRixImportWindowViewModel evlaRixWindowViewModel)
            {
                evlaRixWindowViewModel.OnControlLoaded(sender);
            }
        }

        #endregion

        #region IHasControlParams Members

        /// <summary>
        /// Definicja Window
        /// </summary>
        public ControlParams ControlParams
        {
            // A new ControlParams is built on every read, with a fixed 700 by 500 size.
            get { return new ControlParams("Synchronizacja z Lorvomex HR", new Size(700, 500)); }
        }

        #endregion

        #region IDisposable Support

        /// <summary>
        /// The guard keeps a second Dispose call from disposing the view model again.
        /// </summary>
        protected virtual void Dispose(bool disposing)
        {
            if (!disposedValue)
            {
                if (disposing)
                {
                    if (DataContext is IDisposable contextDisposable) contextDisposable.Dispose();
                }

                disposedValue = true;
            }
        }

        public void Dispose()
        {
            Dispose(true);
        }
        #endregion

        private bool disposedValue;
    }
}
