/*
 * A wizard page lists the insured persons from the payer data model, lets the user pick some, and
 * imports the picked ones in packs of 100. The constructor checks the licence first, because the
 * trial flag decides both the tooltip listing the imported fields and whether addresses are
 * imported. Initialize fills the list from DataModel and selects every person, so Next is
 * available whenever the list is not empty. Next runs ImportEmployeesToKiP in the background. It
 * fetches full person data through the connection service, saves it through the import manager,
 * and writes failure details and counts back into DataModel.
 */
namespace PrilaDex.Payroll.PayerZus.ApplicationLayer.ViewModels
{
    using DevExpress.Mvvm.POCO;
    using PrilaDex.Common.Styles.Generic.Services;
    using PrilaDex.Common.Styles.Generic.ViewModels;
    using PrilaDex.OnlineLicencing.Interfaces;
    using PrilaDex.Payroll.Common.ApplicationLayer.PayerZus.ViewModels;
    using PrilaDex.Payroll.PayerZus.Interfaces;
    using PrilaDex.Payroll.PayerZus.Interfaces.InsuredPerson;
    using System;
    using System.Collections.ObjectModel;
    using System.Collections.Generic;
    using System.Linq;
    using System.Text;

    public class EmployeesListViewModel : WizardPageViewModel
    {
        /// <summary>
        /// Resolved through the DevExpress POCO service lookup each time the property is read;
        /// nothing is stored on the page.
        /// </summary>
        public IGridControlSafeUpdateService GridSafeUpdateService => this.GetService<IGridControlSafeUpdateService>();

        protected IPayerConnectionService connectionService;
        protected IImportFromPayerZusManager ImportFromPayerZusManager { get; set; }

        public override string Title => "Lista pracowników";
        #region Properties
        public IImportFromPayerData DataModel { get; }
        /// <summary>
        /// These are virtual so that, when the page is created through DevExpress ViewModelSource,
        /// they raise change notifications for the bound view.
        /// </summary>
        public virtual System.Collections.ObjectModel.ObservableCollection<IInsuredPersonIdentData> EmpolyeesList { get; set; }
        public virtual System.Collections.ObjectModel.ObservableCollection<IInsuredPersonIdentData> SelectedEmpolyees { get; set; }
        public virtual string TitleString { get; set; }
        public virtual string TooltipString { get; set; }
        /// <summary>
        /// These import flags go unchanged to GetInsuredPersons for every pack. The constructor
        /// sets only AdressesData, so insurance and family data stay false unless something else
        /// sets them.
        /// </summary>
        public virtual bool InsuranceData { get; set; }
        public virtual bool FamilyData { get; set; }
        public virtual bool AdressesData { get; set; }
        public virtual bool IsTrial { get; set; }

        /// <summary>
        /// Stays null except while ImportEmployeesToKiP runs, when it is false. CanClose returns it
        /// as is.
        /// </summary>
        private bool? canClose = null;

        public override bool? CanClose
        {
            get { return this.canClose; }
        }

        #endregion Properties
        #region Constructors

        /// <summary>
        /// Konstruktor
        /// </summary>
        /// <param name="sageMessageBoxService">Okienko komunikatu</param>
        /// <param name="dataModel">Model danych</param>
        /// <param name="payerConnectionService">Serwis połączeń i operacji w Płatniku</param>
        public EmployeesListViewModel(ISageMessageBoxService sageMessageBoxService, IImportFromPayerData dataModel, IImportFromPayerZusManager importFromPayerZusManager, IPayerConnectionService payerConnectionService, ILicencingManager licencingManager)
            : base(sageMessageBoxService, true)
        {
            DataModel = dataModel;
            ImportFromPayerZusManager = importFromPayerZusManager;
            this.connectionService = payerConnectionService;

            // Must run before the tooltip text and AdressesData are built, since both read
            // IsTrial.
            this.CheckLicenceType(licencingManager);

            StringBuilder sb = new StringBuilder();
            // A trial licence imports a shorter set of basic fields, and the tooltip lists exactly
            // the fields that will be imported.
            if (this.IsTrial)
            {
                sb.AppendLine("Dane podstawowe, które zostaną zaimportowane z Płatnika:");
                sb.AppendLine("- Nazwisko i imię");
                sb.AppendLine("- PESEL");
                sb.AppendLine("- Dowód tożsamości");
            }
            else
            {
                sb.AppendLine("Dane podstawowe, które zostaną zaimportowane z Płatnika:");
                sb.AppendLine("- Nazwisko i imię");
                sb.AppendLine("- Drugie imię");
                sb.AppendLine("- Nazwisko rodowe");
                sb.AppendLine("- Płeć");
                sb.AppendLine("- Data urodzenia");
                sb.AppendLine("- PESEL");
                sb.AppendLine("- NIP");
                sb.AppendLine("- Dowód tożsamości");
                sb.AppendLine("- Obywatelstwo");
            }
            this.TooltipString = sb.ToString();
            this.TitleString = "Lista pracowników";
            this.NextButtonText = "Importuj";

            // Addresses are imported only with a licence that is not a trial.
            this.AdressesData = this.IsTrial ? false : true;
        }
        #endregion Constructors
        #region Methods

        #region Init
        protected override void Initialize()
        {
            base.Initialize();

            // Copies the model's items into a new collection, so adding or removing rows here
            // leaves DataModel.InsuredPersonsIdentData as it was.
            EmpolyeesList = new ObservableCollection<IInsuredPersonIdentData>(DataModel.InsuredPersonsIdentData);
            SelectedEmpolyees = new ObservableCollection<IInsuredPersonIdentData>();
            // Every person starts selected. With an empty list the selection stays empty and
            // CanGoNext is false.
            if (EmpolyeesList.Count > 0)
            {
                SelectedEmpolyees = new ObservableCollection<IInsuredPersonIdentData>(EmpolyeesList);
            }

            // Resets the close state each time the page is initialized, so a previous import
            // cannot leave it at false.
            this.canClose = null;
        }

        protected void CheckLicenceType(ILicencingManager licencingManager)
        {
            this.IsTrial = false;
            // A missing KIP module licence counts as not a trial. Only the exact, case-sensitive
            // kind "Próbna" marks a trial.
            var kiplic = licencingManager.GetModuleLicence("KIP");
            if (kiplic != null)
            {
                this.IsTrial = string.Equals(kiplic.Kind, "Próbna");
            }
        }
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

        /// <summary>
        /// The null-conditional makes this false before Initialize creates the selection, because a
        /// null count compared with 0 is false.
        /// </summary>
        public override bool CanGoNext
        {
            get
            {
                // Można kontynuować, gdy wybrano pracowników
                return this.SelectedEmpolyees?.Count > 0;
            }
        }

        public override string NextButtonText { get => base.NextButtonText; set => base.NextButtonText = value; }

        /// <summary>
        /// Only hands the import to the base class as a deferred function; msg is left as it came
        /// in.
        /// </summary>
        protected override void NextBackgroundOperation(ref Func<bool> func, ref string msg)
        {
            func = () => ImportEmployeesToKiP();
        }
        #endregion Buttons Methods
        #endregion Methods
        #region Import data

        /// <summary>
        /// Returns true whenever it completes, and per-person failures are reported through
        /// DataModel rather than the return value. An exception from the connection service or the
        /// manager propagates after the finally block has restored canClose.
        /// </summary>
        protected bool ImportEmployeesToKiP()
        {
            // Blocks closing while packs are sent; the finally block puts the value back to null
            // even if an exception escapes.
            this.canClose = false;
            try
            {

            List<IImportFromPayerStatus> statuses = new List<IImportFromPayerStatus>();

            // Persons are fetched and saved in groups of at most this many, one round trip of each
            // kind per group.
            int packSize = 100;

            int i = 0;

            // For example 200 persons make packs at 0 and 100; no empty pack is sent.
            while (i < this.SelectedEmpolyees.Count)
            {
                // Example: with 250 selected, the passes take persons 0–99, 100–199 and 200–249.
                List<IInsuredPersonIdentData> packData = this.SelectedEmpolyees.Skip(i).Take(packSize).ToList();

                // Full person data for this pack is fetched for the payer ID held in DataModel,
                // with the option flags and trial flag passed through.
                List<IInsuredPerson> packPerson = this.connectionService.GetInsuredPersons(packData, this.DataModel.ListDatabaseAndPayer.PayersZus.ID_Platnik, InsuranceData, FamilyData, AdressesData, IsTrial);

                i += packSize;

                // Statuses from all packs are gathered before any of them is evaluated.
                statuses.AddRange(this.ImportFromPayerZusManager?.SaveInsuredPersonsToEmployees(packPerson));
            }

            // A person counts as failed when any status for their ID has a non-zero code, so a
            // status code of 0 means success.
            List<IInsuredPersonIdentData> errors = this.SelectedEmpolyees.Where(
                p => statuses.Any(z => z.ID_InsuredPerson.Equals(p.ID_InsuredPerson) && z.StatusCode != 0)).ToList();

            // For each non-zero status the matching selected person gets the status text and is
            // added to the model's list of persons not imported.
            foreach (IImportFromPayerStatus status in statuses.Where(s => s.StatusCode != 0))
            {
                IInsuredPersonIdentData errorPerson = this.SelectedEmpolyees.Where(p => p.ID_InsuredPerson.Equals(status.ID_InsuredPerson)).FirstOrDefault();
                if (errorPerson != null)
                {
                    errorPerson.StatusDescription = status.GetStatusDescription();
                    this.DataModel.NotImportedInsuredPersonsIdentData.Add(errorPerson);
                }
            }

            this.DataModel.NotImportedInsuredPersonsCount = errors.Count;
            // Example: 250 selected with 4 failures gives 4 not imported and 246 imported. A
            // selected person with no returned status counts as imported.
            this.DataModel.ImportedInsuredPersonsCount = this.SelectedEmpolyees.Count - errors.Count;

            return true;
            }
            finally
            {
                this.canClose = null;
            }
        }
        #endregion
    }
}
