/*
 * Backs the employment-history step of the new-employee wizard. It exposes the sickness-related
 * corrections, the waiting-period choice and the seniority summary as bindable properties over the
 * stored HR data, and it owns the EmpHistories list. The values under component 8382 form packets,
 * one for each history entry, and each packet holds work and break stages told apart by their
 * 14363 dictionary value. The packet queries here serve EmpHistories, and after each save the list
 * is rebuilt from the last work stage of every packet.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Runtime.CompilerServices;
using DevExpress.Mvvm.DataAnnotations;
using DevExpress.Mvvm.POCO;
using PrilaDex.Common.Styles.Generic.Services;
using PrilaDex.Payroll.Common.ApplicationLayer.Properties;
using PrilaDex.Payroll.Interfaces.Business;

namespace PrilaDex.Payroll.Common.ApplicationLayer.NewEmployeeWizard
{
    public class EmploymentHistoryViewModel : BaseVmAsDictAndDataStorage
    {
        public EmploymentHistoryViewModel(ISageMessageBoxService sageMessageBoxService)
            : base(sageMessageBoxService)
        {

            // EmpHistories casts its parent back to this type, so it must be given this instance.
            EmpHistories = ViewModelSource.Create(() => new EmpHistories(8382, this));
        }

        public override string Title
        {
            get { return NewEmployeeResources.EmploymentHistoryStepTitle; }
        }

        [BindableProperty]
        public virtual int DiseaseCorrection
        {
            // The value is stored as a double, and Convert.ToInt32 rounds it to the nearest
            // integer, with halves going to even.
            get { return Convert.ToInt32(GetHrData(HrDataName.KorektaChoroby).DoubleValue); }
            set 
            { 
                SetHrData(HrDataName.KorektaChoroby, Convert.ToDouble(value));
                // Unlike the other two corrections, this one also moves its component start to the
                // employment date.
                SetHrComponentBegin(HrDataName.KorektaChoroby, EmploymentDate);
            }
        }

        [BindableProperty]
        public virtual int FamilyMemberCareCorrection
        {
            get { return Convert.ToInt32(GetHrData(HrDataName.KorektaOpiekiNadChorymCzlonkiem).DoubleValue); }
            set { SetHrData(HrDataName.KorektaOpiekiNadChorymCzlonkiem, Convert.ToDouble(value)); }
        }

        [BindableProperty]
        public virtual int ChildCareCorrection
        {
            get { return Convert.ToInt32(GetHrData(HrDataName.KorektaOpiekiNadDzieckiem).DoubleValue); }
            set { SetHrData(HrDataName.KorektaOpiekiNadDzieckiem, Convert.ToDouble(value)); }
        }

        [BindableProperty]
        public virtual DictionaryElement SelectedWaitingPeriod
        {
            get { return GetHrDataDict(HrDataName.UprawnionyDoPobieraniaZasilku); }
            set
            {
                SetHrData(HrDataName.UprawnionyDoPobieraniaZasilku, value);
                SetHrComponentBegin(HrDataName.UprawnionyDoPobieraniaZasilku, EmploymentDate);
                // Example: employment on 1 March gives an end of 30 March, which is 30 days
                // counted inclusively. A missing employment date leaves the end null.
                SetHrComponentEnd(HrDataName.UprawnionyDoPobieraniaZasilku, 
                    EmploymentDate == null ? null : new DateTime?(EmploymentDate.Value.AddDays(29)));
            }
        }

        [BindableProperty]
        public virtual bool WaitingPeriod
        {
            // This is true only when the chosen element's Attribute is "0". Setting it to false
            // clears the selection to null instead of choosing another element.
            get { return SelectedWaitingPeriod?.Attribute == "0"; }
            set
            {
                SelectedWaitingPeriod = value ? YesNo.FirstOrDefault(x => x.Attribute == "0") : null;
            }
        }

        public virtual ObservableCollection<DictionaryElement> YesNo
        {
            get { return GetDict(DictionaryName.TakNie); }
        }

        public virtual EmpHistories EmpHistories
        {
            get;
            set;
        }

        public virtual DateTime? EmploymentDate
        {
            get { return GetHrComponentBegin(HrDataName.UmowaRodzaj); }
        }

        public virtual int SummaryYears
        {
            get { return GetHrData(HrDataName.StazDoPrawaDoUrlopu).LMDPeriod.Years; }
        }
        public virtual int SummaryMonths
        {
            get { return GetHrData(HrDataName.StazDoPrawaDoUrlopu).LMDPeriod.Months; }
        }
        public virtual int SummaryDays
        {
            get { return GetHrData(HrDataName.StazDoPrawaDoUrlopu).LMDPeriod.Days; }
        }

        public override bool SaveWizardHrData(WizardHrData wizardHrData)
        {
            if (wizardHrData.MultipleValues.ContainsKey(8382))
            {
                // Attribute 14361 is removed from every value of component 8382 before the data is
                // saved.
                wizardHrData.MultipleValues[8382] =
                    wizardHrData.MultipleValues[8382]
                        .Select(x => x.RemoveAttribute(new HrDataId(x.CompId, 14361, Payroll.Interfaces.Business.Enums.HrValueType.DictId)))
                        .ToArray();
            }

            SaveData(wizardHrData);

            // Takes one last work stage for each packet, chosen by latest End, and packets with no
            // work stage drop out. Copies are passed because Initialize overwrites Component.Begin
            // on each item.
            var lastsWork = multipleComponent[8382]
                .Select(x => x.PacketId)
                .Distinct()
                .Select(GetLastWorkComponentFromPacket)
                .Where(x => x != null)
                .Select(x => x.Copy());

            // The list reloads only when the multiple values changed. Both change flags are read
            // here, before ResetChangedStatus clears them.
            EmpHistories.Initialize(lastsWork, multipleDataChanged);

            if (singleDataChanged)
                RaiseAllPropertiesChanged();
            ResetChangedStatus();
            return true;
        }

        public override void RaiseAllPropertiesChanged()
        {
            this.RaisePropertiesChanged();
            this.EmpHistories.ItemUnderEdit?.RaisePropertiesChanged();
        }

        /// <summary>
        /// Returns the work stage that ends last, or null when the packet has none. The first-stage
        /// lookup below also orders by End but takes the earliest.
        /// </summary>
        internal WizardComponentValue GetLastWorkComponentFromPacket(int packetId)
        {
            return 
                GetAllWorkBreakComponentsFromPacket(packetId, false)
                .OrderBy(x => x.End)
                .LastOrDefault();
        }

        internal WizardComponentValue GetFisrWorkComponentFromPacket(int packetId)
        {
            return 
                GetAllWorkBreakComponentsFromPacket(packetId, false)
                .OrderBy(x => x.End)
                .FirstOrDefault();
        }

        /// <summary>
        /// This is a lazy filter over the live list, so callers that modify the list materialise
        /// the result first.
        /// </summary>
        internal IEnumerable<WizardComponentValue> GetAllWorkBreakComponentsFromPacket(int packetId, bool isBreak)
        {
            return multipleComponent[8382]
                .Where(x => x.PacketId == packetId && x.GetHrData(14363).ElementId == GetWorkBreakElemId(isBreak));
        }

        private int GetWorkBreakElemId(bool isBreak)
        {
            // Returns -1 when the dictionary has no entry with the requested value.
            return GetDict(DictionaryName.RodzajePracyPrzerwy).FirstOrDefault(x => x.Value == (isBreak ? "urlop bezpłatny" : "praca"))?.ValueId ?? -1;
        }
    }
}
