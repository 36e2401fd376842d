namespace PrilaDex.Payroll.Common.ViewLayer.ImportExcel.Controls
{
  using System.Windows;
  using System.Windows.Controls;
  using System.Windows.Forms;

  using PrilaDex.App.Interfaces;
  using PrilaDex.Payroll.Common.ApplicationLayer.ImportExcel.ViewModels;
  using Unity;

  /// <summary>
  /// Interaction logic for ImportDataFromExcelSettingControl.xaml
  /// </summary>
  public partial class ImportDataFromExcelSettingControl
  {
    protected IUnityContainer container;

    /// <summary>
    /// Check if it is possible to close the window 
    /// </summary>
    /// <returns>Retruns true if it is possible to close the window </returns>
    public bool CanCloseWindow()
    {
      // When no settings view model is attached, nothing blocks closing.
      var viewModel = DataContext as ImportDataFromExcelSettingViewModel;

      return viewModel == null || viewModel.CanCloseWindow();
    }

    /// <summary>
    /// Manages the key down.
    /// </summary>
    /// <param name="key">The key.</param>
    /// <param name="isCtrlDown">if set to <c>true</c> [is control down].</param>
    /// <param name="isAltDown">if set to <c>true</c> [is alt down].</param>
    public void ManageKeyDown(Keys key, bool isCtrlDown, bool isAltDown)
    {
      // Only Escape and Ctrl+S are inspected, and neither one currently triggers any action.
      switch (key)
      {
        case Keys.Escape:
          {
            if (!isCtrlDown)
            {
            }

            break;
          }

        case Keys.S:
          {
            if (isCtrlDown)
            {
              return;
            }

            break;
          }
      }
    }

    /// <summary>
    /// Manages the tab.
    /// </summary>
    public void ManageTab()
    {
    }

    /// <summary>
    /// A double click anywhere on the grid opens the profile editor. This assumes the DataContext
    /// is an ImportDataFromExcelSettingViewModel, because the cast throws otherwise.
    /// </summary>
    private void GridControl_MouseDoubleClick(object sender, System.Windows.Input.MouseButtonEventArgs e)
    {
      var dataContext = (ImportDataFromExcelSettingViewModel) this.DataContext;

      dataContext.EditProfile();
    }

    private void UserControl_Loaded(object sender, System.Windows.RoutedEventArgs e)
    {
      // Registers the help topic for the profile list screen.
      this.container.Resolve<IHelpOnline>().SetHelpID(sender as System.Windows.Controls.UserControl, 139112);
    }
  }
}
