/*
 * Code-behind for the employee main tab, whose logic lives in an EmployeeMainTabViewModel built by
 * the container-taking constructor. That constructor resolves managers, settings and the login
 * service from the container. It then creates the view model through DevExpress ViewModelSource.
 * When loaded, the control notifies the view model and subscribes to its host's KeyDown. Key
 * presses, employee updates and HR data changes are then forwarded to the view model whenever it
 * is the DataContext. Hyperlinks open as mail messages through the system handler.
 */
using DevExpress.Mvvm.POCO;
using System.Windows.Controls;
using Unity;
using Prism.Regions;
using PrilaDex.Payroll.Interfaces;
using PrilaDex.Payroll.Interfaces.Data;
using PrilaDex.Payroll.Interfaces.Business;
using System;
using PrilaDex.Payroll.Common.ApplicationLayer.EmployeeView.ViewModels;
using System.Windows.Input;
using System.Windows;
using PrilaDex.Users.Interfaces.Services;
using PrilaDex.Users.Interfaces.Enums;
using System.Windows.Navigation;
using PrilaDex.Payroll.Interfaces.Cpp;
using System.Diagnostics;
using PrilaDex.Payroll.Common.ApplicationLayer;
using PrilaDex.App.Interfaces.Services.UI;
using Prism.Ioc;
using PrilaDex.Common.Interfaces.Services;
using Lorvomex.Common.Defs;
using PrilaDex.Payroll.Common.Interfaces.CustomDisplayElement;
using PrilaDex.Payroll.Common.ApplicationLayer.CustomDisplayElement.ViewModels;
using PrilaDex.Payroll.Common.BusinessLayer.CustomDisplayElement;
using PrilaDex.Payroll.Common.BusinessLayer.DisplayElements;
using DevExpress.Xpf.Core;
using System.Windows.Controls.Primitives;
using PrilaDex.Common.Controls;
using System.ComponentModel;
using PrilaDex.Payroll.Common.ApplicationLayer.CustomDisplayElement.Services;
using PrilaDex.Administration.Interfaces;

namespace PrilaDex.Payroll.Common.ViewLayer.EmployeeView.Controls
{
    public partial class EmployeeMainTabControl: UserControl
    {
        protected IUnityContainer container;

        /// <summary>
        /// Leaves the container null and the DataContext unset. Only the overload below builds the
        /// view model.
        /// </summary>
        public EmployeeMainTabControl()
        {
            InitializeComponent();
        }

        public EmployeeMainTabControl(IUnityContainer container)
            : this()
        {
            this.container = container;
           
            // If any resolve or the view model creation throws, the exception is swallowed and the
            // DataContext stays unset. The type-checked forwarding methods below then do nothing.
            try
            {
                IAdministrationStateManager administrationStateManager = container.Resolve<IAdministrationStateManager>();
                ICustomDisplayElementRepository customDisplayElementRepository = container.Resolve<ICustomDisplayElementRepository>();
                KipDictionaryDbStorage kipDictionaryStorage = new KipDictionaryDbStorage(
                    null, 
                    null);

                
                IElementMgr elementMgr = container.Resolve<IElementMgr>();
                
                IHRMgrUnsafe hrMgr = container.Resolve<IHRMgrUnsafe>();
                IEmployeeMgr employeeMgr = container.Resolve<IEmployeeMgr>();
                ICppHrValue cppHrValue = container.Resolve<ICppHrValue>();
                ITemplateMgr templateMgr = container.Resolve<ITemplateMgr>();
                ISettingsSafe settings = container.Resolve<ISettingsSafe>();
                ILoginService loginService = container.Resolve<ILoginService>();

                // ViewModelSource.Create builds an instance of a generated subclass of the view
                // model from this lambda. The DataContext is therefore that proxy, which still
                // passes the is-EmployeeMainTabViewModel checks below.
                DataContext = ViewModelSource.Create(
                    () => new EmployeeMainTabViewModel(administrationStateManager, customDisplayElementRepository, kipDictionaryStorage,
                        elementMgr, hrMgr, employeeMgr,
                        cppHrValue,
                        templateMgr, 
                        settings,
                        loginService));
            }
            catch
            {
                // DataContext paratetry - nie przkazane 
            }

        }

        /// <summary>
        /// Expects the DataContext to be the employee view model. Closing receives a fresh
        /// CancelEventArgs whose Cancel flag is never read afterwards, so closing cannot be vetoed
        /// from here.
        /// </summary>
        public void OnCloseWindow()
        {
            (DataContext as EmployeeMainTabViewModel).Closing(new CancelEventArgs());
        }

        private void UserControl_Loaded(object sender, RoutedEventArgs e)
        {
            // The view model is notified first. Key forwarding is hooked afterwards, and only to a
            // CppStylesContainer or BaseWindow parent.
            if (DataContext != null && DataContext is EmployeeMainTabViewModel)
            {
                (DataContext as EmployeeMainTabViewModel).UserControlLoaded(sender);
            }

            if (Parent is PrilaDex.Common.Controls.Views.CppStylesContainer)
            {
                (Parent as PrilaDex.Common.Controls.Views.CppStylesContainer).KeyDown += this.UserControl_KeyDown;
            }
            else if (Parent is BaseWindow)
            {
                (Parent as BaseWindow).KeyDown += this.UserControl_KeyDown;
            }

        }

        private void UserControl_KeyDown(object sender, KeyEventArgs e)
        {
            Boolean isCtrlDown = e.KeyboardDevice.IsKeyDown(Key.LeftCtrl) || e.KeyboardDevice.IsKeyDown(Key.RightCtrl);
            Boolean isAltDown = e.KeyboardDevice.IsKeyDown(Key.LeftAlt) || e.KeyboardDevice.IsKeyDown(Key.RightAlt);
            // Converts the WPF key to a Windows Forms key through its virtual-key code. Either the
            // left or the right Ctrl or Alt key sets the matching flag.
            ManageKeyDown((System.Windows.Forms.Keys)KeyInterop.VirtualKeyFromKey(e.Key), isCtrlDown, isAltDown);
        }
        public void ManageKeyDown(System.Windows.Forms.Keys key, Boolean isCtrlDown, Boolean isAltDown)
        {
            if (DataContext != null && DataContext is EmployeeMainTabViewModel)
            {
                (DataContext as EmployeeMainTabViewModel).ManageKeyDown(key, isCtrlDown, isAltDown);
            }
        }

        public void ManageTab()
        {
            // Advances focus as Tab would. With no UI element focused, this does nothing.
            TraversalRequest tRequest = new TraversalRequest(FocusNavigationDirection.Next);
            UIElement keyboardFocus = Keyboard.FocusedElement as UIElement;
            if (keyboardFocus != null)
            {
                keyboardFocus.MoveFocus(tRequest);
            }
        }

        public void UpdateEmployee(IEmplData emplData)
        {
            if (DataContext != null && DataContext is EmployeeMainTabViewModel)
            {
                (DataContext as EmployeeMainTabViewModel).UpdateEmployee(emplData, true);
            }
        }

        public void DataHrHasChanged(long idComponent, Int32 idEmployee)
        {
            // Forwarded only when the view model is present. Otherwise the change notice is
            // dropped.
            if (DataContext != null && DataContext is EmployeeMainTabViewModel)
            {
                (DataContext as EmployeeMainTabViewModel).DataHrHasChanged(idComponent, idEmployee);
            }
        }

        #region Hyperlink

        private void Hyperlink_RequestNavigate(object sender, RequestNavigateEventArgs e)
        {
            if (e?.Uri != null)
            {
                // Builds "mailto:" plus the link target with an empty Subject parameter, escapes
                // it, and starts it as a process so the default mail handler opens it.
                Process.Start(Uri.EscapeUriString(string.Format("mailto:{0}?Subject={1}", e.Uri, "")));
            }
            // Handled is set even when there is no URI, so WPF never navigates the link itself.
            e.Handled = true;
        }
        #endregion
    }
}
