/*
 * User control for picking the documents meant for an employee. The constructor with an email
 * address and login and settings services sets up the view model for sending, and the one with a
 * print flag sets it up for printing. Both first run the parameterless constructor, so the XAML
 * and ControlParams, with its caption and 500 by 400 size, always exist.
 */
namespace PrilaDex.Payroll.Common.ViewLayer.NewEmployeeWizard.WizardControlAndPages 
{
	using DevExpress.Mvvm.POCO;
	using global::PrilaDex.App.Interfaces;
	using global::PrilaDex.Payroll.Common.ApplicationLayer.NewEmployeeWizard.ViewModels;
	using global::PrilaDex.Payroll.Interfaces;
	using global::PrilaDex.Users.Interfaces.Services;
	using System.Windows;
	using System.Windows.Controls;
	using System.Windows.Interop;

	/// <summary>
	/// Interaction logic for FilesToSendSelection.xaml
	/// </summary>
	public partial class FilesToSendSelectionControl : UserControl, IHasControlParams
	{
		private ControlParams controlParams;

		public FilesToSendSelectionControl()
		{
			this.InitializeComponent();
			// Read through the ControlParams property by whatever hosts the control.
			this.controlParams = new ControlParams("Dokumenty dla pracownika")
			{
				DesiredSize = new Size(500, 400)
			};
		}

		public FilesToSendSelectionControl(string email, ISettingsSafe settings, ILoginService loginService, IApplicationInfo applicationInfo, IWin32Window mainWindow) : this()
		{
			// ViewModelSource.Create builds the DevExpress POCO view model from the given
			// constructor call.
			DataContext = ViewModelSource.Create(() => new FilesToSendSelectionViewModel(email, settings, loginService, applicationInfo, mainWindow));
		}

		public FilesToSendSelectionControl(bool printDocument, IApplicationInfo applicationInfo, IWin32Window mainWindow) : this()
		{
			DataContext = ViewModelSource.Create(() => new FilesToSendSelectionViewModel(printDocument, applicationInfo, mainWindow));
		}

		public ControlParams ControlParams
		{
			get { return this.controlParams; }
		}
	}
}
