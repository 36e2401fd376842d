/*
 * Hosts the PPK management screen. Constructing it loads the XAML and installs a custom docking
 * localizer. Closing is allowed unless a PPKManagementViewModel in DataContext refuses it.
 */
using DevExpress.Mvvm;
using DevExpress.Xpf.Printing;
using PrilaDex.App.Interfaces;
using PrilaDex.LockService.Interfaces;
using PrilaDex.Payroll.Common.ApplicationLayer.PPK.Services;
using PrilaDex.Payroll.Common.ApplicationLayer.PPK.ViewModels;
using PrilaDex.Payroll.Interfaces;
using PrilaDex.Payroll.Interfaces.Cpp;
using PrilaDex.Users.Interfaces;
using System.Windows;
using System.Windows.Controls;
using Unity;

namespace PrilaDex.Payroll.Common.ViewLayer.PPK.Controls
{
	/// <summary>
	/// Interaction logic for PPKManagementControl.xaml
	/// </summary>
	public partial class PPKManagementControl : UserControl
	{
		/// <summary>
		/// Unity container.
		/// </summary>
		protected IUnityContainer container;

		public PPKManagementControl()
		{
			InitializeComponent();
			// Active is a static setting, so this localizer applies to all DevExpress docking
			// controls in the process and is set again on every construction.
			DevExpress.Utils.Localization.XtraLocalizer<DevExpress.Xpf.Docking.Base.DockingStringId>.Active = new DockingLocalizerEx();
		}

		public bool CanCloseWindow()
		{
			// Returns true when DataContext is null or of another type; otherwise the view model
			// decides.
			return !(DataContext is PPKManagementViewModel viewModel) || viewModel.CanCloseWindow();
		}

		public void OnCloseWindow()
		{
		}
	}
}
