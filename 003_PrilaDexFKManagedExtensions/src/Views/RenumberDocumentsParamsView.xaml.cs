/*
 * Code-behind for the parameters view of a document renumbering run, closed by sending WM_CLOSE to
 * a native window whose handle the host stores in hWnd. The view model gets this view and a Close
 * callback, so it can shut the window itself. CanClose blocks closing while processing runs and
 * requests cancellation instead.
 */
using DevExpress.Xpf.Core;
using PrilaDex.App.Interfaces;
using PrilaDex.FK.ManagedExtensions.ViewModels;
using PrilaDex.Users.Interfaces;
using System;
using System.Runtime.InteropServices;
using System.Security;
using System.Windows;
using System.Windows.Controls;
using PrilaDex.Common.Controls;
using PrilaDex.FK.Api.Interfaces;

namespace PrilaDex.FK.ManagedExtensions.Views
{
    /// <summary>
    /// Interaction logic for RenumberDocumentsParamsView.xaml
    /// </summary>
    public partial class RenumberDocumentsParamsView : UserControl, IAskBeforeClose
    {
        private const UInt32 WM_CLOSE = 0x0010;

        [DllImport("user32.dll", CharSet = CharSet.Auto)]
        private static extern IntPtr SendMessage(IntPtr hWnd, UInt32 Msg, IntPtr wParam, IntPtr lParam);

        /// <summary>
        /// Must be set to the hosting window's handle before any close is attempted, since
        /// CloseWindow sends the message to this value.
        /// </summary>
        public int hWnd { get; set; }

        RenumberDocumentsParamsViewModel viewModel;

        public RenumberDocumentsParamsView(RenumberDocumentsParamsViewModel _viewModel)
        {

            viewModel = _viewModel;

            DataContext = _viewModel;
            // View and Close are wired before InitializeComponent, so the view model can reach the
            // view and close it from the start.
            _viewModel.View = this;

            _viewModel.Close = () => CloseWindow();          

            InitializeComponent();

        }

        private void CloseWindow()
        {
           // SendMessage is synchronous, so the window's close handling, including any CanClose
           // check, runs before this returns.
           SendMessage((IntPtr)hWnd, WM_CLOSE, IntPtr.Zero, IntPtr.Zero);
        }

        private void ButtonBase_OnClick(object sender, RoutedEventArgs e)
        {
            CloseWindow();
        }

        /// <summary>
        /// While processing runs, the close is refused and cancellation is requested, so a later
        /// close attempt is needed once processing stops.
        /// </summary>
        public bool CanClose()
        {
            if(viewModel.IsProcessing)
            {
                viewModel.CancelProcesingCommand.Execute(null);
                return false;
            }
            return true;
        }
    }
}
