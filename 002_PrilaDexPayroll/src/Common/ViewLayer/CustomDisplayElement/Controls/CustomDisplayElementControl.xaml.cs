/*
 * Code-behind for a grid-based editor of custom display elements that hands most of its work to a
 * CustomDisplayElementViewModel held in DataContext. LoadData sets the element type and then reads
 * the user's settings. Grid cell edits switch the view model into edit mode, and CanCloseWindow
 * asks the same view model whether closing is allowed. On load the control subscribes to its
 * host's KeyDown, so key presses in the host are converted to Windows Forms key codes and passed
 * to the view model. EditElement opens a separate EditCustomElement dialog through the shell
 * navigator.
 */
using Prism.Ioc;
using PrilaDex.App.Interfaces;
using PrilaDex.App.Interfaces.Enums;
using PrilaDex.Common.Controls;
using PrilaDex.Common.Controls.CustomControls;
using PrilaDex.Payroll.Common.ApplicationLayer.CustomDisplayElement.ViewModels;
using PrilaDex.Payroll.Common.BusinessLayer.CustomDisplayElement;
using PrilaDex.Payroll.Common.BusinessLayer.DisplayElements;
using PrilaDex.Payroll.Common.Interfaces.CustomDisplayElement;
using PrilaDex.Users.Interfaces.Services;
using Lorvomex.Common.Defs;
using System;
using System.Linq.Expressions;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using Unity;
using DevExpress.Mvvm.POCO;
using DevExpress.Xpf.Grid;
using System.Windows.Controls.Primitives;
using PrilaDex.Payroll.Common.ApplicationLayer.CustomDisplayElement.Services;
using PrilaDex.Administration.Interfaces;

namespace PrilaDex.Payroll.Common.ViewLayer.CustomDisplayElement.Controls
{
    public partial class CustomDisplayElementControl : UserControl
    {
        #region Properties
        protected IUnityContainer container;
        protected ILoginService loginService;
        #endregion


        #region Constructor
        public CustomDisplayElementControl()
        {
            InitializeComponent();
        }
        #endregion

        #region Methods
        /// <summary>
        /// A null row returns false without opening anything. Otherwise it shows an
        /// EditCustomElement dialog in the detail-view layout, titled with the row's header name,
        /// and reports what the dialog's WasEdit returns after ShowDialog comes back.
        /// </summary>
        public Boolean EditElement(CustomElementDisplay row)
        {
            if (row == null)
                return false;

            IShellNavigator shellNavigator = container.Resolve<IShellNavigator>();


            EditCustomElement editCustomElement = new EditCustomElement(container, row);
            shellNavigator.ShowDialog(editCustomElement, String.Format("Edycja {0}", row.HeaderName), WindowLayoutType.DetailView);


            return editCustomElement.WasEdit();
        }


        /// <summary>
        /// With no view model of the expected type the window may close. Otherwise the view model
        /// decides.
        /// </summary>
        public Boolean CanCloseWindow()
        {
            CustomDisplayElementViewModel viewModel = DataContext as CustomDisplayElementViewModel;
            return viewModel == null || viewModel.CanCloseWindow();
        }

        public void OnCloseWindow()
        {
        }

        /// <summary>
        /// The type must be set before reading the current user's settings, because the read
        /// depends on the selected type.
        /// </summary>
        public void LoadData(Int32 iType)
        {
            // The type check makes this a no-op when the DataContext is not the custom display
            // view model, so no type is set and no settings are read.
            if (DataContext != null && DataContext is CustomDisplayElementViewModel)
            {
                (DataContext as CustomDisplayElementViewModel).SetType(iType);
                (DataContext as CustomDisplayElementViewModel).ReadSettings();
            }
        }

        #endregion

        #region Events


        private void UserControl_Loaded(object sender, RoutedEventArgs e)
        {
            // Only a CppStylesContainer or BaseWindow parent gets the handler. Under any other
            // parent, keys are not forwarded to the view model.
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
            // Either the left or the right modifier key sets its flag. KeyInterop yields the Win32
            // virtual-key code, which has the same value as the Windows Forms Keys member, so for
            // example Key.F2 becomes Keys.F2.
            Boolean isCtrlDown = e.KeyboardDevice.IsKeyDown(Key.LeftCtrl) || e.KeyboardDevice.IsKeyDown(Key.RightCtrl);
            Boolean isAltDown = e.KeyboardDevice.IsKeyDown(Key.LeftAlt) || e.KeyboardDevice.IsKeyDown(Key.RightAlt);
            ManageKeyDown((System.Windows.Forms.Keys)KeyInterop.VirtualKeyFromKey(e.Key), isCtrlDown, isAltDown);
        }
        public void ManageKeyDown(System.Windows.Forms.Keys key, Boolean isCtrlDown, Boolean isAltDown)
        {
            if (DataContext != null && DataContext is CustomDisplayElementViewModel)
            {
                (DataContext as CustomDisplayElementViewModel).ManageKeyDown(key, isCtrlDown, isAltDown);
            }
        }

        public void ManageTab()
        {

            // Moves focus to the next element in tab order, the same step the Tab key takes.
            // Nothing happens when no UI element has keyboard focus.
            TraversalRequest tRequest = new TraversalRequest(FocusNavigationDirection.Next);
            UIElement keyboardFocus = Keyboard.FocusedElement as UIElement;
            if (keyboardFocus != null)
            {
                keyboardFocus.MoveFocus(tRequest);
            }
        }

        /// <summary>
        /// Any changed cell value, in whatever column, puts the view model into edit mode, which
        /// CanCloseWindow later consults.
        /// </summary>
        private void TableView_CellValueChanged(object sender, CellValueChangedEventArgs e)
        {
            if (DataContext != null && DataContext is CustomDisplayElementViewModel)
            {
                (DataContext as CustomDisplayElementViewModel).SetEditMode();
            }
        }


        #endregion


    }
}
