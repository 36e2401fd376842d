using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using DevExpress.Mvvm.POCO;
using PrilaDex.Payroll.Common.ApplicationLayer.Absence.Registration.Models;
using PrilaDex.Payroll.Common.ApplicationLayer.Absence.Registration.ViewModels.VacationLeave.CollectiveLeaves;
using PrilaDex.Payroll.Common.ApplicationLayer.AbsenceRegistration;
using static PrilaDex.Payroll.Common.ApplicationLayer.AbsenceRegistration.ViewModels.OtherAbsencesViewModel;

namespace PrilaDex.Payroll.Common.ApplicationLayer.Absence.Registration.ViewModels
{
    /// <summary>
    /// Other absences for the collective registration: a type and its subtype (whole-day or
    /// hourly, or the pay kind of a downtime) give the event name, as on the single form.
    /// </summary>
    public class CollectiveOthersViewModel : ICollectiveSubVM
    {
        public virtual ObservableCollection<DictionaryElement> AbsenceTypes { get; }

        public virtual DictionaryElement SelectedAbsenceType { get; set; }

        /// <summary>
        /// The subtypes the chosen type has in the name mapping.
        /// </summary>
        public virtual ObservableCollection<string> SubTypes { get; protected set; }

        public virtual string SelectedSubType { get; set; }

        public virtual double PaymentForDowntime { get; set; }

        public bool IsHourly => SelectedSubType == Godzinowa;

        public bool IsPaymentForDowntimeVisible => SelectedSubType == DlaAkordowychIProwizyjnych;

        /// <summary>
        /// Null while the type and subtype do not form an absence.
        /// </summary>
        public string AbsenceName =>
            absenceNameMapping.TryGetValue(Tuple.Create(SelectedAbsenceType?.Value, SelectedSubType), out var name) ? name : null;

        public CollectiveOthersViewModel(ObservableCollection<DictionaryElement> absenceTypes)
        {
            AbsenceTypes = absenceTypes;
            SelectedAbsenceType = absenceTypes.FirstOrDefault();
            OnSelectedAbsenceTypeChanged();
        }

        /// <summary>
        /// A new type starts at its first subtype.
        /// </summary>
        protected void OnSelectedAbsenceTypeChanged()
        {
            SubTypes = absenceNameMapping.Keys.Where(x => x.Item1 == SelectedAbsenceType?.Value).Select(x => x.Item2).ToObservableCollection();
            SelectedSubType = SubTypes.FirstOrDefault();
        }

        protected void OnSelectedSubTypeChanged()
        {
            PaymentForDowntime = 0;
        }

        /// <summary>
        /// Downtime pay is passed only for the subtype that enters it.
        /// </summary>
        public void ApplyTo(IAbsenceModel model)
        {
            model.ChangeAbsence(AbsenceName);
            model.ChangePaymentForDowntime(IsPaymentForDowntimeVisible ? PaymentForDowntime : 0);
        }
    }
}
