/*
 * Wraps the new-document-type form. The constructor that takes a container and a document type
 * sets a POCO view model as DataContext, and the Loaded handler forwards the sender to that view
 * model.
 */
using DevExpress.Mvvm.POCO;
using PrilaDex.Common.Styles.Generic.Services;
using PrilaDex.Payroll.PersonalFiles.ApplicationLayer.ViewModels;
using PersonalFilesApi.BusinessModel;
using System.Windows;
using System.Windows.Controls;
using Unity;
using PrilaDex.App.Interfaces;
using System.Windows.Controls.Primitives;

namespace PrilaDex.Payroll.PersonalFiles.ViewLayer.Controls
{
    public partial class AddDocumentTypeControl : UserControl, IHasControlParams
    {
        public ControlParams ControlParams { get { return new ControlParams(ControlTitle: "Nowy typ dokumentu"); } }
        public AddDocumentTypeControl()
        {
            InitializeComponent();
        }
        public AddDocumentTypeControl(IUnityContainer container, DocumentType documentType) : this()
        {
            DataContext = ViewModelSource.Create(() => new AddDocumentTypeViewModel(container, documentType));
        }

        private void UserControl_Loaded(object sender, RoutedEventArgs e)
        {
            // DataContext is inherited in WPF, so the type check stops a parent's context from
            // receiving the call when the parameterless constructor leaves it unset.
            if (DataContext != null && DataContext is AddDocumentTypeViewModel)
            {
                (DataContext as AddDocumentTypeViewModel).UserControlLoaded(sender);
            }
        }
    }
}
