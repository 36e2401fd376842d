/*
 * View model for one school entry in the wizard, which reads and writes its name, dates and three
 * dictionary choices directly on the underlying component. A missing start is stored as
 * DateTime.MinValue and a missing end as DateTime.MaxValue, and both are shown as null.
 */
using System;
using System.Collections.ObjectModel;
using System.Windows.Controls;
using DevExpress.Mvvm.DataAnnotations;
using DevExpress.Mvvm.POCO;
using PrilaDex.Payroll.Interfaces.Business;

namespace PrilaDex.Payroll.Common.ApplicationLayer.NewEmployeeWizard
{
    public class School : VmComponentItem
    {
        public School()
        {
        }

        public override void Initialize()
        {
        }

        [BindableProperty]
        public virtual string SchoolName
        {
            get { return Component.GetHrData(8373).StringValue; }
            set { Component.SetHrData(8373, value); }
        }

        [BindableProperty]
        public virtual DateTime? From
        {
            get
            {
                return Component.Begin == DateTime.MinValue ? null : new DateTime?(Component.Begin);
            }
            set
            {
                Component.Begin = value ?? DateTime.MinValue;
                // DateRange is derived from both dates, so each date setter raises its change
                // notification.
                this.RaisePropertyChanged(x => x.DateRange);
            }
        }

        [BindableProperty]
        public virtual DateTime? To
        {
            get
            {
                return Component.End == DateTime.MaxValue ? null : new DateTime?(Component.End);
            }
            set
            {
                Component.End = value ?? DateTime.MaxValue;
                this.RaisePropertyChanged(x => x.DateRange);
            }
        }

        [BindableProperty]
        public virtual DictionaryElement SelectedEductaionLevel
        {
            get { return GetHrDataDict(8410); }
            set { SetHrDataDict(8410, value); }
        }

        [BindableProperty]
        public virtual DictionaryElement SelectedAcademicDegree
        {
            get { return GetHrDataDict(8403); }
            set { SetHrDataDict(8403, value); }
        }

        [BindableProperty]
        public virtual DictionaryElement SelectedProfessionTitle
        {
            get { return GetHrDataDict(8405); }
            set { SetHrDataDict(8405, value); }
        }

        public virtual ObservableCollection<DictionaryElement> EductaionLevels
        {
            get { return ParentVm.GetDict(DictionaryName.Wyksztalcenia); }
        }

        public virtual ObservableCollection<DictionaryElement> AcademicDegrees
        {
            get { return ParentVm.GetDict(DictionaryName.StopnieNaukowe); }
        }

        public virtual ObservableCollection<DictionaryElement> ProfessionTitles
        {
            get { return ParentVm.GetDict(DictionaryName.TytulyZawodowe); }
        }

        public virtual string DateRange
        {
            get
            {
                // A missing date becomes ten spaces, the width of dd-MM-yyyy, which keeps both
                // halves of the text aligned.
                return (From.HasValue ? From.Value.ToString("dd-MM-yyyy") : "          ") + " - " + (To.HasValue ? To.Value.ToString("dd-MM-yyyy") : "          ");
            }
        }

        internal override string TextForOrder
        {
            // yyyyMMdd text sorts in date order, and an open end gives 99991231, which sorts after
            // all real dates.
            get { return (To ?? DateTime.MaxValue).ToString("yyyyMMdd"); }
        }

        public override bool CanAddItem()
        {
            // An end date and an education level are required, and the end must not come before
            // the start. A missing start counts as MinValue. Example: From 1 September 2010 with
            // To 30 June 2010 fails.
            return To != null && 
                SelectedEductaionLevel != null && 
                To >= (From??DateTime.MinValue);
        }

        public override VmComponentItem CreateNew()
        {
            // Creates a POCO proxy so the bindable properties of the new school raise change
            // notifications.
            return DevExpress.Mvvm.POCO.ViewModelSource.Create(() => new School());
        }
    }
}
