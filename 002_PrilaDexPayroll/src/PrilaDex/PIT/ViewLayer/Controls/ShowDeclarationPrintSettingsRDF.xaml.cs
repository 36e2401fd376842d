/*
 * Hosts the RDF declaration print-settings view, whose bindings resolve against the view model
 * handed to the second constructor.
 */
namespace PrilaDex.PIT.ViewLayer.Controls
{
    using DevExpress.Xpf.Core;
    using PrilaDex.PIT.ApplicationLayer.ViewModels;
    using System.Windows.Controls;


    /// <summary>
    /// Interaction logic for ShowDeclarationPrintSettingsRDF.xaml
    /// </summary>
    public partial class ShowDeclarationPrintSettingsRDF : UserControl
    {
        public ShowDeclarationPrintSettingsRDF()
        {
            InitializeComponent();
        }

        public ShowDeclarationPrintSettingsRDF(ShowDeclarationPrintSettingsRDFViewModel Model):this()
        {
            // The parameterless constructor runs first through this(), so the XAML elements exist
            // before the view model becomes their binding source.
            DataContext = Model;
        }        
    }
}
