/*
 * Backs the wizard page where the user chooses the payer to import from and, for an MSSQL source,
 * the database. On initialization it reads the engine and the database list from the shared import
 * model, opens a connection through the payer connection service and loads the payers,
 * preselecting one whose identifiers match the company's data. Changing the database reconnects
 * and reloads; changing the payer revalidates and refreshes the read-only payer fields. The Next
 * check compares the payer that Save writes into the model with the company data and asks whether
 * to continue on a mismatch. It then loads that payer's insured persons into the model.
 */
using System;
using PrilaDex.Common.Styles.Generic.ViewModels;
using PrilaDex.Payroll.Common.ApplicationLayer.PayerZus.ViewModels;
using DevExpress.Mvvm;
using DevExpress.Mvvm.POCO;
using PrilaDex.Common.Styles.Generic.Validations;
using System.Linq;
using PrilaDex.Payroll.PayerZus.Interfaces;
using PrilaDex.Common.Styles.Generic.Services;
using DevExpress.Mvvm.DataAnnotations;
using PrilaDex.Company.Interfaces.Services;
using PrilaDex.Company.Interfaces.DTO;
using System.Windows;

namespace PrilaDex.Payroll.PayerZus.ApplicationLayer.ViewModels
{
    /// <summary>
    /// Wizard page before choose insured person
    /// </summary>
    [POCOViewModel(ImplementIDataErrorInfo = true)]
    public class PayerListViewModel : WizardPageViewModel
    {
        /// <summary>
        /// Used only to ask whether to continue when the payer does not match the company data.
        /// </summary>
        private readonly ISageMessageBoxService sageMessageBoxService;
        private string infoString = string.Empty;
        private string titleString = string.Empty;
        private string tooltipString = string.Empty;

        /// <summary>
        /// Constructor
        /// </summary>
        public PayerListViewModel(ISageMessageBoxService sageMessageBoxService,
            IImportFromPayerData data,
            IPayerConnectionService payerConnectionService, 
            ICompanyDataService companyDataService) : base(sageMessageBoxService, false)
        {
            Model = data;
            IsMSSQLEngine = data.IsMSSQLEngine;
            DatabasesName = new System.Collections.ObjectModel.ObservableCollection<string>();
            PayersList = new System.Collections.ObjectModel.ObservableCollection<IFirmPayerData>();
            PayerConnectionService = payerConnectionService;
            this.sageMessageBoxService = sageMessageBoxService;
            // Company data is read once here. CheckValidDataFirm and the payer preselection
            // compare against this snapshot and treat null as no match.
            CompanyData = companyDataService.GetCompanyData();
            BackButtonVisibility = true;
        }

        private CompanyData CompanyData { get; set; }

        private IImportFromPayerData Model { get; set; }

        /// <summary>
        /// Databases names
        /// </summary>
        public virtual System.Collections.ObjectModel.ObservableCollection<string> DatabasesName { get; set; }

        /// <summary>
        /// Selected Database
        /// </summary>
        [ValidationByPropertyAttribute]
        public virtual string SelectedDatabase { get; set; }

        /// <summary>
        /// Database error message
        /// </summary>
        public virtual string SelectedDatabaseError { get; set; }

        /// <summary>
        /// Payers list
        /// </summary>
        public virtual System.Collections.ObjectModel.ObservableCollection<IFirmPayerData> PayersList { get; set; }

        /// <summary>
        /// Selected Payer
        /// </summary>
        [ValidationByPropertyAttribute]
        public virtual IFirmPayerData SelectedPayer { get; set; }

        /// <summary>
        /// Payer error message
        /// </summary>
        public virtual string SelectedPayerError { get; set; }

        /// <summary>
        /// Service connection to dataBase
        /// </summary>
        private IPayerConnectionService PayerConnectionService { get; set; }

        /// <summary>
        /// Is MSSQL Engine
        /// </summary>
        public virtual bool IsMSSQLEngine { get; set; }

        /// <summary>
        /// Wait form
        /// </summary>
        public virtual bool ShowWaitForm { get; set; }

        /// <summary>
        /// Company data
        /// </summary>
        public virtual string PayerName { get; set; }
        public virtual string PayerNIP { get; set; }
        public virtual string PayerRegon { get; set; }
        public virtual string PayerPESEL { get; set; }
        public virtual string PayerFirstName { get; set; }
        public virtual string PayerSurnameName { get; set; }
        /// <summary>
        /// Shown while the Next check runs in the background.
        /// </summary>
        protected virtual string Msg
        {
            get
            {
                return "Pobieranie danych";
            }
        }

        /// <summary>
        /// Title strting message
        /// </summary>
        public virtual string TitleString
        {
            get
            {
                return titleString;
            }
            set
            {
                titleString = value;
            }
        }

        /// <summary>
        /// Information sting on top of page
        /// </summary>
        public virtual string InfoString
        {
            get
            {
                return infoString;
            }
            private set
            {
                infoString = value;
            }
        }

        /// <summary>
        /// Question button tooltip string
        /// </summary>
        public virtual string TooltipString
        {
            get
            {
                return tooltipString;
            }
            private set
            {
                tooltipString = value;
            }
        }

        /// <summary>
        /// Fixed width field
        /// </summary>
        public virtual int FixedFieldWidth
        {
            get
            {
                return 330;
            }
        }

        /// <summary>
        /// Minimal width settings field
        /// </summary>
        public virtual int MinAddSettingsColWidth
        {
            get
            {
                return 240;
            }
        }

        /// <summary>
        /// Width first column
        /// </summary>
        public virtual int FirstColumnWidth
        {
            get
            {
                return 89;
            }
        }

        /// <summary>
        /// Validation Payer Property
        /// </summary>
        /// <returns>Is error</returns>
        protected virtual bool PayerErrorValidate()
        {
            // Returns true when no payer is chosen; raising the change for SelectedPayer lets the
            // bound field re-read its error.
            bool isError = SelectedPayer == null;
            SelectedPayerError = isError ? PayerResource.PayerNotSet : string.Empty;
            this.RaisePropertyChanged(x => x.SelectedPayer);
            return isError;
        }

        /// <summary>
        /// Validation Database Property
        /// </summary>
        protected virtual void DataBaseErrorValidate()
        {
            // Only an MSSQL source has a database to choose; for Access the database error is left
            // untouched.
            if (IsMSSQLEngine)
            {
                bool isError = string.IsNullOrEmpty(SelectedDatabase);
                SelectedDatabaseError = isError ? PayerResource.DatabaseNotSet : string.Empty;
                this.RaisePropertyChanged(x => x.SelectedDatabase);
            }
        }

        public override void ValidateProperties()
        {
            DataBaseErrorValidate();
            PayerErrorValidate();
        }

        /// <summary>
        /// Cancel enabled
        /// </summary>
        public override bool CanCancel
        {
            get
            {
                return true;
            }
        }

        /// <summary>
        /// Close page
        /// </summary>
        public override bool? CanClose
        {
            get
            {
                return base.CanClose;
            }
        }

        /// <summary>
        /// Window title
        /// </summary>
        public override string Title
        {
            get
            {
                return PayerResource.ChoosePayer;
            }
        }

        /// <summary>
        /// Can back
        /// </summary>
        public override bool CanGoBack
        {
            get
            {
                return true;
            }
        }

        /// <summary>
        /// Init window
        /// </summary>
        protected override void Initialize()
        {
            // Re-read on every Initialize because the shared model's engine can differ from the
            // value captured in the constructor.
            IsMSSQLEngine = Model.IsMSSQLEngine;
            ValidationByPropertyAttribute.ClearAllErrors(this);
            // While ShowWaitForm is false, payer loading during initialization runs synchronously,
            // including loading started through the database-change callback. It is set to true at
            // the end so later database changes load under the wait form.
            ShowWaitForm = false;
            if (IsMSSQLEngine)
            {
                // An empty database list makes First() below throw InvalidOperationException, so
                // this branch requires at least one database.
                DatabasesName = new System.Collections.ObjectModel.ObservableCollection<string>(Model.ListDatabaseAndPayer.ListDatabases);
                // A missing or unknown selection falls back to the first database. A selection
                // still in the list is kept, since the lookup below finds the same string.
                if (SelectedDatabase == null || !DatabasesName.Contains(SelectedDatabase))
                {
                    // When the value changes, assigning SelectedDatabase triggers
                    // OnSelectedDatabaseChanged through the POCO naming convention. That callback
                    // connects and loads payers before the explicit calls further down repeat the
                    // work.
                    SelectedDatabase = DatabasesName.First();
                }
                else
                {
                    var el = DatabasesName.Where(x => x == SelectedDatabase);
                    if (el != null && el.Count() > 0 && el.First() != null)
                    {
                        SelectedDatabase = el.First();
                    }
                    else
                    {
                        SelectedDatabase = null;
                    }
                }
                // The chosen database goes into the MSSQL connection data before SetNewConnection
                // opens it.
                Model.MSSQLConnectionData.DatabaseName = SelectedDatabase;
            }
            TitleString = PayerResource.ChoosePayer;
            InfoString = string.Empty;
            TooltipString = string.Empty;
            // The connection must be created before SetAvailablePayer, which reads the payers
            // through it.
            SetNewConnection();
            SetAvailablePayer();
            ShowWaitForm = true;
        }

        /// <summary>
        /// Save in model data
        /// </summary>
        protected override void Save()
        {
            // The payer goes into the shared model, where CheckValidDataFirm and
            // GetEmployeesListFromCompany read it instead of SelectedPayer.
            Model.ListDatabaseAndPayer.PayersZus = SelectedPayer;
            base.Save();
        }

        /// <summary>
        /// Next button click
        /// </summary>
        /// <param name="func">Methot to next page</param>
        /// <param name="msg">Loading msg</param>
        protected override void NextBackgroundOperation(ref Func<bool> func, ref string msg)
        {
            // The base class receives the wait message and the check to run when Next is pressed.
            msg = Msg;
            func = () => Func();
        }

        /// <summary>
        /// Next button operation
        /// </summary>
        /// <returns>Can go to next page</returns>
        protected virtual bool Func()
        {
            // A refused company mismatch stops here with false; otherwise the result of loading
            // the insured persons decides.
            var isValid = false;
            if(!CheckValidDataFirm())
            {
                return isValid;
            }
            return GetEmployeesListFromCompany();
        }

        private bool CheckValidDataFirm()
        {
            var isValid = false;
            // Without company data there is nothing to compare, so the check fails without asking
            // the user.
            if (CompanyData == null)
            {
                return isValid;
            }

            // Type F compares NIP and PESEL; any other type, not only P, must match NIP, REGON and
            // Name. For example, a type P payer with equal NIP and REGON but a different Name
            // fails and leads to the question below.
            if (string.Equals(Model.ListDatabaseAndPayer.PayersZus.PayerType, "F"))
            {
                if (CompanyData.Nip == Model.ListDatabaseAndPayer.PayersZus.NIP && CompanyData.Pesel == Model.ListDatabaseAndPayer.PayersZus.PESEL)
                {
                    isValid = true;
                }
            }
            else
            {
                if (CompanyData.Nip == Model.ListDatabaseAndPayer.PayersZus.NIP && CompanyData.Regon == Model.ListDatabaseAndPayer.PayersZus.REGON && CompanyData.Name == Model.ListDatabaseAndPayer.PayersZus.Name)
                {
                    isValid = true;
                }
            }

            if(!isValid)
            {
                // The question defaults to Yes. Answering Yes accepts the mismatch and returns
                // true; any other answer returns false.
                if(sageMessageBoxService.ShowQuestionWarning("Uwaga. Dane firmy w programie Płatnik nie są zgodne\nz danymi w Zefiro Kadry i Płace.\nCzy kontynuować?", System.Windows.MessageBoxResult.Yes) == MessageBoxResult.Yes)
                {
                    return true;
                }
                return false;
            }
            return true;
        }

        /// <summary>
        /// Get employees list from company
        /// </summary>
        /// <returns>Is valid</returns>
        protected virtual bool GetEmployeesListFromCompany()
        {
            var errorResult = 0;

            // Insured persons are read for the payer's ID_Platnik and stored in the shared model.
            // errorResult is never changed, so the method returns true whenever the service call
            // returns.
            Model.InsuredPersonsIdentData = PayerConnectionService.GetInsuredPersonIdentsData(Model.ListDatabaseAndPayer.PayersZus.ID_Platnik);
            return errorResult == 0;
        }

        /// <summary>
        /// Set new connection
        /// </summary>
        private void SetNewConnection()
        {
            // Without a service nothing is opened; otherwise IsMSSQLEngine chooses between the
            // MSSQL and the Access connection data.
            if (PayerConnectionService == null)
            {
                return;
            }
            if (IsMSSQLEngine)
            {
                PayerConnectionService.CreateConnection(Model.MSSQLConnectionData);
            }
            else
            {
                PayerConnectionService.CreateConnection(Model.AccessConnectionData);
            }
        }

        /// <summary>
        /// Set available Payer
        /// </summary>
        private void SetAvailablePayer()
        {
            // Clearing the selection fires OnSelectedPayerChanged, which sets the payer-missing
            // error and empties the shown fields until loading picks a payer.
            SelectedPayer = null;
            Action setWizard = new Action(() =>
            {
                if (PayerConnectionService != null)
                {
                    var data = PayerConnectionService.GetFirmPayerData();
                    // When the service returns null, the previous PayersList stays and
                    // SelectedPayer stays null.
                    if (data != null)
                    {
                        var selectedName = string.Empty;
                        if (SelectedPayer != null)
                        {
                            selectedName = SelectedPayer.ShortName;
                        }
                        // Payers are ordered by ShortName, so any fallback to First() picks the
                        // alphabetically first payer.
                        var orderedList = data.OrderBy(x => x.ShortName);
                        PayersList = new System.Collections.ObjectModel.ObservableCollection<IFirmPayerData>(orderedList);
                        // Because SelectedPayer was cleared when loading began, selectedName is
                        // normally empty here, so a non-empty list takes this preselection branch.
                        if ((SelectedPayer == null && string.IsNullOrEmpty(selectedName) || !PayersList.Select(x => x.ShortName).Contains(selectedName)) && PayersList != null && PayersList.Count > 0)
                        {
                            // selected pierwszy z nip firmy
                            var firstNip = PayersList.Where(x => CompanyData != null && (x.PayerType == "F" && CompanyData.Nip == x.NIP && CompanyData.Pesel == x.PESEL || x.PayerType == "P" && CompanyData.Nip == x.NIP && CompanyData.Regon == x.REGON && CompanyData.Name == x.Name));
                            // firstNip holds type F payers matching the company's NIP and PESEL
                            // and type P payers matching NIP, REGON and Name. With payer A (type
                            // P, other NIP) and payer B (type F, NIP and PESEL equal to the
                            // company's), B is chosen; if neither matched, A would be chosen as
                            // first by ShortName.
                            if (firstNip != null && firstNip.Count() > 0 && firstNip.First() != null)
                            {
                                SelectedPayer = firstNip.First();
                            }
                            else
                            {
                                SelectedPayer = PayersList.First();
                            }
                        }
                        else
                        {
                            // This branch is also reached when the list is empty; no payer then
                            // has the name, so the selection becomes null.
                            var el = PayersList.Where(x => x.ShortName == selectedName);
                            if (el != null && el.Count() > 0 && el.First() != null)
                            {
                                SelectedPayer = el.First();
                            }
                            else
                            {
                                SelectedPayer = null;
                            }
                        }
                    }
                }
                else
                {
                    PayersList = new System.Collections.ObjectModel.ObservableCollection<IFirmPayerData>();
                    SelectedPayer = null;
                }
                // Runs in every branch, so the displayed payer fields follow SelectedPayer after
                // each load.
                SetPayerDataShowing();
            });

            // An MSSQL source with no database chosen loads nothing; the payer stays null and the
            // list keeps its previous contents.
            if (string.IsNullOrEmpty(SelectedDatabase) && IsMSSQLEngine)
            {
                return;
            }

            // During Initialize this is false, so loading runs inline; afterwards it runs as a
            // long operation with the payer-list loading message.
            if (ShowWaitForm)
            {
                StartLongOperation(PayerResource.PayerListLoading, setWizard);
            }
            else
            {
                setWizard();
            }
        }

        private void SetPayerDataShowing()
        {
            if (SelectedPayer != null)
            {
                PayerName = SelectedPayer.Name;
                PayerNIP = SelectedPayer.NIP;
                PayerRegon = SelectedPayer.REGON;
                PayerPESEL = SelectedPayer.PESEL;
                PayerFirstName = SelectedPayer.FirstName;
                PayerSurnameName = SelectedPayer.Surname;
            }
            else
            {
                // The chained assignment sets all six display fields to empty strings.
                PayerName = 
                PayerNIP = 
                PayerRegon = 
                PayerPESEL = 
                PayerFirstName = 
                PayerSurnameName = string.Empty;
            }
        }


        // nie usuwać
        protected virtual void OnSelectedDatabaseChanged()
        {
            // POCO calls this by its name when SelectedDatabase changes, so it has no direct
            // callers. A null or empty value leaves the connection and the list as they are.
            if (!string.IsNullOrEmpty(SelectedDatabase))
            {
                Model.MSSQLConnectionData.DatabaseName = SelectedDatabase;
                SetNewConnection();
                SetAvailablePayer();
            }
        }

        protected virtual void OnSelectedPayerChanged()
        {
            // POCO calls this the same way when SelectedPayer changes. A null payer sets the
            // PayerNotSet error and empties the shown fields.
            PayerErrorValidate();
            SetPayerDataShowing();
        }
    }
}
