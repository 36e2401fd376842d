/*
 * Shows a preview of a list of document files through a PreviewDocumentFilesViewModel that
 * receives the container and the list. ControlParams supplies the window title the host uses.
 */
using PersonalFilesApi.BusinessModel;
using System.CodeDom.Compiler;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using Unity;
using PrilaDex.Payroll.Interfaces;
using PrilaDex.App.Interfaces;
using PrilaDex.Payroll.PersonalFiles.ApplicationLayer.ViewModels;

namespace PrilaDex.Payroll.PersonalFiles.ViewLayer.Controls
{
    /// <summary>
    /// Interaction logic for PreviewDocumentFiles.xaml
    /// </summary>
    public partial class PreviewDocumentFiles : UserControl, IHasControlParams
    {
        /// <summary>
        /// Returns a new ControlParams on every read, carrying only the window title.
        /// </summary>
        public ControlParams ControlParams
        {
            get
            {
                var cp = new ControlParams("Podgląd dokumentu");
                return cp;
            }
        }

        public PreviewDocumentFiles()
        {
            InitializeComponent();
        }

        /// <summary>
        /// The list is handed to the view model as given; the control keeps no reference to it or
        /// to the container.
        /// </summary>
        public PreviewDocumentFiles(IUnityContainer container, List<DocumentFile> documentFiles) : this()
        {
            this.DataContext = DevExpress.Mvvm.POCO.
                ViewModelSource.Create<PreviewDocumentFilesViewModel>(() => new PreviewDocumentFilesViewModel(container, documentFiles));
        }
    }
}
