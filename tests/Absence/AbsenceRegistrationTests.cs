using System;
using System.Collections.Generic;
using System.Linq;
using DevExpress.Mvvm.POCO;
using PrilaDex.Payroll.BusinessLayer;
using PrilaDex.Payroll.Common.ApplicationLayer.Absence.Lists.ViewModels;
using PrilaDex.Payroll.Common.ApplicationLayer.Absence.Registration.ConfigurationAndConstants;
using PrilaDex.Payroll.Common.ApplicationLayer.Absence.Registration.Models;
using PrilaDex.Payroll.Common.ApplicationLayer.AbsenceRegistration;
using PrilaDex.Payroll.Common.ApplicationLayer.AbsenceRegistration.Models.Interfaces;
using PrilaDex.Payroll.Common.ViewLayer;
using PrilaDex.Payroll.Interfaces.Business;
using PrilaDex.Payroll.Interfaces.Cpp;
using Stubs.Host;
using Xunit;

namespace PrilaDex.Tests.Absence
{
    public class AbsenceRegistrationTests
    {
        private const int EmpId = 7;
        private static readonly DateTime Monday = new DateTime(2024, 3, 4);

        private readonly IUnityContainer container = new UnityContainer();
        private readonly EventMgr eventMgr;
        private readonly HRMgr hrMgr;

        public AbsenceRegistrationTests()
        {
            HostServices.Register(container);
            new PayrollModule(container).Initialize();
            eventMgr = (EventMgr)container.Resolve<IEventMgr>();
            hrMgr = (HRMgr)container.Resolve<IHRMgr>();
            ((EmployeeMgr)container.Resolve<IEmployeeMgr>()).Employees.Add(new EmplData { id = EmpId, Surname = "Nowak", Name1 = "Anna" });
            var workDays = new HashSet<DateTime>();
            for (int i = 0; i < 5; i++)
            {
                workDays.Add(Monday.AddDays(i));
            }

            eventMgr.WorkDays[EmpId] = workDays;
            eventMgr.DailyHours[EmpId] = 8;
            SetHrRow(14516, new[] { 14516 }, "8");
        }

        private void SetHrRow(int compId, int[] attrIds, params string[] values)
        {
            hrMgr.Component(EmpId, compId, attrIds).AddRow(new DateTime(DateTime.Now.Year, 1, 1), new DateTime(DateTime.Now.Year, 12, 31), values);
        }

        private IAbsenceModel Model(string absenceName)
        {
            var model = container.Resolve<IAbsenceModel>();
            model.ChangeEmp(EmpId);
            model.ChangeAbsence(absenceName);
            return model;
        }

        [Fact]
        public void VacationIsSavedAsEventAndConfirmedByExecutingIt()
        {
            var model = Model("Urlop wypoczynkowy");

            int id = model.SaveAbsence(Monday, Monday.AddDays(2), false, 0);

            Assert.True(id > 0);
            Assert.Equal(AbsenceMappings.EventsIds["Urlop wypoczynkowy"], eventMgr.Events.Single(e => e.IdInst == id).IdDef);
            Assert.True(model.ConfirmAbsence(id));
            Assert.True(eventMgr.Events.Single(e => e.IdInst == id).IsClosed);
        }

        [Fact]
        public void OverlappingEventIsRefusedWithTheConflictNamed()
        {
            var eventsModel = container.Resolve<IEventsModel>();
            var saved = eventsModel.SaveEvent(EmpId, 2997, Monday, Monday.AddDays(4));

            bool canAdd = eventsModel.CanAddEvent(EmpId, 17, Monday.AddDays(3), Monday.AddDays(8), out _, out _, out var code, out var conflicts);

            Assert.False(canAdd);
            Assert.Equal(AbsenceRegistrationEnums.EventErrorCode.ERROR_IEV_OVERLAP, code);
            Assert.Equal(new List<int> { saved.IdInst }, conflicts);
        }

        [Fact]
        public void UnpaidLeaveCountsCalendarDaysWhileVacationCountsWorkDays()
        {
            var unpaid = Model("Urlop bezpłatny").GetNumberOfWorkDays(Monday, Monday.AddDays(6), false);
            var vacation = Model("Urlop wypoczynkowy").GetNumberOfWorkDays(Monday, Monday.AddDays(6), false);

            Assert.Equal(7, unpaid.DaysByDailyNorm);
            Assert.Equal(5, vacation.DaysByDailyNorm);
            Assert.Equal(40, vacation.Hours);
        }

        [Fact]
        public void VacationDaysAreRecomputedFromHoursWhenTheScheduleDiffersFromTheNorm()
        {
            eventMgr.DailyHours[EmpId] = 4;

            var vacation = Model("Urlop wypoczynkowy").GetNumberOfWorkDays(Monday, Monday.AddDays(4), false);

            Assert.Equal(2.5, vacation.DaysByDailyNorm);
        }

        [Fact]
        public void HourlyVacationIsExpressedInDaysOfTheDailyNorm()
        {
            var vacation = Model("Urlop wypoczynkowy").GetNumberOfWorkDays(Monday.AddHours(8), Monday.AddHours(12), true);

            Assert.Equal(0.5, vacation.DaysByDailyNorm);
        }

        [Fact]
        public void VacationBalanceIsReadFromHrDataAndANegativeOverdueLimitBecomesZero()
        {
            SetHrRow(14211, new[] { 14206, 14290, 14205, 15429, 14214 }, "12", "96", "4", "3", "5");

            var balance = Model("Urlop wypoczynkowy").ReadVacationBalance();

            Assert.Equal(12, balance.VacationDaysLeft);
            Assert.Equal(96, balance.VacationHoursLeft);
            Assert.Equal(0, balance.VacationOverdueDays);
            Assert.Equal(4, balance.VacationOnDemandDaysLeft);
        }

        [Fact]
        public void BeginOfAnAbsenceInAClosedPeriodCannotBeEdited()
        {
            ((PeriodMgr)container.Resolve<IPeriodMgr>()).FirstOpenDays[EmpId] = new DateTime(2024, 4, 1);
            var eventsModel = container.Resolve<IEventsModel>();
            var instance = eventsModel.SaveEvent(EmpId, 2997, Monday, Monday.AddDays(2));

            var constraints = eventsModel.GetDatesConstraints(new[] { instance }, EmpId);

            Assert.False(constraints.CanEditBegin);
            Assert.Equal(DateTime.MinValue, constraints.MinBegin);
            Assert.True(eventsModel.GetDatesConstraints(null, 0).CanEditBegin);
        }

        [Fact]
        public void AbsenceNameComesFromTheMappingBeforeTheDefinitionManager()
        {
            var definitions = (EventDefMgr)container.Resolve<IEventDefMgr>();
            definitions.Names[2997] = "UW";
            definitions.Names[90001] = "Szkolenie";
            var eventsModel = container.Resolve<IEventsModel>();

            Assert.Equal("Urlop wypoczynkowy", eventsModel.GetAbsenceName(2997));
            Assert.Equal("Szkolenie", eventsModel.GetAbsenceName(90001));
            Assert.Null(eventsModel.GetAbsenceName(90002));
        }

        [Fact]
        public void SeveralEmployeesPickedForTheListAreCountedInTheSelectionText()
        {
            var cppEmployeeMgr = (CppEmployeeMgr)container.Resolve<ICppEmployeeMgr>();
            cppEmployeeMgr.Picked.Add(new EmplData { id = 1 });
            cppEmployeeMgr.Picked.Add(new EmplData { id = 2 });
            var selection = ViewModelSource.Create(() => new SelectEmployeeMultiSelectionViewmodel(cppEmployeeMgr));
            bool changed = false;
            selection.EmployeeSelectionChanged += (s, e) => changed = true;

            selection.EmployeeMultiSelection();

            Assert.True(changed);
            Assert.Equal("Wybrano 2 pracowników", selection.EmployeeText);
            Assert.Equal(2, selection.SelectedEmployee.Count);
        }
    }
}
