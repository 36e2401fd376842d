/*
 * User control showing an information text and a question, with both strings passed to
 * InfoMessageViewModel, which is created through ViewModelSource.Create as the DataContext.
 */
namespace PrilaDex.Payroll.Common.ViewLayer.NewEmployeeWizard.WizardControlAndPages 
{
	using DevExpress.Mvvm.POCO;
	using PrilaDex.Payroll.Common.ApplicationLayer.NewEmployeeWizard.ViewModels;
	using System.Windows.Controls;

	/// <summary>
	/// Interaction logic for InfoMessageControl.xaml
	/// </summary>
	public partial class InfoMessageControl : UserControl
	{
		public InfoMessageControl()
		{
			this.InitializeComponent();
		}

		public InfoMessageControl(string info, string question) : this()
		{
			DataContext = ViewModelSource.Create(() => new InfoMessageViewModel(info, question));
		}
	}
}
