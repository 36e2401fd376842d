/*
 * Holds the optional parental application section of an absence form: an application type from the
 * KodWniosku dictionary plus an application date range. ReadApplication looks up an existing
 * application for a period. When one exists, it fills this section and the child selector and
 * marks both read through IsRead; otherwise SetApplicationType proposes a type from the absence
 * kind. AddNewApplication switches to manual entry and suppresses lookups until Clear runs. Save
 * writes through the application model only when the section is expanded and was not read in.
 */
using DevExpress.Mvvm.POCO;
using DictionaryEntriesApi.Client;
using Microsoft.Practices.Unity;
using PrilaDex.Payroll.Common.ApplicationLayer.Absence.Registration.Models.Interfaces;
using PrilaDex.Payroll.Common.ApplicationLayer.Absence.Registration.Models.Parental;
using PrilaDex.Payroll.Common.ApplicationLayer.AbsenceRegistration.Models.Interfaces;
using PrilaDex.Payroll.Interfaces.Business;
using System;
using System.Collections.ObjectModel;
using System.Linq;
using PrilaDex.Payroll.Common.ApplicationLayer.Absence.Registration.ConfigurationAndConstants;

namespace PrilaDex.Payroll.Common.ApplicationLayer.AbsenceRegistration.ViewModels
{
    public class ParentalApplication : IParentalAdditionalModel
    {
        public virtual bool IsRead { get; set; }

        public virtual bool IsExpandedApplication
        {
            // Every assignment notifies, even with an unchanged value, and then runs
            // OnIsExpandedApplicationChanged; RaisePropertyChanged is the DevExpress POCO
            // extension.
            get => isExpandedApplication; set
            {
                isExpandedApplication = value;
                this.RaisePropertyChanged(x => x.IsExpandedApplication);
                OnIsExpandedApplicationChanged?.Invoke();
            }
        }

        public virtual DateRangeWithSelector SelectDateVM { get; set; }
        public virtual ObservableCollection<DictionaryElement> TypesOfApplication { get; set; }
        public virtual DictionaryElement SelectedTypeOfApplication { get; set; }
        private bool IsAddNew { get; set; }
        /// <summary>
        /// These remember the period from the last lookup and start as null, so a first call with
        /// both bounds null counts as unchanged and queries nothing.
        /// </summary>
        private DateTime? periodFromPrevious { get; set; }
        private DateTime? periodToPrevious { get; set; }

        public Action OnAddNewApplicationAction;
        public Action OnIsExpandedApplicationChanged;

        protected ApplicationModel applicationModel;
        protected IEventInstance eventInstance;

        private bool isExpandedApplication;

        public ParentalApplication(IKipDictionaryStorage dictStorage, ApplicationModel applicationModel, IEventInstance eventInstance, IEventsModel eventsModel)
        {
            IsAddNew = false;
            SelectDateVM = ViewModelSource.Create(() => new DateRangeWithSelector(eventsModel, 0, null, true));
            this.applicationModel = applicationModel;
            TypesOfApplication = dictStorage.Read(DictionaryName.KodWniosku).Elements.ToObservableCollection();
            this.eventInstance = eventInstance;
        }

        private void SetApplicationType(MaternityParentalEnum? selectedAbsenceType, bool setParentalWithWork, bool isAbsenceTypeChange)
        {
            // A type is proposed only when nothing was read in and no existing event instance was
            // passed in.
            if (!IsRead && eventInstance == null)
            {
                DictionaryElement newSelectedType = null;
                if (selectedAbsenceType != null)
                {
                    // Each listed absence kind maps to the dictionary element whose Attribute
                    // holds the code shown; an unlisted kind, or a code with no element, leaves
                    // newSelectedType null.
                    switch (selectedAbsenceType)
                    {
                        case MaternityParentalEnum.UrlopRodzicielski:
                            newSelectedType = TypesOfApplication.FirstOrDefault(x => x.Attribute == "5");
                            break;

                        case MaternityParentalEnum.UrlopMacierzynskiIRodzicielski:
                            newSelectedType = TypesOfApplication.FirstOrDefault(x => x.Attribute == "7");
                            break;

                        case MaternityParentalEnum.UrlopPrzedPorodem:
                            newSelectedType = TypesOfApplication.FirstOrDefault(x => x.Attribute == "1");
                            break;
                    }
                }
                else if (setParentalWithWork)
                {
                    newSelectedType = TypesOfApplication.FirstOrDefault(x => x.Attribute == "6");
                }

                // Example: for UrlopRodzicielski, if the element with Attribute "5" is not
                // selected yet, it becomes selected and the section expands. If it is already
                // selected or no element matched, the section collapses only when the call came
                // from an absence type change.
                if (newSelectedType != null && newSelectedType != SelectedTypeOfApplication)
                {
                    SelectedTypeOfApplication = newSelectedType;
                    IsExpandedApplication = true;
                }
                else if (isAbsenceTypeChange)
                {
                    IsExpandedApplication = false;
                }
            }
        }

        public bool CanBeSaved()
        {
            // A collapsed section has nothing to check; an expanded one needs a type and a valid
            // date range unless its data was read in.
            if (!IsExpandedApplication)
            {
                return true;
            }

            return (SelectedTypeOfApplication != null && SelectDateVM.CanBeSaved()) || IsRead;
        }

        public void AddNewApplication()
        {
            IsRead = false;
            SelectDateVM.Clear();
            SelectedTypeOfApplication = null;
            // While IsAddNew is set, ReadApplication returns at once, so manual entry is not
            // overwritten until Clear resets it.
            IsAddNew = true;

            OnAddNewApplicationAction?.Invoke();
        }

        public void ReadApplication(DateTime? periodFrom, DateTime? periodTo, MaternityParentalEnum? selectedAbsenceType, SelectChildViewmodel selectChildVM, bool setParentalWithWork = false, bool isAbsenceTypeChange = false)
        {
            if (!IsAddNew)
            {
                // Nullable equality treats two nulls as equal, so a new lookup runs only when a
                // bound actually changes.
                if (!(periodFromPrevious == periodFrom && periodToPrevious == periodTo))
                {
                    {
                        periodFromPrevious = periodFrom;
                        periodToPrevious = periodTo;
                        var data = applicationModel.ReadApplicationData(periodFrom, periodTo);
                        if (data != null)
                        {
                            IsExpandedApplication = true;
                            // If no element carries the stored ValueId, the type selected before
                            // stays in place.
                            var type = TypesOfApplication.FirstOrDefault(x => x.ValueId == data.Value);
                            if (type != null)
                            {
                                SelectedTypeOfApplication = type;
                            }
                            SelectDateVM.ApplicationPeriodFrom = data.Begin;
                            SelectDateVM.ApplicationPeriodTo = data.End;

                            selectChildVM.IsRead = true;
                            selectChildVM.Name = data.Imie;
                            selectChildVM.Surname = data.Nazwisko;
                            selectChildVM.BirthdayDate = data.DataUrodzenia;

                            IsRead = true;
                            return;
                        }
                    }

                    // Wipes values left over from an earlier read so they do not stay on screen
                    // for a period that has no application.
                    if (IsRead)
                    {
                        SelectDateVM.ApplicationPeriodFrom = null;
                        SelectDateVM.ApplicationPeriodTo = null;
                        selectChildVM.IsRead = false;
                        selectChildVM.Name = null;
                        selectChildVM.Surname = null;
                        selectChildVM.BirthdayDate = null;
                    }

                    IsRead = false;
                    SetApplicationType(selectedAbsenceType, setParentalWithWork, isAbsenceTypeChange);
                }
                else
                {
                    // Same period as the last call: no lookup, only the proposed type is
                    // recomputed.
                    SetApplicationType(selectedAbsenceType, setParentalWithWork, isAbsenceTypeChange);
                }
            }
        }

        public void Clear()
        {
            IsRead = false;
            IsExpandedApplication = false;
            SelectDateVM.Clear();
            SelectedTypeOfApplication = null;
            IsAddNew = false;
            // Resetting the remembered period makes the next ReadApplication query again, even for
            // the same dates.
            periodToPrevious = null;
            periodFromPrevious = null;
            applicationModel.Clear();
        }

        public bool Save(DateTime? birthdayDate, string name, string surname)
        {
            // A read-in or collapsed section has nothing to write, so it reports success without
            // calling the model.
            if (IsRead || !IsExpandedApplication)
            {
                return true;
            }
            var result = applicationModel.Save(SelectedTypeOfApplication, SelectDateVM.ApplicationPeriodFrom, SelectDateVM.ApplicationPeriodTo, birthdayDate, name, surname);
            return result;
        }

        public void ChangeEmp(int employeeId, IUnityContainer container)
        {
            // State from the previous employee is dropped before the model switches to the new
            // one.
            Clear();
            applicationModel.ChangeEmp(employeeId, container);
        }
    }
}
