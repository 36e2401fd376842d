/*
 * Hosts the add-database screen. The container-taking constructors store the container and the
 * repair flag, and the view model is built only when the control's Loaded event fires, because its
 * message box service needs the hosting window. ControlParams supplies a fixed dialog size.
 */
using DevExpress.Mvvm.POCO;
using PrilaDex.App.Interfaces;
using PrilaDex.Common.Styles.Generic.Services;
using PrilaDex.Payroll.PersonalFiles.ApplicationLayer.ViewModels;
using PrilaDex.Payroll.ViewLayer.Services;
using System.Windows;
using System.Windows.Controls;
using Unity;

namespace PrilaDex.Payroll.PersonalFiles.ViewLayer.Controls
{
    public partial class AddDatabaseControl : UserControl, IHasControlParams
    {
        /// <summary>
        /// Null when the parameterless constructor is used. That constructor also never subscribes
        /// to Loaded, so no view model is created.
        /// </summary>
        private IUnityContainer container;
        private bool repairMode;

        public AddDatabaseControl()
        {
            InitializeComponent();
        }

        public AddDatabaseControl(IUnityContainer container) : this()
        {
            this.container = container;
            this.Loaded += new RoutedEventHandler(AddCompanyControl_Loaded);
        }

        public AddDatabaseControl(IUnityContainer container, bool repairMode) : this(container)
        {
            this.repairMode = repairMode;
        }

        private void AddCompanyControl_Loaded(object sender, RoutedEventArgs e)
        {
            // This runs on Loaded because Window.GetWindow returns null until the control sits
            // inside a window.
            Window window = Window.GetWindow(this);
            IApplicationInfo info = container.Resolve<IApplicationInfo>();

            // Only this branch passes the flag on, and here it is always true. The other branch
            // uses the view model constructor without it.
            if (repairMode)
            {
                DataContext = ViewModelSource.Create(() =>
                                                     new AddDatabaseWindowViewModel(new PayrollWindowMessageBoxService(info, window),
                                                                                    container, repairMode));
            }
            else
            {
                DataContext = ViewModelSource.Create(() =>
                                                     new AddDatabaseWindowViewModel(new PayrollWindowMessageBoxService(info, window),
                                                                                    container));
            }
        }

        public ControlParams ControlParams
        {
            // The title is empty and the size is 910 by 620, and every read returns a new
            // instance.
            get { return new ControlParams("", new Size(910, 620)); }
        }
    }
}
