/*
 * Code-behind for the Excel import view: it can hide or close its hosting window and registers a
 * help topic when loaded.
 */
namespace PrilaDex.Payroll.Common.ViewLayer.ImportExcel.Controls
{
  using System;
  using PrilaDex.App.Interfaces;
  using PrilaDex.Common.Interfaces.Controls.Events;
  using PrilaDex.Common.Interfaces.Controls.Grid;
  using PrilaDex.Payroll.Interfaces.Cpp;
  using Unity;

  /// <summary>
  /// Interaction logic for ImportDataFromExcel.xaml
  /// </summary>
  public partial class ImportDataFromExcel
  {
    protected IUnityContainer container;

    /// <summary>
    /// Hides the window.
    /// </summary>
    private void HideWindow(object sender, EventArgs e)
    {
      // Hide keeps the window object alive so it can be shown again, unlike CloseWindow.
      System.Windows.Window.GetWindow(this).Hide();
    }

    /// <summary>
    /// Closes the window.
    /// </summary>
    private void CloseWindow(object sender, EventArgs e)
    {
       System.Windows.Window.GetWindow(this).Close();
    }

    private void UserControl_Loaded(object sender, System.Windows.RoutedEventArgs e)
    {
      // Needs the container field to be set before Loaded fires.
      container.Resolve<IHelpOnline>().SetHelpID(sender as System.Windows.Controls.UserControl, 139113);
    }
  }
}
