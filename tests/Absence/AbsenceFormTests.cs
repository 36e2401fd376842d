/*
 * Builds the registration view models with ViewModelSource over a fresh AbsenceHost, because xUnit
 * makes a new instance of the class for each test. Employee 7 works Monday to Friday of the host
 * week, eight hours a day. The tests check what each form does with a user's choices: saving a
 * vacation picked in the calendar, naming another absence from its type and subtype, totalling
 * hours, clearing an hourly range, warning on a long father's leave and naming a pick from the
 * list of all absences.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using DevExpress.Mvvm.POCO;
using PrilaDex.Payroll.BusinessLayer;
using PrilaDex.Payroll.Common.ApplicationLayer;
using PrilaDex.Payroll.Common.ApplicationLayer.Absence.Registration.ConfigurationAndConstants;
using PrilaDex.Payroll.Common.ApplicationLayer.Absence.Registration.Models;
using PrilaDex.Payroll.Common.ApplicationLayer.Absence.Registration.ViewModels;
using PrilaDex.Payroll.Common.ApplicationLayer.AbsenceRegistration.Models.Interfaces;
using PrilaDex.Payroll.Common.ApplicationLayer.AbsenceRegistration.ViewModels;
using PrilaDex.Payroll.Interfaces.Business;
using PrilaDex.Payroll.Interfaces.Cpp;
using Xunit;

namespace PrilaDex.Tests.Absence
{
    /// <summary>
    /// The vacation, other-absence and all-absences forms, built as the registration control
    /// builds them, over the absence model the start registers.
    /// </summary>
    public class AbsenceFormTests
    {
        /// <summary>
        /// The one employee every test works on, added to the host in the constructor.
        /// </summary>
        private const int EmpId = 7;
        private static readonly DateTime Monday = AbsenceHost.Monday;

        private readonly AbsenceHost host = new AbsenceHost();

        public AbsenceFormTests()
        {
            host.AddEmployee(new EmplData { id = EmpId, Surname = "Nowak", Name1 = "Anna" });
            // Gives employee 7 a row valued "8" in HR component 14516 for the whole current year,
            // ahead of any form being built.
            host.SetHrRow(EmpId, 14516, new[] { 14516 }, "8");
        }

        /// <summary>
        /// The forms take a close handler; the tests never close a form, so it does nothing.
        /// </summary>
        private static readonly EventHandler Closed = (s, e) => { };

        private SelectEmployeeViewmodel Employee() => host.SelectEmployee(EmpId);

        /// <summary>
        /// Builds the vacation form with the calendar's ranges preset and the absence type given by
        /// name, over the IAbsenceModel resolved from the host container and an empty array of
        /// extra tuples.
        /// </summary>
        private AbsenceViewModel Vacation(List<DateRange> dates, string type) =>
            ViewModelSource.Create(() => new AbsenceViewModel(Employee(), null, host.Container.Resolve<IAbsenceModel>(),
                new KipDictionaryDbStorage(null, null), host.Container.Resolve<IMainFrame>(), dates, Closed, new Tuple<string, int, bool>[0], type));

        /// <summary>
        /// Builds the other-absence form with the work manager and the container itself passed in,
        /// so the form can resolve what it needs from the same host.
        /// </summary>
        private OtherAbsencesViewModel Other() =>
            ViewModelSource.Create(() => new OtherAbsencesViewModel(Employee(), null, host.Container.Resolve<IAbsenceModel>(), host.Container.Resolve<IMainFrame>(),
                null, host.Container.Resolve<IWorkMgr>(), Closed, new Tuple<string, int, bool>[0], host.Container));

        [Fact]
        public void VacationPickedInTheCalendarIsSavedFromTheButtonsPanel()
        {
            // Preselects Monday to Wednesday, three work days of the host week, as an on-demand
            // vacation.
            var form = Vacation(new List<DateRange> { new DateRange(Monday, Monday.AddDays(2)) }, "Urlop wypoczynkowy na żądanie");

            Assert.True(form.ButtonsPanel.CanSaveAbsence());
            Assert.True(form.ButtonsPanel.SaveAbsence());

            // Single proves the panel stored exactly one event; its definition id must be the one
            // the mapping gives for the type name, and its dates must be the preset range
            // unchanged.
            var saved = host.EventMgr.Events.Single();
            Assert.Equal(AbsenceMappings.EventsIds["Urlop wypoczynkowy na żądanie"], saved.IdDef);
            Assert.Equal(Monday, saved.DataOd);
            Assert.Equal(Monday.AddDays(2), saved.DataDo);
        }

        [Fact]
        public void OtherAbsenceTypeAndSubtypeGiveTheEventNameAndTheRangeMode()
        {
            var form = Other();
            // Picking a type sets a default subtype; for a downtime that default is the
            // fixed-salary one, and the range is not restricted to hours.
            form.SelectedAbsenceType = form.AbsenceTypes.Single(x => x.Value == "Przestój w pracy");
            Assert.Equal(OtherAbsencesViewModel.DlaWynagrodzenStalych, form.SelectedSubType.Value);
            Assert.False(form.DateRangesVM.IsHourlyOnly);

            // The piecework-and-commission subtype changes the event name and shows the downtime
            // pay field.
            form.SelectedSubType = form.SubTypes.Single(x => x.Value == OtherAbsencesViewModel.DlaAkordowychIProwizyjnych);
            Assert.Equal("Przestój w pracy dla wynagrodzeń akordowych i prowizji", form.ConvertToAbsenceName(form.SelectedAbsenceType, form.SelectedSubType));
            Assert.True(form.IsPaymentForDowntimeVisible);

            form.SelectedAbsenceType = form.AbsenceTypes.Single(x => x.Value == OtherAbsencesViewModel.NieobecnoscUsprawiedliwionaPlatna);
            // For a paid justified absence, the hourly subtype switches the date ranges to hours
            // only.
            form.SelectedSubType = form.SubTypes.Single(x => x.Value == OtherAbsencesViewModel.Godzinowa);
            Assert.True(form.DateRangesVM.IsHourlyOnly);
            Assert.Equal("Nieobecność usprawiedliwiona godzinowa płatna", form.ConvertToAbsenceName(form.SelectedAbsenceType, form.SelectedSubType));
        }

        [Fact]
        public void HoursOfAnAbsenceLongerThanADayAreShownInTotal()
        {
            // Raises the daily hours from the host's 8 to 12 before the form is built.
            host.EventMgr.DailyHours[EmpId] = 12;
            var form = Other();
            form.SelectedAbsenceType = form.AbsenceTypes.Single(x => x.Value == "Przestój w pracy");

            // Monday to Thursday counts four work days of the host week, so the total is 4 × 12 =
            // 48 hours, shown as one sum even though it runs past a single day.
            form.DateRangesVM.PresetRanges(new[] { new DateRange(Monday, Monday.AddDays(3)) });

            Assert.Equal("48 godz. 0 min", form.DateRangesVM.AbsentHoursAndMinutes);
        }

        [Fact]
        public void ClearingTheDateOfAnHourlyRangeWithNoHoursLeavesItEmpty()
        {
            var model = host.Container.Resolve<IAbsenceModel>();
            model.ChangeEmp(EmpId);
            // A bare hourly range over the model for employee 7, with no form around it.
            var range = ViewModelSource.Create(() => new TimeRangeViewModel(model, host.Container.Resolve<IMainFrame>()));
            range.Date = Monday;
            // Leaves the range with a date and no start hour before the date is cleared.
            range.From = null;

            range.Date = null;

            Assert.True(range.IsRangeEmpty());
        }

        [Fact]
        public void FathersLeaveOfMoreThanFourteenDaysIsSavableWithAWarning()
        {
            var fathers = ViewModelSource.Create(() => new FathersAbsenceViewModel(host.Container, EmpId, false, host.Container.Resolve<IHRMgr>(),
                host.Container.Resolve<IReportMgr>(), null, null, null));
            fathers.SelectDateVM.ApplicationPeriodFrom = Monday;
            // Monday to Monday + 14 days is 15 calendar days counting both ends, one more than the
            // fourteen the message names.
            fathers.SelectDateVM.ApplicationPeriodTo = Monday.AddDays(14);

            // The save check still passes; the long duration shows only as a warning message with
            // a warning icon in place of the error icon.
            Assert.True(fathers.CanSave(false, out _));

            Assert.Equal("Urlop ojcowski nie powinien trwać dłużej niż 14 dni.", fathers.SelectDateVM.ErrorMessage);
            Assert.True(fathers.SelectDateVM.ShowWarningInsteadOfErrorIcon);
        }

        [Fact]
        public void EveryTypeOfTheAllAbsencesListHasItsOwnIdAndPickingOneNamesIt()
        {
            var all = ViewModelSource.Create(() => new AllAbsencesViewModel(Employee(), null, Closed));
            string picked = null;
            // AbsenceChanged passes the name of the picked type, which is captured here.
            all.AbsenceChanged += (s, name) => picked = name;

            all.SelectedAbsenceType = all.AbsenceTypes.Single(x => x.Value == "Spóźnienie");

            Assert.Equal("Spóźnienie", picked);
            // Every entry of the list must have a distinct ValueId, so no two types share an id.
            Assert.Equal(all.AbsenceTypes.Count, all.AbsenceTypes.Select(x => x.ValueId).Distinct().Count());
        }
    }
}
