/*
 * Hosts the Flexee export view: one constructor resolves services from the Unity container and
 * wraps them in a DevExpress POCO view model that becomes the DataContext. Close checks are passed
 * on to that view model, and closing or disposing the control disposes the DataContext when it
 * implements IDisposable. A flag makes repeated dispose calls do nothing after the first.
 */
using System;
using System.Windows.Interop;
using DevExpress.Mvvm.POCO;
using PrilaDex.Payroll.Interfaces.Cpp;
using PrilaDex.Payroll.Interfaces.Business;
using PrilaDex.Payroll.Interfaces;
using Unity;
using PrilaDex.App.Interfaces;
using PrilaDex.Users.Interfaces.Services;
using PrilaDex.Common.Interfaces;
using PrilaDex.Payroll.Common.ApplicationLayer;
using PrilaDex.Payroll.Common.ApplicationLayer.Flexee.ViewModels;
namespace PrilaDex.Payroll.Common.ViewLayer.Flexee.Controls
{
  /// <summary>
  /// Interaction logic for FlexeeExportUserControl.xaml
  /// </summary>
  public partial class FlexeeExportUserControl : IDisposable
  {
    #region Variables

    /// <summary>
    /// Set only by the container constructor, so it stays null when the parameterless constructor
    /// is used.
    /// </summary>
    protected IUnityContainer Container;

    #endregion

    #region Consructors

    /// <summary>
    /// Only loads the XAML; no DataContext is assigned, so CanCloseWindow returns true and
    /// disposing has nothing to release.
    /// </summary>
    public FlexeeExportUserControl()
    {
      InitializeComponent();
    }

    /// <summary>
    /// Chains to this() so InitializeComponent runs before the DataContext is assigned.
    /// </summary>
    public FlexeeExportUserControl(IUnityContainer container)
      : this()
    {
      Container = container;
      var cppEmployeeMgr = container.Resolve<ICppEmployeeMgr>();
      var hrMgr = container.Resolve<IHRMgr>();
      var commonLayoutSettingsRepository = container.Resolve<ICommonLayoutSettingsRepository>();
      var loginService = container.Resolve<ILoginService>();
      var summary = container.Resolve<ISummary>();
      var periodMgr = container.Resolve<IPeriodMgr>();
      var periodItem = container.Resolve<IPeriodItem>();
      var applicationInfo = container.Resolve<IApplicationInfo>();
      var storedProcedureManager = container.Resolve<IStoredProcedureManager>();
      var dictionaryStorage = new KipDictionaryDbStorage(null, null);
      var win32Window = container.Resolve<IWin32Window>();
      try
      {
        // ViewModelSource.Create builds a generated subclass of FlexeeExportViewModel, which is
        // why the "as FlexeeExportViewModel" casts below still match it.
        DataContext = ViewModelSource.Create(() => new FlexeeExportViewModel(cppEmployeeMgr, hrMgr, commonLayoutSettingsRepository, loginService, summary, periodMgr, periodItem, applicationInfo, storedProcedureManager, dictionaryStorage, win32Window));
      }
      catch
      {
      }
    }

    #endregion

    #region Public Methods

    /// <summary>
    /// Check if it is possible to close the window 
    /// </summary>
    /// <returns>Retruns true if it is possible to close the window </returns>
    public bool CanCloseWindow()
    {
      // If there is no view model, for example after the parameterless constructor, closing is
      // allowed.
      var viewModel = DataContext as FlexeeExportViewModel;
      if (viewModel != null)
      {
        return viewModel.CanCloseWindow();
      }
      return true;
    }

    /// <summary>
    /// After this call, later Dispose calls do nothing because disposedValue is already set.
    /// </summary>
    public void OnCloseWindow()
    {
      this.Dispose(true);
    }

    #endregion

    #region IDisposable Support

    private bool disposedValue = false; // Aby zjistit nadbytečná volání

    /// <summary>
    /// Dispose
    /// </summary>
    /// <param name="disposing">inizializace</param>
    protected virtual void Dispose(bool disposing)
    {
      if (!disposedValue)
      {
        if (disposing)
        {
          // The DataContext is disposed only if it implements IDisposable; otherwise it is left
          // alone.
          var disposableDataContext = DataContext as IDisposable;
          disposableDataContext?.Dispose();
        }
        disposedValue = true;

      }
    }

    // Tento kód se přidává proto, aby se správně implementoval vzorový model (pattern) jednorázového zahazování.
    public void Dispose()
    {
      this.Dispose(true);
    }
    #endregion
  }
}
