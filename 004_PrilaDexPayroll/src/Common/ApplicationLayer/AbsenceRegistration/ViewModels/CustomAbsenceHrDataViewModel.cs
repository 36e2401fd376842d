using System;
using System.Collections.Generic;
using PrilaDex.Payroll.Common.ApplicationLayer.Absence.Registration.Models;
using PrilaDex.Payroll.Interfaces.Cpp;

namespace PrilaDex.Payroll.Common.ApplicationLayer.AbsenceRegistration.ViewModels
{
    /// <summary>
    /// The HR data shown with a user-defined absence, for the employee and absence type chosen
    /// on the form.
    /// </summary>
    public class CustomAbsenceHrDataViewModel : IDictionaryRefreshable
    {
        private readonly CustomHrDataModel model;
        private readonly ICppHrValue cppHrValue;
        private int empId;
        private long eventDefId;
        private DateTime day;

        public virtual List<CustomHrDataElement> Elements { get; set; } = new List<CustomHrDataElement>();

        public CustomAbsenceHrDataViewModel(CustomHrDataModel model, ICppHrValue cppHrValue)
        {
            this.model = model;
            this.cppHrValue = cppHrValue;
        }

        /// <summary>
        /// With no employee or no user-defined type (predefined types have ids below 1) nothing
        /// is shown.
        /// </summary>
        public void Load(int empId, long eventDefId, DateTime day)
        {
            this.empId = empId;
            this.eventDefId = eventDefId;
            this.day = day;
            Elements = empId > 0 && eventDefId > 0 ? model.Read(empId, eventDefId, day) : new List<CustomHrDataElement>();
        }

        /// <summary>
        /// Opens the element's values in the native window, from the absence's first day.
        /// </summary>
        public void ShowElement(CustomHrDataElement element)
        {
            cppHrValue.ShowHrValueDialogElem(empId, element.ElementId, day);
        }

        /// <summary>
        /// A value shown may name an element of the changed dictionary, so the data are read again.
        /// </summary>
        public void RefreshDictionary(DictionaryName name)
        {
            Load(empId, eventDefId, day);
        }
    }
}
