/*
 * Drives the first page of the add-company wizard, which offers two radio choices: create a new
 * database or connect to an existing one. The constructor builds the choices, attaches a new
 * PersonalFilesServerDataModel to the shared AddCompanyData and hides the back button. Selecting
 * an item keeps a single choice checked, and going next is allowed only while one is checked.
 * DoGoNext turns the checked choice into a page list, wizard title, close-confirmation text and
 * ServerDataType. It also resets CompanyDataList so the later pages and the summary start from the
 * server data model.
 */
namespace PrilaDex.Payroll.PersonalFiles.ApplicationLayer.ViewModels
{
    using PrilaDex.Administration.ApplicationLayer.ViewModels;
    using PrilaDex.Administration.BusinessLayer.Models;
    using PrilaDex.Administration.Interfaces;
    using PrilaDex.Administration.Interfaces.Models;
    using PrilaDex.Common.Styles.Generic.Services;
    using PrilaDex.Common.Styles.Generic.ViewModels;
    using PrilaDex.Common.Styles.Generic.Wrappers;
    using PrilaDex.Payroll.Common.ApplicationLayer.PersonalFiles;
    using PrilaDex.Payroll.PersonalFiles.BusinessLayer;
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using System.Windows.Media;

    public class AddDatabaseStartViewModel : WizardPageViewModel
    {

        /// <summary>
        /// Create flow: server data page, then summary; no database list page is needed because a
        /// new database is named on the server page.
        /// </summary>
        List<Type> NewDatabasePages = new List<Type>()
        {
            typeof(AddDatabaseServerDataViewModel),
            typeof(CompanySummaryViewModel) };

        /// <summary>
        /// Connect flow adds the database-names page between server data and summary.
        /// </summary>
        List<Type> DatabasePages = new List<Type>()
        {
            typeof(AddDatabaseServerDataViewModel),
            typeof(AddDatabaseNamesViewModel),
            typeof(CompanySummaryViewModel)
        };

        /// <summary>
        /// Replaces any existing DServerDataModel on data, so each run of the wizard starts with
        /// blank server details.
        /// </summary>
        public AddDatabaseStartViewModel(ISageMessageBoxService sageMessageBoxService, AddCompanyData data)
            : base(sageMessageBoxService, true)
        {
            Buttons = CreateRadioButtonsDefinition();
            Model = data;
            data.DServerDataModel = new PersonalFilesServerDataModel();
            BackButtonVisibility = false;

        }

        /// <summary>
        /// Leaves Buttons and Model unset; CanGoNext is then false and DoGoNext changes nothing.
        /// </summary>
        public AddDatabaseStartViewModel(ISageMessageBoxService sageMessageBoxService, bool isVisible = true)
            : base(sageMessageBoxService, isVisible)
        {
        }

        #region Methods
        /// <summary>
        /// DoGoNext must run first so the page list matches the current choice before the wizard
        /// advances.
        /// </summary>
        public void CompanyStartDoubleClick()
        {
            DoGoNext();
            GoToNextPage();
        }
        public override bool? CanClose => true;

        public AddCompanyData Model { get; private set; }

        public override bool CanGoBack => false;

        /// <summary>
        /// Example: if SelectedItem is cleared, every button is unchecked and this returns false,
        /// disabling next.
        /// </summary>
        public override bool CanGoNext
        {
            get
            {
                if (Buttons != null && Buttons.Count > 0)
                {
                    return Buttons.Any(x => x.IsChecked == true);
                }
                return false;
            }
        }

        public override bool CanCancel => true;
        #endregion #Methods

        #region Properties
        public override string Title => string.Empty;

        public List<RadioButtonDefinition> Buttons { get; private set; }
        #endregion

        /// <summary>
        /// UpdatePagesVisibility runs first. CompanyDataList is then emptied and refilled with the
        /// server data model, once, when the list contains the server data page, which both flows
        /// do.
        /// </summary>
        private void LoadPages(List<Type> pages)
        {
            UpdatePagesVisibility(pages);
            Model.CompanyDataList.Clear();
            pages.ForEach(p =>
            {
                if (p == typeof(AddDatabaseServerDataViewModel))
                    Model.CompanyDataList.Add(Model.DServerDataModel);

            });
        }
        /// <summary>
        /// Always returns true; an unknown operation leaves pages, title and ServerDataType as they
        /// were.
        /// </summary>
        public override bool DoGoNext()
        {

            if (Buttons != null && Buttons.Count > 0)
            {
                // Takes the first checked button's operation; OnSelectedItemChanged keeps at most
                // one checked.
                var operation = Buttons.Where(x => x.IsChecked == true).Select(x => x.Operation).FirstOrDefault();
                SelectPages(operation);
            }
            return true;
        }

        /// <summary>
        /// New database starts checked, so CanGoNext is true on first display.
        /// </summary>
        private List<RadioButtonDefinition> CreateRadioButtonsDefinition()
        {
            var rbuttonList = new List<RadioButtonDefinition>()
            {
                new RadioButtonDefinition()
                {
                        Description = PersonalFilesResources.AddDatabaseStartNewDatabaseCreateDescription,
                        Background = new SolidColorBrush(Color.FromRgb(56,199,42)),
                        Header = PersonalFilesResources.AddDatabaseStartNewDatabaseCreate,
                        IsChecked=true,
                        Operation=OperationType.AddDatebase
                },

                new RadioButtonDefinition()
                {
                        Description = PersonalFilesResources.AddDatabaseStartDatabaseConnectDescription,
                        Background = new SolidColorBrush(Color.FromRgb(151,152,146)),
                        Header = PersonalFilesResources.AddDatabaseStartDatabaseConnect,
                        IsChecked=false,
                        Operation=OperationType.OpenDatabase
                }
            };

            // Each plain definition is swapped for an instance created through DevExpress
            // ViewModelSource, copying all five values, so the list holds the generated POCO type.
            for (int i = 0; i < rbuttonList.Count; i++)
            {
                var r = DevExpress.Mvvm.POCO.ViewModelSource.Create<RadioButtonDefinition>();
                r.Description = rbuttonList[i].Description;
                r.Background = rbuttonList[i].Background;
                r.Header = rbuttonList[i].Header;
                r.IsChecked = rbuttonList[i].IsChecked;
                r.Operation = rbuttonList[i].Operation;
                rbuttonList[i] = r;
            }

            return rbuttonList;
        }

        public virtual object SelectedItem { get; set; }
        /// <summary>
        /// Called by DevExpress POCO when the virtual SelectedItem changes. It unchecks all
        /// buttons, then checks the selected definition, so a null selection leaves none checked.
        /// </summary>
        public void OnSelectedItemChanged()
        {

            foreach (var button in Buttons)
            {
                button.IsChecked = false;
            }

            if (SelectedItem != null)
            {
                (SelectedItem as RadioButtonDefinition).IsChecked = true;
            }
        }

        /// <summary>
        /// Each case passes its page list and title plus a close message built from two resource
        /// strings joined by a newline.
        /// </summary>
        private void SelectPages(OperationType operation)
        {
            switch (operation)
            {
                case OperationType.AddDatebase:
                    SetPages(NewDatabasePages, Administration.ApplicationLayer.Properties.Resources.NewCompany, Administration.ApplicationLayer.Properties.Resources.CancelCreateNewQuestion + "\n" + Administration.ApplicationLayer.Properties.Resources.ConfirmCloseText, ServerDataType.Create);
                    break;
                case OperationType.OpenDatabase:
                    SetPages(DatabasePages, Administration.ApplicationLayer.Properties.Resources.CompanyAdd, Administration.ApplicationLayer.Properties.Resources.CancelAddNewQuestion + "\n" + Administration.ApplicationLayer.Properties.Resources.ConfirmCloseText, ServerDataType.Open);
                    break;
                default:
                    break;
            }
        }
        private void SetPages(List<Type> pages, string title, string closeText, ServerDataType type)
        {
            LoadPages(pages);
            SetHeaderTitle(title);
            SetConfirmCloseText(closeText);
            // Set last; the server data page later reads this to choose between creating and only
            // validating.
            Model.DServerDataModel.ServerDataType = type;

        }
    }
}
