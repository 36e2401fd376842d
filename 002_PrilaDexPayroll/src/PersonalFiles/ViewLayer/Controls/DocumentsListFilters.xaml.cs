/*
 * Code-behind for a filter selection panel. The container-taking constructor builds its view
 * model, and once the panel is loaded inside a BaseWindow it hands that window's key presses to
 * the view model's ManageKeyDown.
 */
using DevExpress.Mvvm.POCO;
using PrilaDex.App.Interfaces;
using PrilaDex.Common.Controls;
using PrilaDex.Payroll.PersonalFiles.ApplicationLayer.ViewModels;
using PrilaDex.Payroll.PersonalFiles.Interfaces;
using PrilaDex.Payroll.ViewLayer.Implementation;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using Unity;

namespace PrilaDex.Payroll.PersonalFiles.ViewLayer.Controls
{
    /// <summary>
    /// Interaction logic for DocumentsListFilters.xaml
    /// </summary>
    public partial class DocumentsListFilters : UserControl, IHasControlParams
    {
        public ControlParams ControlParams
        {
            get
            {
                return new ControlParams("Wybór filtrów");
            }
        }

        #region Constructor

        public DocumentsListFilters()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Chains to the parameterless constructor so InitializeComponent runs before DataContext
        /// is set; filters may be null and is passed on unchanged.
        /// </summary>
        public DocumentsListFilters(IUnityContainer container, IDocumentFilters filters = null) : this()
        {
            this.DataContext = ViewModelSource.Create(() => new DocumentsListFiltersViewModel(container, filters));
        }
        private void UserControl_Loaded(object sender, RoutedEventArgs e)
        {
            // Subscribing on the parent window lets keys pressed anywhere in it reach the view
            // model; under any other parent nothing is attached.
            if (this.Parent is BaseWindow)
            {
                (this.Parent as BaseWindow).KeyDown += DocumentsListFilters_KeyDown;
            }

        }
        private void DocumentsListFilters_KeyDown(object sender, KeyEventArgs e)
        {
            // Key presses are forwarded only when DataContext is a DocumentsListFiltersViewModel,
            // such as the one the second constructor creates.
            if (this.DataContext!=null && this.DataContext is DocumentsListFiltersViewModel)
            {
                (this.DataContext as DocumentsListFiltersViewModel).ManageKeyDown(e);
            }
        }
        #endregion
    }
}
