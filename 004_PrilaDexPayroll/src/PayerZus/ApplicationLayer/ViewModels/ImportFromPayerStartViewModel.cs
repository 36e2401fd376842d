/*
 * The first wizard page lets the user choose the payer database engine, MS SQL or Access, from two
 * radio-button definitions. The MS SQL option starts checked, so Next is available at once. On
 * Next, DoGoNext reads the checked option, records the engine in the shared import data model and
 * gives the base wizard the four pages that follow: a server page for that engine, then the payer
 * list, the employee list and the summary. Selecting an item clears every button and checks only
 * the selected one, so at most one operation is active.
 */
namespace PrilaDex.Payroll.PayerZus.ApplicationLayer.ViewModels
{
    using DevExpress.Mvvm.POCO;
    using PrilaDex.Common.Styles.Generic.Services;
    using PrilaDex.Common.Styles.Generic.ViewModels;
    using PrilaDex.Payroll.ApplicationLayer;
    using PrilaDex.Payroll.Common.ApplicationLayer.PayerZus.ViewModels;
    using PrilaDex.Payroll.PayerZus.Interfaces;
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using System.Windows.Media;

    public class ImportFromPayerStartViewModel : WizardPageViewModel
    {
        #region Constructors

        /// <summary>
        /// The buttons are built before anything reads CanGoNext. Back is hidden here, and
        /// CanGoBack is always false.
        /// </summary>
        public ImportFromPayerStartViewModel(ISageMessageBoxService sageMessageBoxService, IImportFromPayerData data)
            : base(sageMessageBoxService, true)
        {
            this.Buttons = this.CreateRadioButtonsDefinition();
            this.Model = data;
            this.BackButtonVisibility = false;
        }

        #endregion Constructors

        #region Pages
        /// <summary>
        /// The two sequences differ only in their first page, which collects connection data for
        /// the chosen engine.
        /// </summary>
        private List<Type> MsSqlPages = new List<Type>()
            {
                typeof(ServerMSSQLDataPayerViewModel),
                typeof(PayerListViewModel),
                typeof(EmployeesListViewModel),
                typeof(ImportFromPayerSummaryViewModel),
            };

        private List<Type> AccessPages = new List<Type>()
            {
                typeof(ServerAccessDataPayerViewModel),
                typeof(PayerListViewModel),
                typeof(EmployeesListViewModel),
                typeof(ImportFromPayerSummaryViewModel),
            };
        #endregion

        #region Constructors

        /// <summary>
        /// This overload leaves Buttons and Model null, so CanGoNext is false and DoGoNext selects
        /// no pages.
        /// </summary>
        public ImportFromPayerStartViewModel(ISageMessageBoxService sageMessageBoxService, bool isVisible = true)
           : base(sageMessageBoxService, isVisible)
        {
        }
        #endregion

        #region Commands

        /// <summary>
        /// DoGoNext runs first so that SelectPages has set the page list before GoToNextPage is
        /// called.
        /// </summary>
        public void CompanyStartDoubleClick()
        {
            this.DoGoNext();
            this.GoToNextPage();
        }
        #endregion

        #region Methods

        #region Model

        public IImportFromPayerData Model { get; private set; }
        #endregion

        #region Buttons Methods
        public override bool CanCancel
        {
            get
            {
                // Może anulować, zawsze
                return true;
            }
        }

        public override bool? CanClose => true;

        public override bool CanGoBack => false;

        public override bool CanGoNext
        {
            get
            {
                // True when at least one button is checked; with no buttons, or none checked, Next
                // stays disabled.
                if (this.Buttons != null && this.Buttons.Count > 0)
                {
                    return this.Buttons.Any(x => x.IsChecked);
                }

                return false;
            }
        }

        public override string Title
        {
            get
            {
                return string.Empty;
            }
        }
        #endregion

        #region Radio buttons

        /// <summary>
        /// Lista buttonów
        /// </summary>
        public List<RadioButtonDefinition<ImportOperationType>> Buttons { get; private set; }

        #region Radio buttons operations

        /// <summary>
        /// Always returns true. If no button is checked, FirstOrDefault gives the enum's default
        /// value, and SelectPages changes anything only when that value matches one of its two
        /// cases.
        /// </summary>
        public override bool DoGoNext()
        {
            // Jeżeli mamy buttony
            if (this.Buttons != null && this.Buttons.Count > 0)
            {
                // Znajdujemy aktywny
                ImportOperationType operation = this.Buttons.Where(x => x.IsChecked).Select(x => x.Operation).FirstOrDefault();
                // Wybieramy zależnie od buttona
                this.SelectPages(operation);
            }

            return true;
        }

        #endregion

        #region UI

        /// <summary>
        /// Tworzenie buttonów
        /// </summary>
        private List<RadioButtonDefinition<ImportOperationType>> CreateRadioButtonsDefinition()
        {
            // Definicja buttonów
            List<RadioButtonDefinition<ImportOperationType>> buttons = new List<RadioButtonDefinition<ImportOperationType>>()
            {
                new RadioButtonDefinition<ImportOperationType>()
                {
                    Background = new SolidColorBrush(Color.FromRgb(56, 199, 42)),
                    Header = PayerResource.ImportFromPayerStartMsSqlConnection,
                    IsChecked = true,
                    Operation = ImportOperationType.MsSqlConnection,
                },
                new RadioButtonDefinition<ImportOperationType>()
                {
                    Background = new SolidColorBrush(Color.FromRgb(0, 164, 207)),
                    Header = PayerResource.ImportFromPayerStartAccessConnection,
                    IsChecked = false,
                    Operation = ImportOperationType.AccessConnection,
                }
            };

            // Each plain definition serves only as a template. It is replaced by an instance
            // created through DevExpress ViewModelSource.Create, which can add change notification
            // to virtual properties, with every field copied across.
            for (int i = 0; i < buttons.Count; i++)
            {
                RadioButtonDefinition<ImportOperationType> vm = ViewModelSource.Create(() => new RadioButtonDefinition<ImportOperationType>());
                vm.Description = buttons[i].Description;
                vm.Background = buttons[i].Background;
                vm.Header = buttons[i].Header;
                vm.IsChecked = buttons[i].IsChecked;
                vm.Operation = buttons[i].Operation;

                buttons[i] = vm;
            }

            return buttons;
        }

        #region Selected item
        /// <summary>
        /// Virtual, so that a DevExpress POCO proxy calls OnSelectedItemChanged whenever the value
        /// changes.
        /// </summary>
        public virtual object SelectedItem { get; set; }

        /// <summary>
        /// Clearing all buttons first leaves only the clicked one checked. A null selection leaves
        /// none checked, which disables Next.
        /// </summary>
        public void OnSelectedItemChanged()
        {
            // Resetujemy wszystko
            foreach (var button in this.Buttons)
            {
                button.IsChecked = false;
            }
            // Tylko wybrany jest ustawiany
            if (this.SelectedItem != null)
            {
                (this.SelectedItem as RadioButtonDefinition<ImportOperationType>).IsChecked = true;
            }
        }
        #endregion

        #region Pages

        /// <summary>
        /// Records the engine on the shared model before the page list is set. Any other operation
        /// value leaves both the model and the pages unchanged.
        /// </summary>
        private void SelectPages(ImportOperationType operation)
        {
            switch (operation)
            {
                case ImportOperationType.MsSqlConnection:
                    this.Model.IsMSSQLEngine = true;
                    this.SetPages(this.MsSqlPages, "");
                    break;
                case ImportOperationType.AccessConnection:
                    this.Model.IsMSSQLEngine = false;
                    this.SetPages(this.AccessPages, "");
                    break;
            }
        }

        /// <summary>
        /// Applies the page list, an empty header title and the confirm-close text through base
        /// class methods, in that order.
        /// </summary>
        private void SetPages(List<Type> pages, string title)
        {
            this.UpdatePagesVisibility(pages);
            this.SetHeaderTitle(title);
            this.SetConfirmCloseText(PayerResource.ConfirmCloseText);
        }
        #endregion
        #endregion

        #endregion

        #endregion Methods
    }
}
