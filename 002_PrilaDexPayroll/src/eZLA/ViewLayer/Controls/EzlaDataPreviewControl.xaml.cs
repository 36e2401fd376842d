/*
 * Shows the source data of an e-zwolnienie. The control has no logic of its own: when it is
 * created with a view model, that model becomes the DataContext the XAML binds to.
 */
using DevExpress.Xpf.Grid.TreeList;
using PrilaDex.Payroll.eZLA.ApplicationLayer.ViewModels;
using PrilaDex.Payroll.eZLA.Interfaces;
using System.Windows;
using System.Windows.Controls;

namespace PrilaDex.Payroll.eZLA.ViewLayer.Controls
{
    /// <summary>
    ///     Kontrolka okna podglądu danych źródłowych dla e-zwolnienia
    /// </summary>
    public partial class EzlaDataPreviewControl : UserControl
    {
        #region konstruktory
        public EzlaDataPreviewControl()
        {
            InitializeComponent();
        }
        public EzlaDataPreviewControl(EzlaDataPreviewViewModel viewModel)
            : this()
        {
            DataContext = viewModel;
        }
        #endregion
    }
}
