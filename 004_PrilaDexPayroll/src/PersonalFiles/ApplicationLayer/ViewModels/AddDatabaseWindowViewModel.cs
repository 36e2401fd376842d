/*
 * Builds the add-database wizard for the personal files module and picks its pages from the repair
 * flag given to the constructor. The constructor records the page types in allPages and then calls
 * Init. Init resolves the application services from the Unity container, creates one
 * AddCompanyData model and builds the page view models, handing each the same model. Repair mode
 * shows one locked server-data page, while the normal flow runs four pages from start to company
 * summary. UpdatePagesVisibility later shows or hides pages by type against allPages.
 */
using DevExpress.Mvvm.POCO;
using Microsoft.Practices.Unity;
using PrilaDex.Administration.BusinessLayer.Models;
using PrilaDex.Administration.Interfaces;
using PrilaDex.Administration.Interfaces.Models;
using PrilaDex.App.Interfaces;
using PrilaDex.Common.Styles.Generic.Services;
using PrilaDex.Common.Styles.Generic.ViewModels;
using PrilaDex.Payroll.PersonalFiles.ApplicationLayer;
using PrilaDex.Payroll.PersonalFiles.BusinessLayer;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;

namespace PrilaDex.Payroll.PersonalFiles.ApplicationLayer.ViewModels
{
    public class AddDatabaseWindowViewModel : WizardViewModel
    {
        IUnityContainer container = null;
        /// <summary>
        /// Page types in the same order as the Pages built in Init. UpdatePagesVisibility walks
        /// this list, so a page added to one list must also be added to the other.
        /// </summary>
        protected List<Type> allPages = new List<Type>();
        private bool repairMode;

        public virtual AddCompanyData Model { get; set; }

        public AddDatabaseWindowViewModel() : this(null, null) { }
        public AddDatabaseWindowViewModel(IUnityContainer container) : this(null, container) { }
        public AddDatabaseWindowViewModel(ISageMessageBoxService sageMessageBoxService, IUnityContainer container) 
            : this(sageMessageBoxService, container, false) { }

        /// <summary>
        /// Init runs at the end of this constructor, so repairMode and container must be assigned
        /// before it.
        /// </summary>
        public AddDatabaseWindowViewModel(ISageMessageBoxService sageMessageBoxService, IUnityContainer container, bool repairMode)
            : base(sageMessageBoxService, container)
        {
            this.repairMode = repairMode;
            this.container = container;
            if (repairMode)
            {
                allPages.AddRange(new Type[] { typeof(AddDatabaseServerDataViewModel) });
                IsLeftPanelVisible = false;
            }
            else
             allPages.AddRange(new Type[] { typeof(AddDatabaseStartViewModel), typeof(AddDatabaseServerDataViewModel), typeof(AddDatabaseNamesViewModel), typeof(PrilaDex.Administration.ApplicationLayer.ViewModels.CompanySummaryViewModel) });
            Init();
        }

        public override string ProductName
        {
            get
            {
                return "";
            }
        }

        public override string ProductVersion
        {
            get
            {
                return "";
            }
        }

        protected override void Init()
        {
            // Both services are resolved before any page is built, and the configuration is passed
            // only to the summary page.
            var applicationInfo = container.Resolve<IApplicationInfo>();
            var addCompanyConfiguration = container.Resolve<IAddCompanyConfiguration>();

            Title = applicationInfo.ProductName;
            IsLeftPanelVisible = false;
            IsHeaderVisible = false;

            Model = new AddCompanyData
            {
                DServerDataModel = new PersonalFilesServerDataModel()
            };

            // Repair mode gives the model an empty company summary up front. It builds a single
            // server-data page with server and database editing disabled, flagged as visible and
            // as the first visible page.
            if (repairMode)
            {
                Model.DCompanySummaryModel = new CompanySummaryModel();
                Pages = new ObservableCollection<WizardPageViewModel>
            {
                ViewModelSource.Create(() => new AddDatabaseServerDataViewModel(container, SageMessageBoxService, Model, repairMode)
                {
                    DisableServerEditing = true,
                    DisableDatabaseEditing = true,
                    TitleString = "Konfiguracja połączenia z bazą e-Teczki",
                    IsVisible = true,
                    IsFirstVisiblePage = true
                })
            };
            }
            else
                Pages = new ObservableCollection<WizardPageViewModel>
            {
                ViewModelSource.Create(() => new AddDatabaseStartViewModel(SageMessageBoxService, Model)),
                ViewModelSource.Create(() => new AddDatabaseServerDataViewModel(container, SageMessageBoxService, Model, repairMode)),
                ViewModelSource.Create(() => new AddDatabaseNamesViewModel(SageMessageBoxService, Model, container)),
                ViewModelSource.Create(() => new PrilaDex.Administration.ApplicationLayer.ViewModels.CompanySummaryViewModel(SageMessageBoxService, addCompanyConfiguration, Model){ BackButtonVisibility = false})
            };

            base.Init();
        }

        /// <summary>
        /// Acts only when data is exactly a List&lt;Type&gt;, so null or any other type is ignored.
        /// It then turns the side panel and header on and passes each allPages type to show,
        /// together with whether the list contains it. Example: a list holding only the server-data
        /// type gives show(start,false), show(server,true), show(names,false), show(summary,false).
        /// </summary>
        protected override void UpdatePagesVisibility(object data, Action<Type, bool> show)
        {
            if (data == null)
                return;

            if (data.GetType() != typeof(List<Type>))
                return;

            IsLeftPanelVisible = true;
            IsHeaderVisible = true;

            allPages.ForEach(p => show(p, (data as List<Type>).Contains(p)));
        }

    }
}
