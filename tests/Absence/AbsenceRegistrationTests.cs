/*
 * Tests the absence model and the events model resolved from an AbsenceHost in which employee 7
 * works Monday to Friday, eight hours a day. The model must be pointed at an employee and an
 * absence name, in that order, before it is asked anything. The tests cover saving, confirming and
 * updating events, and refusing overlaps with the conflicting instance named. They also cover
 * counting work days or calendar days, reading the vacation balance from HR data, edit limits in a
 * closed period and where absence names come from.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using DevExpress.Mvvm.POCO;
using PrilaDex.Payroll.BusinessLayer;
using PrilaDex.Payroll.Common.ApplicationLayer.Absence.Lists.ViewModels;
using PrilaDex.Payroll.Common.ApplicationLayer.Absence.Registration.ConfigurationAndConstants;
using PrilaDex.Payroll.Common.ApplicationLayer.Absence.Registration.Models;
using PrilaDex.Payroll.Common.ApplicationLayer.Absence.Registration.Models.Interfaces;
using PrilaDex.Payroll.Common.ApplicationLayer.AbsenceRegistration;
using PrilaDex.Payroll.Common.ApplicationLayer.AbsenceRegistration.Models.Interfaces;
using PrilaDex.Payroll.Interfaces.Business;
using PrilaDex.Payroll.Interfaces.Cpp;
using Stubs.Host;
using Xunit;

namespace PrilaDex.Tests.Absence
{
    public class AbsenceRegistrationTests
    {
        private const int EmpId = 7;
        private static readonly DateTime Monday = AbsenceHost.Monday;

        private readonly AbsenceHost host = new AbsenceHost();

        public AbsenceRegistrationTests()
        {
            host.AddEmployee(new EmplData { id = EmpId, Surname = "Nowak", Name1 = "Anna" });
            host.SetHrRow(EmpId, 14516, new[] { 14516 }, "8");
        }

        /// <summary>
        /// Selects the employee before the absence, so the absence is looked up for employee 7.
        /// </summary>
        private IAbsenceModel Model(string absenceName)
        {
            var model = host.Container.Resolve<IAbsenceModel>();
            model.ChangeEmp(EmpId);
            model.ChangeAbsence(absenceName);
            return model;
        }

        [Fact]
        public void VacationIsSavedAsEventAndConfirmedByExecutingIt()
        {
            var model = Model("Urlop wypoczynkowy");

            // A last argument of 0 saves a new absence and returns its instance id; the next test
            // passes an existing id to update one.
            int id = model.SaveAbsence(Monday, Monday.AddDays(2), false, 0);

            Assert.True(id > 0);
            Assert.Equal(AbsenceMappings.EventsIds["Urlop wypoczynkowy"], host.EventMgr.Events.Single(e => e.IdInst == id).IdDef);
            Assert.True(model.ConfirmAbsence(id));
            Assert.True(host.EventMgr.Events.Single(e => e.IdInst == id).IsClosed);
        }

        [Fact]
        public void UpdateRefusedForAnOverlapIsNotReportedAsSaved()
        {
            var model = Model("Urlop wypoczynkowy");
            int id = model.SaveAbsence(Monday, Monday.AddDays(1), false, 0);
            // An unpaid leave on Thursday and Friday, saved straight through the events model.
            host.Container.Resolve<IEventsModel>().SaveEvent(EmpId, AbsenceMappings.EventsIds["Urlop bezpłatny"], Monday.AddDays(3), Monday.AddDays(4));

            // Stretching the vacation to Friday would overlap the unpaid leave, so the update
            // returns 0 and not the id.
            Assert.Equal(0, model.SaveAbsence(Monday, Monday.AddDays(4), false, id));
        }

        [Fact]
        public void KindChangeThatCannotBeSavedKeepsTheOldAbsence()
        {
            var eventsModel = host.Container.Resolve<IEventsModel>();
            // Definition 2997 is the one the mapping names "Urlop wypoczynkowy", as a later test
            // shows.
            var old = eventsModel.SaveEvent(EmpId, 2997, Monday, Monday.AddDays(1));
            eventsModel.SaveEvent(EmpId, AbsenceMappings.EventsIds["Urlop bezpłatny"], Monday.AddDays(3), Monday.AddDays(4));
            // Changes the kind and stretches the range to Friday, over the unpaid leave saved on
            // Thursday and Friday.
            var change = new UpdateEvent(eventsModel, EmpId, AbsenceMappings.EventsIds["Urlop okolicznościowy"], Monday, Monday.AddDays(4), old, x => { });

            Assert.False(UpdateEvent.UpdateEventsList(new List<UpdateEvent> { change }, out _, null));
            // After the refusal, the old event still exists with its kind and dates unchanged.
            Assert.Contains(host.EventMgr.Events, e => e.IdDef == 2997 && e.DataOd == Monday && e.DataDo == Monday.AddDays(1));
        }

        [Fact]
        public void OverlappingEventIsRefusedWithTheConflictNamed()
        {
            var eventsModel = host.Container.Resolve<IEventsModel>();
            var saved = eventsModel.SaveEvent(EmpId, 2997, Monday, Monday.AddDays(4));

            // Thursday to the next Tuesday overlaps the saved Monday-to-Friday event on Thursday
            // and Friday.
            bool canAdd = eventsModel.CanAddEvent(EmpId, 17, Monday.AddDays(3), Monday.AddDays(8), out _, out _, out var code, out var conflicts);

            Assert.False(canAdd);
            Assert.Equal(AbsenceRegistrationEnums.EventErrorCode.ERROR_IEV_OVERLAP, code);
            // The conflicts list holds exactly the saved instance.
            Assert.Equal(new List<int> { saved.IdInst }, conflicts);
        }

        [Fact]
        public void UnpaidLeaveCountsCalendarDaysWhileVacationCountsWorkDays()
        {
            // Monday to Sunday is seven calendar days, of which the host week has five work days.
            var unpaid = Model("Urlop bezpłatny").GetNumberOfWorkDays(Monday, Monday.AddDays(6), false);
            var vacation = Model("Urlop wypoczynkowy").GetNumberOfWorkDays(Monday, Monday.AddDays(6), false);

            Assert.Equal(7, unpaid.DaysByDailyNorm);
            Assert.Equal(5, vacation.DaysByDailyNorm);
            // Five work days at eight hours each gives 40 hours.
            Assert.Equal(40, vacation.Hours);
        }

        [Fact]
        public void VacationDaysAreRecomputedFromHoursWhenTheScheduleDiffersFromTheNorm()
        {
            // Cuts the schedule to four hours a day, away from the eight-hour norm.
            host.EventMgr.DailyHours[EmpId] = 4;

            // Five work days at four hours are 20 hours; 20 / 8 gives 2.5 days by the norm, not 5.
            var vacation = Model("Urlop wypoczynkowy").GetNumberOfWorkDays(Monday, Monday.AddDays(4), false);

            Assert.Equal(2.5, vacation.DaysByDailyNorm);
        }

        [Fact]
        public void HourlyVacationIsExpressedInDaysOfTheDailyNorm()
        {
            // An hourly vacation from 8:00 to 12:00 is four hours, and 4 / 8 gives half a day.
            var vacation = Model("Urlop wypoczynkowy").GetNumberOfWorkDays(Monday.AddHours(8), Monday.AddHours(12), true);

            Assert.Equal(0.5, vacation.DaysByDailyNorm);
        }

        [Fact]
        public void VacationBalanceIsReadFromHrDataAndANegativeOverdueLimitBecomesZero()
        {
            // The five values go to the five attribute ids in order, in a row covering the current
            // year.
            host.SetHrRow(EmpId, 14211, new[] { 14206, 14290, 14205, 15429, 14214 }, "12", "96", "4", "3", "5");

            var balance = Model("Urlop wypoczynkowy").ReadVacationBalance();

            Assert.Equal(12, balance.VacationDaysLeft);
            Assert.Equal(96, balance.VacationHoursLeft);
            // Overdue days come out as 0 rather than any value derived from the row.
            Assert.Equal(0, balance.VacationOverdueDays);
            Assert.Equal(4, balance.VacationOnDemandDaysLeft);
        }

        [Fact]
        public void BeginOfAnAbsenceInAClosedPeriodCannotBeEdited()
        {
            ((PeriodMgr)host.Container.Resolve<IPeriodMgr>()).FirstOpenDays[EmpId] = new DateTime(2024, 4, 1);
            // The first open day of employee 7 is April 1, so the March absence begins in a closed
            // period.
            var eventsModel = host.Container.Resolve<IEventsModel>();
            var instance = eventsModel.SaveEvent(EmpId, 2997, Monday, Monday.AddDays(2));

            var constraints = eventsModel.GetDatesConstraints(new[] { instance }, EmpId);

            Assert.False(constraints.CanEditBegin);
            Assert.Equal(DateTime.MinValue, constraints.MinBegin);
            // With no instances and employee 0 there is nothing closed, so the begin stays
            // editable.
            Assert.True(eventsModel.GetDatesConstraints(null, 0).CanEditBegin);
        }

        [Fact]
        public void AbsenceNameComesFromTheMappingBeforeTheDefinitionManager()
        {
            var definitions = (EventDefMgr)host.Container.Resolve<IEventDefMgr>();
            // Definition names are set for a mapped id and an unmapped one.
            definitions.Names[2997] = "UW";
            definitions.Names[90001] = "Szkolenie";
            var eventsModel = host.Container.Resolve<IEventsModel>();

            // 2997 is in the mapping, so its mapped name wins over "UW"; 90001 is not, so the
            // definition manager's name is used; 90002 is in neither and gives null.
            Assert.Equal("Urlop wypoczynkowy", eventsModel.GetAbsenceName(2997));
            Assert.Equal("Szkolenie", eventsModel.GetAbsenceName(90001));
            Assert.Null(eventsModel.GetAbsenceName(90002));
        }

        [Fact]
        public void SeveralEmployeesPickedForTheListAreCountedInTheSelectionText()
        {
            var cppEmployeeMgr = (CppEmployeeMgr)host.Container.Resolve<ICppEmployeeMgr>();
            // Two employees stand as already picked in the C++ employee manager.
            cppEmployeeMgr.Picked.Add(new EmplData { id = 1 });
            cppEmployeeMgr.Picked.Add(new EmplData { id = 2 });
            var selection = ViewModelSource.Create(() => new SelectEmployeeMultiSelectionViewmodel(cppEmployeeMgr));
            bool changed = false;
            selection.EmployeeSelectionChanged += (s, e) => changed = true;

            // Reads the picked employees, raises EmployeeSelectionChanged, and sets the selection
            // text to the count of two.
            selection.EmployeeMultiSelection();

            Assert.True(changed);
            Assert.Equal("Wybrano 2 pracowników", selection.EmployeeText);
            Assert.Equal(2, selection.SelectedEmployee.Count);
        }
    }
}
