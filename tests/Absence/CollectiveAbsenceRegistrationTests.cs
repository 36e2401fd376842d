/*
 * Tests the collective absence registration for two employees at once. Each test builds the
 * registration view model around a category sub view model and a model factory, then saves or
 * confirms, and checks the events that the host's event manager recorded. The constructor
 * registers employees 7 and 8, and Collective gives them different date ranges starting on the
 * host's Monday. A test can therefore close the period of one employee and see only the other's
 * event saved.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using DevExpress.Mvvm.POCO;
using PrilaDex.Payroll.BusinessLayer;
using PrilaDex.Payroll.Common.ApplicationLayer;
using PrilaDex.Payroll.Common.ApplicationLayer.Absence.Lists.ViewModels;
using PrilaDex.Payroll.Common.ApplicationLayer.Absence.Registration;
using PrilaDex.Payroll.Common.ApplicationLayer.Absence.Registration.ConfigurationAndConstants;
using PrilaDex.Payroll.Common.ApplicationLayer.Absence.Registration.Models;
using PrilaDex.Payroll.Common.ApplicationLayer.Absence.Registration.ViewModels;
using PrilaDex.Payroll.Common.ApplicationLayer.Absence.Registration.ViewModels.VacationLeave.CollectiveLeaves;
using PrilaDex.Payroll.Common.Interfaces.Absence;
using PrilaDex.Payroll.Interfaces.Business;
using PrilaDex.Payroll.Interfaces.Cpp;
using Stubs.Host;
using Xunit;

namespace PrilaDex.Tests.Absence
{
    /// <summary>
    /// The collective registration, its view model built as its control builds it.
    /// </summary>
    public class CollectiveAbsenceRegistrationTests
    {
        private static readonly DateTime Monday = AbsenceHost.Monday;
        /// <summary>
        /// A new host for each test, since xUnit creates a fresh instance of the class for every
        /// test, so events saved by one test never show in another.
        /// </summary>
        private readonly AbsenceHost host = new AbsenceHost();

        public CollectiveAbsenceRegistrationTests()
        {
            // Each employee goes both into the host and into the employee manager the container
            // resolves, because the view model takes that manager as a separate argument.
            foreach (var emp in new[] { new EmplData { id = 7, Surname = "Nowak", Name1 = "Anna" }, new EmplData { id = 8, Surname = "Kowalski", Name1 = "Jan" } })
            {
                host.AddEmployee(emp);
                ((CppEmployeeMgr)host.Container.Resolve<ICppEmployeeMgr>()).Employees.Add(emp);
            }
        }

        private CollectiveAbsenceRegistrationViewModel Collective(string guid, ICollectiveSubVM subVm, Func<CustomModel, IAbsenceModel> model)
        {
            var container = host.Container;
            // Each call of the factory builds the absence model over a fresh custom model from the
            // host.
            Func<IAbsenceModel> factory = () => model(host.CustomModel());
            // Employee 7 gets three days, Monday to Wednesday, and employee 8 gets two days,
            // Monday to Tuesday.
            var ranges = new List<EmpDateRanges>
            {
                new EmpDateRanges { EmpId = 7, Ranges = { new DateRange(Monday, Monday.AddDays(2)) } },
                new EmpDateRanges { EmpId = 8, Ranges = { new DateRange(Monday, Monday.AddDays(1)) } }
            };
            EventHandler closed = (s, e) => { };
            return ViewModelSource.Create(() => new CollectiveAbsenceRegistrationViewModel(guid, closed, ranges,
                container.Resolve<ICppEmployeeMgr>(), container.Resolve<IMainFrame>(), container.Resolve<IPeriodMgr>(), factory, subVm, null));
        }

        /// <summary>
        /// Gives the category's predefined types negative ids in list order: the first is -1, the
        /// second -2, and so on.
        /// </summary>
        private static ObservableCollection<DictionaryElement> Types(string guid) =>
            new ObservableCollection<DictionaryElement>(AbsenceConfiguration.CategoryGuidToPredefinedTypes[guid].Select((x, i) => new DictionaryElement(x, -1 - i)));

        [Fact]
        public void VacationIsConfirmedForEachEmployeeAndARangeInAClosedPeriodIsListed()
        {
            const string guid = "51C2AC65-E1ED-4D33-84FB-ADD5A25B2C6A";
            ((PeriodMgr)host.Container.Resolve<IPeriodMgr>()).FirstOpenDays[8] = Monday.AddDays(7);
            var vm = Collective(guid, ViewModelSource.Create(() => new CollectiveLeavesViewModel(Types(guid))),
                custom => new VacationModel(custom, host.Container.Resolve<IAbsenceStatesRepo>(), custom.StorageFactory, custom.EventsModel));

            Assert.True(vm.HasEmployee(8));
            Assert.True(vm.ButtonsPanel.CanSaveAbsence());
            Assert.True(vm.ButtonsPanel.ConfirmAbsence());

            // Single fails unless exactly one event was saved, and it must be employee 7's.
            var saved = host.EventMgr.Events.Single();
            Assert.Equal(7, saved.IdPracownika);
            Assert.Equal(AbsenceMappings.EventsIds["Urlop wypoczynkowy"], saved.IdDef);
            Assert.True(saved.IsClosed);
            // The message for the skipped employee gives their surname and first name, then the
            // range's start date.
            Assert.StartsWith("Kowalski Jan, 2024-03-04", vm.Messages.Single());
            // Once the registration is confirmed, it can't be saved again.
            Assert.False(vm.ButtonsPanel.CanSaveAbsence());
        }

        [Fact]
        public void PieceworkDowntimeIsSavedUnderItsOwnEventWithItsPay()
        {
            const string guid = "9BA7AD70-59D4-4C9A-93DB-D722B6B5B35E";
            var others = ViewModelSource.Create(() => new CollectiveOthersViewModel(Types(guid)));
            // With the piecework subtype, the downtime is saved under its own event definition
            // rather than the plain downtime one.
            others.SelectedAbsenceType = others.AbsenceTypes.Single(x => x.Value == "Przestój w pracy");
            others.SelectedSubType = "Dla wynagrodzeń akordowych i prowizyjnych";
            others.PaymentForDowntime = 25.5;
            var vm = Collective(guid, others, custom => new OtherModel(custom, host.Container.Resolve<IAbsenceStatesRepo>(), custom.StorageFactory));

            Assert.True(vm.Save());

            var pieceworkId = AbsenceMappings.EventsIds["Przestój w pracy dla wynagrodzeń akordowych i prowizji"];
            // One event per employee, both under the piecework definition.
            Assert.Equal(new[] { pieceworkId, pieceworkId }, host.EventMgr.Events.Select(x => (int)x.IdDef));
            // The pay is stored as text in the related HR data of the first saved event and reads
            // back as "25.5".
            Assert.Equal("25.5", host.Container.Resolve<IAbsenceStatesRepo>().ReadRelatedHrDataOrNull((int)host.EventMgr.Events[0].IdInst, 13126, 13126).Value);
        }
    }
}
