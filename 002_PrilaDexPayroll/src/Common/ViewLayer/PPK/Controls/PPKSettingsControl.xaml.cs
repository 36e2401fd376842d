/*
 * Code-behind that passes events on to a PPKSettingsViewModel found in DataContext. On Loaded it
 * gives the view model a help service from the container, then subscribes to KeyDown on its parent
 * when that parent is a CppStylesContainer or a BaseWindow. Key presses are converted to Windows
 * Forms key codes with the Ctrl and Alt state and passed on. CanCloseWindow defers to the view
 * model, and ManageTab moves focus forward.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using PrilaDex.App.Interfaces;
using PrilaDex.Common.Controls;
using PrilaDex.Common.Controls.Views;
using PrilaDex.Payroll.Common.ApplicationLayer.PPK.ViewModels;
using Unity;

namespace PrilaDex.Payroll.Common.ViewLayer.PPK.Controls
{
    /// <summary>
    /// Logika interakcji dla klasy PPKSettingsControl.xaml
    /// </summary>
    public partial class PPKSettingsControl : UserControl
    {
        /// <summary>
        /// This must be set before Loaded runs with a PPKSettingsViewModel as DataContext, because
        /// UserControl_Loaded resolves IHelpOnline from it.
        /// </summary>
        protected IUnityContainer container;

        public PPKSettingsControl()
        {
            InitializeComponent();
        }

        public bool CanCloseWindow()
        {
            // When DataContext is not a PPKSettingsViewModel, the window may always close.
            return !(this.DataContext is PPKSettingsViewModel modelBase) || modelBase.CanCloseWindow();
        }

        public void OnCloseWindow()
        {
        }

        private void UserControl_Loaded(object sender, RoutedEventArgs e)
        {
            // The is check already rejects null, so the null test adds nothing.
            if (this.DataContext != null && this.DataContext is PPKSettingsViewModel)
            {
                (this.DataContext as PPKSettingsViewModel).UserControlLoaded(sender, container.Resolve<IHelpOnline>());
            }

            // Only one parent gets the handler. CppStylesContainer is checked first, and any other
            // parent type gets none.
            if (this.Parent is CppStylesContainer)
            {
                (this.Parent as CppStylesContainer).KeyDown += UserControl_KeyDown;
                return;
            }

            if (this.Parent is BaseWindow)
            {
                (this.Parent as BaseWindow).KeyDown += UserControl_KeyDown;
                return;
            }
        }

        private void UserControl_KeyDown(object sender, KeyEventArgs e)
        {
            bool ctrl = e.KeyboardDevice.IsKeyDown(Key.LeftCtrl) || e.KeyboardDevice.IsKeyDown(Key.RightCtrl);
            bool alt = e.KeyboardDevice.IsKeyDown(Key.LeftAlt) || e.KeyboardDevice.IsKeyDown(Key.RightAlt);
            // KeyInterop returns the Win32 virtual-key code, and Forms Keys values match those
            // codes, so the cast keeps the same key.
            ManageKeyDown((System.Windows.Forms.Keys)KeyInterop.VirtualKeyFromKey(e.Key), ctrl, alt);
        }

        public void ManageKeyDown(System.Windows.Forms.Keys key, bool isCtrlDown, bool isAltDown)
        {
            if (this.DataContext != null && this.DataContext is PPKSettingsViewModel)
            {
                (this.DataContext as PPKSettingsViewModel).ManageKeyDown(key, isCtrlDown, isAltDown);
            }
        }

        public void ManageTab()
        {
            // Focus moves forward as Tab would. With no focused UIElement, focus goes to
            // SaveButton instead.
            TraversalRequest focusMove = new TraversalRequest(FocusNavigationDirection.Next);

            if (Keyboard.FocusedElement is UIElement keyboardFocus)
            {
                keyboardFocus.MoveFocus(focusMove);
            }
            else
            {
                SaveButton.Focus();
            }
        }

        private void CheckEdit_EditValueChanged(object sender, DevExpress.Xpf.Editors.EditValueChangedEventArgs e)
        {
            var viewModel = this.DataContext as PPKSettingsViewModel;
            // Any change to a check box switches the view model into optional-data editing. The
            // flag is only ever set to true here, never cleared.
            if (!viewModel.IsEditingOptionalDataMode)
            {
                viewModel.IsEditingOptionalDataMode = true;
            }
        }
    }
}
