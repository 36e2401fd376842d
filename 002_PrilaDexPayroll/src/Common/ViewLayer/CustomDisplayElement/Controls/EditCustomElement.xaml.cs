/*
 * Code-behind for an editing control. It builds its view model from the container and the row
 * being edited, and passes CloseWindow so the view model can close the hosting window. WasEdit
 * later reports whether the view model marked changes as needing to be saved.
 */
using System.Windows;
using System.Windows.Controls;
using DevExpress.Mvvm.POCO;
using DevExpress.Xpf.Grid;
using PrilaDex.Payroll.Common.ApplicationLayer.CustomDisplayElement.ViewModels;
using PrilaDex.Payroll.Common.BusinessLayer.CustomDisplayElement;
using Unity;

namespace PrilaDex.Payroll.Common.ViewLayer.CustomDisplayElement.Controls
{
    /// <summary>
    /// Interaction logic for EditCustomElement.xaml
    /// </summary>
    public partial class EditCustomElement : UserControl
    {
        protected IUnityContainer container;

        public EditCustomElement(IUnityContainer container, CustomElementDisplay row)
        {
            this.container = container;

            InitializeComponent();

            // ViewModelSource.Create generates a subclass of EditCustomElementViewModel, so the
            // as-cast in WasEdit still succeeds.
            DataContext = ViewModelSource.Create(() => new EditCustomElementViewModel(container, row, CloseWindow));
        }

        private void CloseWindow(object sender, System.EventArgs e)
        {
            // The control must be hosted in a Window when this runs, since GetWindow returns null
            // otherwise.
            Window.GetWindow(this).Close();
        }
        public bool WasEdit()
        {
            var viewmodel = DataContext as EditCustomElementViewModel;
            // Returns false when the DataContext is no longer this view model type.
            return viewmodel != null && viewmodel.NeedToSave;
        }
    }
}
