/*
 * Shows a conflict message through a ResolveConflictViewModel, which receives this control's
 * CloseWindow as its close callback.
 */
namespace PrilaDex.Payroll.Common.ViewLayer.ImportExcel.Controls
{
    using System;
    using System.Windows.Controls;
    using PrilaDex.Payroll.Common.ApplicationLayer.ImportExcel.ViewModels;

  /// <summary>
    /// Interaction logic for ResolveConflict.xaml
    /// </summary>
    public partial class ResolveConflict : UserControl
    {
      public ResolveConflict()
      {
        this.InitializeComponent();
      }

      public ResolveConflict(string Message) 
        : this()
      {
        // The view model gets CloseWindow as a delegate, so it can close the hosting window
        // without a reference to the view.
        this.DataContext = new ResolveConflictViewModel(Message, this.CloseWindow);
      }

      /// <summary>
      /// Closes the window.
      /// </summary>
      private void CloseWindow(object sender, EventArgs e)
      {
          System.Windows.Window.GetWindow(this).Close();
      }
    }
}
