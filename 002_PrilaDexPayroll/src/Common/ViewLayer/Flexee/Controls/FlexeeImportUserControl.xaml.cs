/*
 * Code-behind hosting the Flexee import view. Its logic lives in a FlexeeImportViewModel created
 * through ViewModelSource from the employee and HR managers, application info, the Win32 owner
 * window and the Cpp employee manager, all resolved from the container. CanCloseWindow asks the
 * view model whether closing is allowed. OnCloseWindow and Dispose both route to one guarded
 * disposal, which disposes the view model if it implements IDisposable.
 */
using DevExpress.Mvvm.POCO;
using DevExpress.Xpf.Core.Native;
using Prism.Regions;
using PrilaDex.Payroll.Common.ApplicationLayer.Flexee.ViewModels;
using PrilaDex.Payroll.Common.ApplicationLayer.ViewModels.HRM;
using PrilaDex.Payroll.Interfaces.Business;
using System;
using System.Windows;
using System.Windows.Controls;
using Unity;
using System.Windows.Interop;
using PrilaDex.App.Interfaces;
using PrilaDex.Payroll.Interfaces.Cpp;
using PrilaDex.Payroll.Common.Interfaces.CustomDisplayElement;
using Lorvomex.Common.Defs;

namespace PrilaDex.Payroll.Common.ViewLayer.Flexee.Controls
{
    public partial class FlexeeImportUserControl : UserControl, System.IDisposable
    {
        protected IUnityContainer Container;
        /// <summary>
        /// Set once disposal has run, so later Dispose or OnCloseWindow calls do nothing.
        /// </summary>
        private bool disposedValue = false;

        #region Konstruktor
        public FlexeeImportUserControl()
        {
            InitializeComponent();
        }

        public FlexeeImportUserControl(IUnityContainer container) : this()
        {
            Container = container;

            // These resolves sit outside the try, so a failed resolve propagates out of the
            // constructor. Only a failure in view model creation is swallowed, and it leaves the
            // DataContext unset.
            IEmployeeMgr employeeMgr = Container.Resolve<IEmployeeMgr>();
            IHRMgr hrMgr = Container.Resolve<IHRMgr>();
            PrilaDex.App.Interfaces.IApplicationInfo applicationInfo = container.Resolve<IApplicationInfo>();
            IWin32Window win32Window = container.Resolve<IWin32Window>();
            ICppEmployeeMgr cppEmployeeMgr = container.Resolve<ICppEmployeeMgr>();

            try
            {
                DataContext = ViewModelSource.Create(
                () => new FlexeeImportViewModel(
                    employeeMgr,
                    hrMgr,
                    applicationInfo,
                    win32Window,
                    cppEmployeeMgr));

            }
            catch
            {
                // DataContext paratetry - nie przkazane 
            }
        }
        #endregion

        #region methods 
        /// <summary>
        /// True when there is no view model, so a control whose view model was never created closes
        /// freely.
        /// </summary>
        public bool CanCloseWindow()
        {
            FlexeeImportViewModel viewModel = DataContext as FlexeeImportViewModel;
            return viewModel == null || viewModel.CanCloseWindow();
        }
        public void OnCloseWindow()
        {
            this.Dispose(true);
        }
        /// <summary>
        /// The disposing flag gates disposal of the view model, while the done flag is set either
        /// way. The view model is therefore disposed at most once through this control.
        /// </summary>
        protected virtual void Dispose(bool disposing)
        {
            if (!this.disposedValue)
            {
                if (disposing)
                {
                    if (DataContext is IDisposable)
                    {
                        (DataContext as IDisposable).Dispose();
                    }
                }

                this.disposedValue = true;
            }
        }
        public void Dispose()
        {
            this.Dispose(true);
        }
        #endregion

    }
}
