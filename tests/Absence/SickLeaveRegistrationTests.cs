/*
 * Tests sick leave registration through the sick leaves model. Each test picks a sick leave kind
 * and sets a period with hospital days or a child's birthday and age limit. It then saves and
 * checks the events recorded by the host's event manager. The model is bound to employee 7 before
 * the kind is chosen. HR storage errors are thrown as exceptions, so any one of them fails the
 * test.
 */
using System;
using System.Linq;
using PrilaDex.Payroll.BusinessLayer;
using PrilaDex.Payroll.Common.ApplicationLayer.Absence.Registration.ConfigurationAndConstants;
using PrilaDex.Payroll.Common.ApplicationLayer.Absence.Registration.Models;
using PrilaDex.Payroll.Common.ApplicationLayer.AbsenceRegistration.Models.Interfaces;
using PrilaDex.Payroll.Common.Interfaces.Absence;
using PrilaDex.Payroll.Interfaces.Business;
using Stubs.Host;
using Xunit;

namespace PrilaDex.Tests.Absence
{
    public class SickLeaveRegistrationTests
    {
        private const int EmpId = 7;
        private readonly AbsenceHost host = new AbsenceHost();

        private SickLeavesModel Model(string sickLeave)
        {
            var container = host.Container;
            var model = new SickLeavesModel(container.Resolve<IEventsModel>(),
                empId => new HrDataStorage(empId, () => container.Resolve<IHRMgr>(), x => throw new InvalidOperationException(x)),
                null, container.Resolve<IHRMgr>(), container.Resolve<IAbsenceStatesRepo>(), container.Resolve<IEmployeeMgr>(),
                container.Resolve<IPeriodMgr>(), container.Resolve<IReportMgr>(), null);
            // The employee must be set before the sick leave kind.
            model.ChangeEmp(EmpId);
            model.ChangeSickLeave(sickLeave);
            return model;
        }

        private DateTime[] Saved(string absence)
        {
            // Single fails unless exactly one event has the absence's definition; the helper
            // returns that event's start and end dates.
            var e = host.EventMgr.Events.Single(x => x.IdDef == AbsenceMappings.EventsIds[absence]);
            return new[] { e.DataOd.Value, e.DataDo.Value };
        }

        [Fact]
        public void HospitalDaysAreSavedAsAHospitalStayFollowedByTheSicknessAndBothAreLinked()
        {
            var model = Model("Choroba");
            // The third argument is the number of hospital days at the start of the period; the
            // last two are the child's birthday and age limit, unused here.
            model.SetHospitalStayAndSickLeaveDates(new DateTime(2024, 3, 1), new DateTime(2024, 3, 10), 3, null, 0);

            Assert.True(model.SaveEvents(out _));
            Assert.True(model.SaveInstances());

            // Three hospital days from March 1 give a hospital stay from March 1 to 3, and the
            // sickness takes the rest, March 4 to 10.
            Assert.Equal(new[] { new DateTime(2024, 3, 1), new DateTime(2024, 3, 3) }, Saved("Pobyt w szpitalu"));
            Assert.Equal(new[] { new DateTime(2024, 3, 4), new DateTime(2024, 3, 10) }, Saved("Choroba"));
            // SaveInstances made a single linkage, holding the ids of exactly the two saved
            // events.
            var linked = ((AbsenceStatesRepo)host.Container.Resolve<IAbsenceStatesRepo>()).Linkages.Single();
            Assert.Equal(host.EventMgr.Events.Select(e => e.IdInst).OrderBy(x => x), linked.OrderBy(x => x));
        }

        [Fact]
        public void ChildCareTurnsIntoFamilyMemberCareFromTheChildsBirthdayOfTheAgeLimit()
        {
            var model = Model("Opieka nad dzieckiem");
            // A child born on 2010-03-06 with an age limit of 14 reaches it on 2024-03-06, which
            // falls inside the March 1 to 10 period.
            model.SetHospitalStayAndSickLeaveDates(new DateTime(2024, 3, 1), new DateTime(2024, 3, 10), 0, new DateTime(2010, 3, 6), 14);

            Assert.True(model.SaveEvents(out _));

            Assert.Equal(new[] { new DateTime(2024, 3, 1), new DateTime(2024, 3, 5) }, Saved("Opieka nad dzieckiem"));
            // The childcare ends the day before that birthday, and family member care runs from
            // the birthday to the end of the period.
            Assert.Equal(new[] { new DateTime(2024, 3, 6), new DateTime(2024, 3, 10) }, Saved("Opieka nad chorym członkiem rodziny"));
        }

        [Fact]
        public void SicknessOverlappingAnotherAbsenceIsNotSaved()
        {
            // A vacation from March 8 to 12 overlaps the sickness period of March 1 to 10.
            host.EventMgr.AddEvent(EmpId, AbsenceMappings.EventsIds["Urlop wypoczynkowy"], new DateTime(2024, 3, 8), new DateTime(2024, 3, 12), null);
            var model = Model("Choroba");
            model.SetHospitalStayAndSickLeaveDates(new DateTime(2024, 3, 1), new DateTime(2024, 3, 10), 0, null, 0);

            Assert.False(model.SaveEvents(out var message));

            Assert.False(string.IsNullOrEmpty(message));
            // Only the vacation remains; no part of the sickness was saved.
            Assert.Single(host.EventMgr.Events);
        }
    }
}
