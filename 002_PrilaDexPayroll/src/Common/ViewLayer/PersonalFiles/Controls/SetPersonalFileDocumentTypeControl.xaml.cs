/*
 * Code-behind that builds the control and sets as DataContext a DevExpress POCO view model, made
 * from the container and a document short name.
 */
using System.Windows.Controls;
using DevExpress.Mvvm.POCO;
using PrilaDex.Payroll.Common.ApplicationLayer.PersonalFiles.ViewModels;
using Unity;

namespace PrilaDex.Payroll.Common.ViewLayer.PersonalFiles.Controls {
    /// <summary>
    /// Interaction logic for SetPersonalFileDocumentTypeControl.xaml
    /// </summary>
    public partial class SetPersonalFileDocumentTypeControl : UserControl {
        public SetPersonalFileDocumentTypeControl(IUnityContainer container, string eteczkaDocumentShortName) {
            InitializeComponent();

            // ViewModelSource.Create builds a runtime subclass of the view model that adds
            // property-change notification and commands.
            this.DataContext = ViewModelSource.Create(() =>
                new SetPersonalFileDocumentTypeViewModel(container, eteczkaDocumentShortName));
        }
    }
}
