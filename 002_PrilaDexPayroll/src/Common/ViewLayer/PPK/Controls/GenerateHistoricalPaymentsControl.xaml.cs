/*
 * Shows the details of one historical payment transfer as a WPF user control. The full constructor
 * chains to the parameterless one, which loads the XAML. It then builds the view model from the
 * document id, the services and the API flag, and sets it as the DataContext. The send date
 * becomes a Polish window title, which the hosting code reads through ControlParams together with
 * a fixed window size.
 */
using DevExpress.Xpf.Docking;
using DevExpress.Xpf.Grid;
using DevExpress.Xpf.LayoutControl;
using DevExpress.Xpf.PropertyGrid;
using PrilaDex.App.Interfaces;
using PrilaDex.Common.ViewLayer.Controls;
using PrilaDex.Common.ViewLayer.Settings;
using PrilaDex.Payroll.Common.ApplicationLayer.PPK.Services;
using PrilaDex.Payroll.Common.ApplicationLayer.PPK.ViewModels;
using PrilaDex.Payroll.Common.Interfaces.PPK;
using PrilaDex.Payroll.Interfaces;
using PrilaDex.Payroll.Interfaces.Business;
using PrilaDex.Payroll.Interfaces.Cpp;
using PrilaDex.Users.Interfaces.Services;
using System;
using System.IO;
using System.Linq.Expressions;
using System.Windows;
using System.Windows.Controls;
using Unity;
using PrilaDex.Payroll.Common.Interfaces.PPK;
using PrilaDex.Payroll.Common.Interfaces.PPK;
using System.Windows.Interop;
using System.Windows.Controls;
using DevExpress.Mvvm.POCO;
using PrilaDex.Common.Interfaces;
using PersonalFilesApi.BusinessModel.Base;

namespace PrilaDex.Payroll.Common.ViewLayer.PPK.Controls
{
    /// <summary>
    /// Interaction logic for GenerateHistoricalPaymentsControl.xaml
    /// </summary>
    public partial class GenerateHistoricalPaymentsControl : UserControl, IHasControlParams
    {
        #region Fields

        protected IUnityContainer container;
        /// <summary>
        /// Holds the caption built in the full constructor. It stays null when the parameterless
        /// constructor is used.
        /// </summary>
        protected string title;
        #endregion

        /// <summary>
        /// Only loads the XAML. The full constructor reaches this first through this(), so the
        /// named elements exist before the DataContext is set.
        /// </summary>
        public GenerateHistoricalPaymentsControl()
        {
            InitializeComponent();
        }

        public GenerateHistoricalPaymentsControl(IUnityContainer container, int idDokumentu, DateTime sendDate, IPrepareDateToSend prepareDataToSend, IStoredProcedureManager storedProcedureManager, ILoginService loginService, IEmployeeMgr employeeMgr, ICppEmployeeMgr cppEmployeeMgr, IHRMgr hrMgr, IEventMgr eventMgr, IPpkParticipantRepository ppkParticipantRepository, IPpkContributionTransferRepository ppkContributionTransferRepository, IPpkRecivedDataRepository ppkRecivedDataRepository, ISettingsSafe iSettingsSafe, IPpkSettingsService settingsService, ApiPluginService apiPluginService, bool apiMode, ICommonLayoutSettingsRepository commonLayoutSettingsRepository,IWin32Window owner = null) : this()
        {
            this.container = container;
            // The date is formatted as day-month-year with 24-hour hours and minutes.
            this.title = $"Szczegóły przelewu z dnia: { sendDate.ToString("dd-MM-yyyy HH:mm") }";
            // ViewModelSource.Create builds a DevExpress POCO proxy of the view model, which adds
            // change notification and commands.
            DataContext = ViewModelSource.Create(() => new GenerateHistoricalPaymentsViewModel(idDokumentu, prepareDataToSend, storedProcedureManager, loginService, employeeMgr, cppEmployeeMgr, hrMgr, eventMgr, ppkParticipantRepository, ppkContributionTransferRepository, ppkRecivedDataRepository, iSettingsSafe, settingsService, apiPluginService, apiMode));
        }

        #region IHasControlParams

        /// <summary>
        /// Each read returns a new instance, so the title is taken from the field at the moment of
        /// the read.
        /// </summary>
        public ControlParams ControlParams => new ControlParams(string.Empty)
        {
            DesiredSize = new Size(950, 600),
            Title = this.title
        };

        #endregion
    }
}
