/*
 * Holds the child's name, surname and birth date for a parental absence, plus a flag for whether
 * the birth date is shown. A change to a shown, non-null birth date is sent to the setBirthday
 * callback.
 */
using System;
using DevExpress.Mvvm;

using PrilaDex.Payroll.Common.Interfaces.Absence;
using PrilaDex.Payroll.Common.ApplicationLayer.Absence.Registration.Models.Interfaces;
using PrilaDex.Payroll.Common.ApplicationLayer.Absence.Registration.Events;
using Microsoft.Practices.Unity;

namespace PrilaDex.Payroll.Common.ApplicationLayer.AbsenceRegistration.ViewModels
{
    public class SelectChildViewmodel : IParentalAdditionalModel
    {
        /// <summary>
        /// May be null; it is invoked only from OnBirthdayDateChanged.
        /// </summary>
        public SetBirthdayData setBirthday;
        public virtual bool IsRead { get; set; }

        public virtual string Name { get; set; }
        public virtual string Surname { get; set; }
        public virtual DateTime? BirthdayDate { get; set; }
        public virtual bool ShowBirthdayDate { get; set; }

        public SelectChildViewmodel(bool showBirthdayDate)
        {
            ShowBirthdayDate = showBirthdayDate;
            IsRead = false;
        }

        public void ClearData()
        {
            IsRead = false;
            Name = Surname = null;
            BirthdayDate = null;
        }
        /// <summary>
        /// DevExpress POCO proxies call this after BirthdayDate changes; a null date is not
        /// forwarded.
        /// </summary>
        protected void OnBirthdayDateChanged()
        {
            if (ShowBirthdayDate)
            {
                if (BirthdayDate != null)
                    setBirthday?.Invoke(BirthdayDate.Value);
            }
        }

        /// <summary>
        /// Always reports that it can be saved, so the child data never blocks saving by itself.
        /// </summary>
        public bool CanBeSaved() => true;
    }
}
