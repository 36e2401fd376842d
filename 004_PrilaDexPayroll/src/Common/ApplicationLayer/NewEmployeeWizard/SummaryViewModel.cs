/*
 * Backs the closing summary of the new-employee wizard. Read-only properties format the name,
 * position, dates, working time and salary from HR data. The slot hooks fill SelectedComponents
 * with the salary components found in saved templates and events. When the wizard ends,
 * HasAnyErrorOnEnd checks that a contract type and a payment type exist, hires the employee and
 * records the hire event, and it reports problems through the two error properties.
 */
using DevExpress.Mvvm;
using DevExpress.Mvvm.DataAnnotations;
using DevExpress.Mvvm.POCO;
using PrilaDex.Common.ApplicationLayer.SnapshotLoaders;
using PrilaDex.Common.Styles.Generic.Services;
using PrilaDex.Common.Styles.Generic.Validations;
using PrilaDex.Payroll.Common.ApplicationLayer.Properties;
using PrilaDex.Payroll.Interfaces.Business;
using System;
using System.Collections.ObjectModel;
using System.Linq;

namespace PrilaDex.Payroll.Common.ApplicationLayer.NewEmployeeWizard
{
    [POCOViewModel(ImplementIDataErrorInfo = true)]
    public class SummaryViewModel : BaseVmAsDictDataAndEventTempsStorage
    {
        readonly IEmployeeTemplates empTemplates;
        readonly IHireEvents hireEvents;
        readonly Lazy<IWizardEvents> wizardEvents;

        public override string Title { get => NewEmployeeResources.SummaryStepTitle; }

        public SummaryViewModel(
            IEmployeeTemplates empTemplates,
            IHireEvents hireEvents,
            Lazy<IWizardEvents> wizardEvents,
            ISageMessageBoxService sageMessageBoxService) : base(sageMessageBoxService)
        {
            SelectedComponents = new ObservableCollection<SalaryComponents>();
            this.empTemplates = empTemplates;
            this.hireEvents = hireEvents;
            this.wizardEvents = wizardEvents;
            GoNextTooltip = NewEmployeeResources.FinishWizardButtonTooltip;
        }

        #region dataTemplates

        /// <summary>
        /// String concatenation treats a null first or last name as empty, which leaves a stray
        /// space.
        /// </summary>
        public virtual string FirstLastName { get => GetHrData(HrDataName.Imie).StringValue + " " + GetHrData(HrDataName.Nazwisko).StringValue; }

        public virtual string EmploymentPosition { get => GetHrDataDict(HrDataName.Stanowisko)?.Value; }

        public virtual string EmploymentPlace { get => GetHrDataDict(HrDataName.MiejsceWykonywanejPracy)?.Value; }

        /// <summary>
        /// Empty when no date is set; this uses DataZawarciaUmowy, while WorkStartDate uses the
        /// start of the UmowaRodzaj component.
        /// </summary>
        public virtual string EmploymentStartDate { get => GetHrData(HrDataName.DataZawarciaUmowy).DateValue?.ToString("yyyy-MM-dd") ?? ""; }

        public virtual string WorkStartDate { get => GetHrComponentBegin(HrDataName.UmowaRodzaj)?.ToString("yyyy-MM-dd") ?? ""; }

        public virtual string WorkTimeRateFormated { get => WorkingTimeViewModel.ConvertToString(GetHrData(HrDataName.WymiarCzasuPracy)); }

        public virtual string DailyTimeRate { get => HoursToStringTime(GetHrData(HrDataName.DobowaNormaCzasuPracy).DoubleValue); }

        public virtual string WeeklyTimeRate { get => HoursToStringTime(GetHrData(HrDataName.TygodniowaNormaCzasuPracy).DoubleValue); }

        public virtual DictionaryElement SelectedContractTypeElement => GetHrDataDict(HrDataName.UmowaRodzaj);

        public virtual ObservableCollection<DictionaryElement> PaymentComponents => GetDict(DictionaryName.SKładnikiWynagrodzenia);

        public virtual ObservableCollection<DictionaryElement> PaymentTypes => GetDict(DictionaryName.CzestotliwosciWynagrodzenia);

        #endregion dataTemplates

        #region ViewModel

        [ValidationByProperty]
        public virtual string SelectedContractType => SelectedContractTypeElement?.Value;

        public virtual string SelectedContractTypeError { get; set; }

        [ValidationByProperty]
        public virtual string Salary { get; set; }

        public virtual string SalaryError { get; set; }

        public virtual ObservableCollection<SalaryComponents> SelectedComponents { get; set; }

        public virtual DictionaryElement SelectedPaymentType { get; set; }

        public virtual string SalaryHeader { get; set; }

        #endregion ViewModel

        public override bool SaveWizardHrData(WizardHrData wizardHrData)
        {
            SaveData(wizardHrData);

            // Every load starts from defaults, so with both amounts zero the page shows "0.0 zł"
            // and no payment type, and HasAnyErrorOnEnd reports the missing salary.
            SelectedPaymentType = null;
            SalaryHeader = "Wynagrodzenie zasadnicze brutto";
            Salary = "0.0 zł";

            var contractRate = GetHrData(HrDataName.KwotaWynagrodzeniaZaGodzine).DoubleValue;
            var contractSalary = GetHrData(HrDataName.KwotaWynagrodzeniaZasadniczego).DoubleValue;

            // Here the fixed amount takes precedence over the hourly rate. For example, 4500 gives
            // "4500 zł" and a header ending " miesięczne:". The "0.####" format drops trailing
            // zeros and rounds past four decimals, so 12.34567 shows as 12.3457.
            if (contractSalary != 0)
            {
                SelectedPaymentType = PaymentTypes?.FirstOrDefault(x => x.Value == "stała kwota");
                Salary = contractSalary.ToString("0.#### zł");
                SalaryHeader += " miesięczne:";
            }
            else if (contractRate != 0)
            {
                SelectedPaymentType = PaymentTypes?.FirstOrDefault(x => x.Value == "stawka godzinowa");
                Salary = contractRate.ToString("0.#### zł");
                SalaryHeader += " godzinowe:";
            }

            // Errors from an earlier attempt to end the wizard are cleared on every load.
            SalaryError = null;
            SelectedContractTypeError = null;

            // SaveTemplates and SaveEvents only append, so the list is emptied here and components
            // from a previous load are not kept.
            SelectedComponents.Clear();

            if (singleDataChanged)
                RaiseAllPropertiesChanged();

            ResetChangedStatus();

            return true;
        }

        protected override void SaveTemplates(DataSlot[] data)
        {
            var idsToSave = data.Where(x => x.HasValue).Select(x => x.Id).ToArray();

            // Maps each slot id whose corresponding data id has a positive CompId to that data's
            // amount; a duplicate slot id would make ToDictionary throw.
            var idToLinkedValue = data
                .Select(x => new { Id = x.Id, DataId = empTemplates.GetCorrespondingDataId(x.Id) })
                .Where(x => x.DataId.CompId > 0)
                .Select(x => new { x.Id, size = GetHrData(x.DataId).DoubleValue })
                .ToDictionary(x => x.Id, x => x.size);

            // Keeps the payment components whose ValueId is a slot with a value and is also linked
            // to an amount; a slot with a value but no linked data is left out.
            var dictElems = PaymentComponents?.Where(
                x => idsToSave.Contains(x.ValueId) && idToLinkedValue.ContainsKey(x.ValueId)
            );

            foreach (var elem in dictElems)
                SelectedComponents.Add(new SalaryComponents { Name = elem.Value, Value = idToLinkedValue[elem.ValueId] });

            // Sorting builds a new collection and replaces the instance that views were bound to.
            SelectedComponents = SelectedComponents.OrderBy(x => x.Name).ToObservableCollection();
        }

        protected override void SaveEvents(DataSlot[] data)
        {
            var idsToSave = data.Where(x => x.HasValue).Select(x => x.Id);

            // A component matches when its corresponding event id is among the slots with a value;
            // events carry no amount here, so each match is listed with 0.0.
            var dictElems = PaymentComponents.Where(x => idsToSave.Contains(empTemplates.GetCorrecpondingEventId(x.ValueId)));

            foreach (var elem in dictElems)
                SelectedComponents.Add(new SalaryComponents { Name = elem.Value, Value = 0.0 });

            SelectedComponents = SelectedComponents.OrderBy(x => x.Name).ToObservableCollection();
        }

        internal override bool HasAnyErrorOnEnd()
        {
            // An employee who is already hired passes without further checks.
            if (hireEvents.IsHired(EmploymentDates.Begin))
            {
                return false;
            }

            bool noContractType = SelectedContractTypeElement == null;

            if (noContractType)
            {
                SelectedContractTypeError = "Nie wybrano rodzaju umowy";
            }

            bool noSalary = SelectedPaymentType == null;

            if (noSalary)
            {
                SalaryError = "Nie wypełniono kwoty wynagrodzenia";
            }

            // Both checks run before this return, so each missing field shows its own message.
            if (noContractType || noSalary)
            {
                return true;
            }

            // Ending the wizard hires the employee as a side effect.
            hireEvents.HireEmployee(EmploymentDates.Begin, SelectedContractTypeElement, SelectedPaymentType);

            // If the hire did not take effect, both fields get the same message and errors are
            // reported.
            if (!hireEvents.IsHired(EmploymentDates.Begin))
            {
                SelectedContractTypeError = "Nie można zatrudnić pracownika.";
                SalaryError = "Nie można zatrudnić pracownika.";

                return true;
            }

            wizardEvents.Value.SaveEventFromRepo(EmploymentDates.Begin);

            return false;
        }
    }
}
