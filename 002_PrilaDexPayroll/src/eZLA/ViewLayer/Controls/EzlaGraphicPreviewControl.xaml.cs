/*
 * Renders an e-zwolnienie as HTML in an embedded web browser. The container constructor resolves
 * the services and builds the view model used as DataContext. UpdateEZLAID then asks that view
 * model for the HTML of one event and loads it, while the context-menu and print handlers act on
 * the loaded document.
 */
using DevExpress.Mvvm.POCO;
using DevExpress.Xpf.Grid;
using PrilaDex.App.Interfaces;
using PrilaDex.Payroll.eZLA.ApplicationLayer.ViewModels;
using PrilaDex.Payroll.eZLA.Interfaces;
using System;
using System.Windows;
using System.Windows.Controls;
using Unity;

namespace PrilaDex.Payroll.eZLA.ViewLayer.Controls
{
    /// <summary>
    ///     Kontrolka do zobrazywania e-zwolnienia w postaci graficzne html
    /// </summary>
    public partial class EzlaGraphicPreviewControl : UserControl
    {
        #region zmienne
        #region Unity
        protected IUnityContainer Container;
        #endregion
        protected IEzlaService ezlaService;
        protected IEzlaUIService iEzlaUIService;
        protected IHelpOnline helpOnline;
        private mshtml.HTMLDocumentEvents2_Event _docEvent;
        #endregion
        public EzlaGraphicPreviewControl()
        {
            InitializeComponent();
        }

        public EzlaGraphicPreviewControl(IUnityContainer container)
            : this()
        {
            Container = container;
            // Any failure while resolving services or building the view model is swallowed and
            // leaves DataContext null, so the Loaded handler and UpdateEZLAID then skip their
            // work.
            try
            {
                ezlaService = Container.Resolve<IEzlaService>();
                iEzlaUIService = Container.Resolve<IEzlaUIService>();
                helpOnline = Container.Resolve<IHelpOnline>();
                DataContext = ViewModelSource.Create(
                        () => new EzlaGraphicPreviewViewModel(ezlaService, iEzlaUIService, helpOnline)
                    );
            }
            catch
            {

            }
        }

        private void UserControl_Loaded(object sender, RoutedEventArgs e)
        {
            if (DataContext != null && DataContext is EzlaGraphicPreviewViewModel)
            {
                (DataContext as EzlaGraphicPreviewViewModel).UserControlLoaded(sender);
            }
        }
        #region Obsługa HTML-a
        /// <summary>
        ///     Uaktualnienie podglądu
        /// </summary>
        public void UpdateEZLAID(long idZdarzenia)
        {
            String html = String.Empty;
            if (DataContext != null && DataContext is EzlaGraphicPreviewViewModel)
            {
                // The view model both refreshes its state for the given event id and returns the
                // markup to show.
                html = (DataContext as EzlaGraphicPreviewViewModel).UpdateAndGetViewEZLA(idZdarzenia);
            }
            // A null or empty result leaves the browser showing whatever it showed before.
            if (!String.IsNullOrEmpty(html))
            {
                CustomWebBrowser.NavigateToString(html);
                CustomWebBrowser.LoadCompleted += (o, e) => { };
            }
        }
        /// <summary>
        ///     Zdarzenie obsługi menu kontekstowego
        /// </summary>
        private bool CustomWebBrowserOnContextMenu(mshtml.IHTMLEventObj pEvtObj)
        {
            CustomWebBrowserShowContextMenu();
            // For MSHTML document events, returning false cancels the default action, so the
            // browser's own menu is suppressed and the WPF menu is shown instead.
            return false;
        }
        /// <summary>
        ///     Pokazanie menu kontekstowego
        /// </summary>
        public void CustomWebBrowserShowContextMenu()
        {
            // The as-cast gives null if the resource is not a ContextMenu, and then nothing is
            // opened.
            ContextMenu contextMenu = this.FindResource("CustomContextMenu") as ContextMenu;
            if (contextMenu == null)
                return;
            // Anchoring the menu to the browser positions it relative to the browser area.
            contextMenu.PlacementTarget = CustomWebBrowser;
            contextMenu.IsOpen = true;
        }
        /// <summary>
        ///     Pokazanie opcji drukowania
        /// </summary>
        private void PrintClick(object sender, RoutedEventArgs e)
        {
            if (CustomWebBrowser.Document != null)
            {
                var doc = CustomWebBrowser.Document as mshtml.IHTMLDocument2;
                if (doc != null)
                {
                    // Uses the MSHTML document's own Print command instead of WPF printing, so
                    // what is printed is the rendered HTML.
                    doc.execCommand("Print", false, null);
                }
            }
        }
        #endregion
    }
}
