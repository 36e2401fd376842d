/*
 * Hosts the GUS report parameter form. The constructor that takes a view model makes it the
 * DataContext, and the Loaded event hands the control to that view model's UserControlLoaded. The
 * help button opens help by simulating an F1 key press.
 */
using DevExpress.Xpf.Editors;
using DevExpress.Xpf.Printing;
using PrilaDex.App.Interfaces;
using PrilaDex.Payroll.BusinessLayer;
using PrilaDex.Payroll.GUS.ApplicationLayer.ViewModels;
using System.Windows;
using System.Windows.Controls;
using Unity;

namespace PrilaDex.Payroll.GUS.ViewLayer.Controls
{
    /// <summary>
    /// Interaction logic for GUSReportParamControl.xaml
    /// </summary>
    public partial class GUSReportParamControl : UserControl
    {
        public GUSReportParamControl()
        {
            InitializeComponent();
        }

        public GUSReportParamControl(IUnityContainer container, GUSReportParamViewModel viewModel)
            : this()
        {
            DataContext = viewModel;
        }

        private void UserControl_Loaded(object sender, RoutedEventArgs e)
        {
            // The type check makes this a no-op when the control was built with the parameterless
            // constructor and has no matching view model.
            if (DataContext != null && DataContext is GUSReportParamViewModel)
            {
                (DataContext as GUSReportParamViewModel).UserControlLoaded(sender);
            }
        }
        /// <summary>
        ///     Wymuszenie pokazania okna pomocy
        /// </summary>
        private void Button_Click(object sender, RoutedEventArgs e)
        {
            // An F1 keystroke is sent to the focused window so that the usual F1 handling shows
            // help; SendWait blocks until the keystroke is processed.
            System.Windows.Forms.SendKeys.SendWait("{F1}");
            System.Windows.Forms.SendKeys.Flush();
        }
         
    }
}
