/*
 * Code-behind for a document types list. The constructor gives the control a generated view model
 * as its DataContext, the Loaded handler passes the loaded control to it, and ManageTab moves
 * keyboard focus to the grid.
 */
using DevExpress.Mvvm.POCO;
using PrilaDex.Common.ViewLayer.Implementation;
using PrilaDex.Payroll.PersonalFiles.ApplicationLayer.ViewModels;
using System.Windows;
using System.Windows.Controls;

namespace PrilaDex.Payroll.PersonalFiles.ViewLayer.Controls
{
    /// <summary>
    /// Interaction logic for DocumentTypesListControl.xaml
    /// </summary>
    public partial class DocumentTypesListControl : UserControl
    {
        #region Privates

        #endregion

        #region Constructor

        public DocumentTypesListControl()
        {
            InitializeComponent();
            // ViewModelSource.Create returns a generated subclass of DocumentTypesListViewModel,
            // so the cast in the Loaded handler still succeeds.
            this.DataContext = ViewModelSource.Create(() => new DocumentTypesListViewModel());
        }

        #endregion

        #region Events
        private void UserControl_Loaded(object sender, RoutedEventArgs e)
        {
            var viewModel = DataContext as DocumentTypesListViewModel;
            if (viewModel != null)
            {
                viewModel.UserControlLoaded(sender);
            }       
        }

        public void ManageTab()
        {
            DocumentTypesGrid.Focus();
        }
        #endregion
    }
}
