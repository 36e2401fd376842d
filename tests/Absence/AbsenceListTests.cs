/*
 * Drives AbsenceListViewModel over an AbsenceHost. The first test opens the list with a preset
 * date range and a help callback. The other tests first load one employee's March events and then
 * hand the list an event instance, as the shell does after a save. After that hand-over, the list
 * must show the absences within the dates of the event it was given.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using DevExpress.Mvvm;
using DevExpress.Mvvm.POCO;
using PrilaDex.Administration.Interfaces;
using PrilaDex.Payroll.BusinessLayer;
using PrilaDex.Payroll.Common.ApplicationLayer.Absence.Lists.Events;
using PrilaDex.Payroll.Common.ApplicationLayer.Absence.Lists.ViewModels;
using PrilaDex.Payroll.Common.ApplicationLayer.Absence.Registration.ConfigurationAndConstants;
using PrilaDex.Payroll.Interfaces;
using PrilaDex.Payroll.Interfaces.Business;
using PrilaDex.Tests.PPK;
using Stubs.Host;
using Xunit;

namespace PrilaDex.Tests.Absence
{
    public class AbsenceListTests
    {
        [Fact]
        public void ListOpenedFromTheCalendarKeepsItsRangeAndHandsItsViewToTheHelp()
        {
            var container = new AbsenceHost().Container;
            var view = new object();
            object helped = null;
            // The help callback records the view it is handed, so the test can check that
            // UserControlLoaded passes it on.
            SetIDHelp help = v => helped = v;

            // Opened with no employees and with March 1 to April 30 as the range given by the
            // calendar.
            var list = ViewModelSource.Create(() => new AbsenceListViewModel(container, new List<int>(), new DateTime(2024, 3, 1), new DateTime(2024, 4, 30), 0,
                help, null, null, null, null));
            list.UserControlLoaded(view);

            // The range is kept as given; both dates already fall on month edges, so snapping
            // leaves them unchanged.
            Assert.Equal(new DateTime(2024, 3, 1), list.AbsencesDateRangeVM.AbsenceBeginDate);
            Assert.Equal(new DateTime(2024, 4, 30), list.AbsencesDateRangeVM.AbsenceEndDate);
            Assert.Same(view, helped);
        }

        /// <summary>
        /// The shell saves an employee's event (here a business trip over the week) and the open
        /// list reloads the absences within its dates.
        /// </summary>
        [Fact]
        public void ListReloadsEveryAbsenceWithinTheDatesOfAnEventTheShellSaved()
        {
            var host = new AbsenceHost();
            var employee = new EmplData { id = 7, Surname = "Nowak", Name1 = "Anna" };
            host.AddEmployee(employee);
            ((AdministrationStateManager)host.Container.Resolve<IAdministrationStateManager>()).SyncContext = new SynchronizationContext();
            // A lateness on Monday and a downtime from Wednesday to Thursday lie inside the trip's
            // dates.
            host.EventMgr.AddEvent(7, AbsenceMappings.EventsIds["Spóźnienie"], AbsenceHost.Monday, AbsenceHost.Monday, null);
            host.EventMgr.AddEvent(7, AbsenceMappings.EventsIds["Przestój w pracy"], AbsenceHost.Monday.AddDays(2), AbsenceHost.Monday.AddDays(3), null);
            // The trip, with definition 90002, covers Monday to Friday; it is the instance handed
            // to the list as saved.
            var trip = host.EventMgr.AddEvent(7, 90002, AbsenceHost.Monday, AbsenceHost.Monday.AddDays(4), null);
            var list = ViewModelSource.Create(() => new AbsenceListViewModel(host.Container, new List<int> { 7 }, new DateTime(2024, 3, 1), new DateTime(2024, 3, 31), 0,
                null, null, null, null, null));
            ((ISupportServices)list.AbsenceDataVM).ServiceContainer.RegisterService(new ViewServices(null, new List<string>()));
            list.AbsenceDataVM.LoadEventForEmployees(new DateTime(2024, 3, 1), new DateTime(2024, 3, 31), new List<IEmplData> { employee });

            list.RefreshDataInInstance(trip);

            // The two begin dates shown are Monday and Wednesday, those of the lateness and the
            // downtime; the trip itself is not among the displayed events.
            Assert.Equal(new[] { AbsenceHost.Monday, AbsenceHost.Monday.AddDays(2) }, list.AbsenceDataVM.EventsToDisplay.Select(x => x.BeginDate).OrderBy(x => x));
        }

        /// <summary>
        /// A vacation not yet settled, while the employee's settlement holds rows of another one.
        /// </summary>
        [Fact]
        public void AbsenceWithoutSettlementRowsOfItsOwnIsStillListed()
        {
            var host = new AbsenceHost();
            var employee = new EmplData { id = 7, Surname = "Nowak", Name1 = "Anna" };
            host.AddEmployee(employee);
            ((AdministrationStateManager)host.Container.Resolve<IAdministrationStateManager>()).SyncContext = new SynchronizationContext();
            ((HRMgr)host.Container.Resolve<IHRMgr>()).Component(7, 14457, 14455).AddRow(new DateTime(2024, 2, 5), new DateTime(2024, 2, 6), "800").EventId = 99;
            var vacation = host.EventMgr.AddEvent(7, AbsenceMappings.EventsIds["Urlop wypoczynkowy"], AbsenceHost.Monday, AbsenceHost.Monday.AddDays(1), null);
            var list = ViewModelSource.Create(() => new AbsenceListViewModel(host.Container, new List<int> { 7 }, new DateTime(2024, 3, 1), new DateTime(2024, 3, 31), 0,
                null, null, null, null, null));
            ((ISupportServices)list.AbsenceDataVM).ServiceContainer.RegisterService(new ViewServices(null, new List<string>()));
            list.AbsenceDataVM.LoadEventForEmployees(new DateTime(2024, 3, 1), new DateTime(2024, 3, 31), new List<IEmplData> { employee });

            list.RefreshDataInInstance(vacation);

            // The vacation is still the single displayed event, even with no rows of its own in
            // the settlement component.
            Assert.Equal(vacation.IdInst, list.AbsenceDataVM.EventsToDisplay.Single().IdInst);
        }
    }
}
