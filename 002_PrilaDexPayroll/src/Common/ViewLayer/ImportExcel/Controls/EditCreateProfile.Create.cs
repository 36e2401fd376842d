/*
 * Builds the profile editor: it keeps the container, loads the XAML content, then sets a
 * DevExpress POCO view model made from the import repository resolved from the container, the
 * profile and CloseWindow.
 */
namespace PrilaDex.Payroll.Common.ViewLayer.ImportExcel.Controls
{
    using PrilaDex.Payroll.Common.ApplicationLayer.ImportExcel.ViewModels;
    using PrilaDex.Payroll.Common.Interfaces.ImportExcel;
    using Unity;

    public partial class EditCreateProfile
    {
        /// <summary>
        /// Opens the profile's editor; saving closes the window.
        /// </summary>
        public EditCreateProfile(IUnityContainer container, IProfile profile)
        {
            this.container = container;
            this.InitializeComponent();
            // ViewModelSource.Create runs the lambda to build a runtime-generated subclass of the
            // view model.
            this.DataContext = DevExpress.Mvvm.POCO.ViewModelSource.Create(() => new EditCreateProfileViewModel(container.Resolve<IImportExcelRepository>(), profile, this.CloseWindow));
        }
    }
}
