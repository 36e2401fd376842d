/*
 * Tests how buffered employee and absence data is exported to the remote HR service. The
 * synchronizer runs over a link whose SQL procedures return the rows registered for them, and
 * whose API records each request and answers it with the reply registered for its path. Each test
 * starts the service through Start, seeds the SQL rows and the repositories' export buffers, then
 * awaits ExportAllDataFromBuffer. It then checks the recorded requests and what is still queued.
 * Employees with incomplete HR data and their events stay in the buffer, and a refused user upload
 * leaves everything queued and sends no balances.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using PrilaDex.Payroll.Absences.Definitions;
using PrilaDex.Payroll.BusinessLayer;
using PrilaDex.Payroll.EvlaRix.ApplicationLayer.Interfaces;
using PrilaDex.Payroll.EvlaRix.ApplicationLayer.Services;
using PrilaDex.Payroll.EvlaRix.BusinessLayer;
using PrilaDex.Payroll.EvlaRix.BusinessLayer.Entities;
using PrilaDex.Payroll.EvlaRix.BusinessLayer.EvlaRixObject;
using PrilaDex.Payroll.EvlaRix.Interfaces;
using PrilaDex.Payroll.EvlaRix.Interfaces.Exceptions;
using PrilaDex.Payroll.Interfaces.Cpp;
using PrilaDex.PIT.ApplicationLayer;
using Stubs.Host;
using Xunit;

namespace PrilaDex.Tests.EvlaRix
{
    public class SynchronizeDataTests
    {
        /// <summary>
        /// The service started by hand (the licence stand-in grants nothing), its connection built,
        /// and the synchronizer it hands the connection to.
        /// </summary>
        private static ISynchronizeData Start(EvlaRixLink link)
        {
            var service = (EvlaRixService)link.Get<IHRsysService>();
            service.Initialize();
            // Comes before the synchronizer is resolved on the next line, so the service already
            // holds the connection it hands over.
            service.InitilizeConnection();
            return link.Get<ISynchronizeData>();
        }

        /// <summary>
        /// Both employees are active and have an e-mail address. Only employee 1 gets a position
        /// and a balance row, so employee 2 is the one whose HR data is incomplete.
        /// </summary>
        private static void TwoEmployeesSecondWithoutPosition(EvlaRixLink link)
        {
            link.Sql.Register("[KD].[kd_EvlaRix_GetAllActiveEmployees]",
                new EmployeesSqlResultData { Idpracownika = 1, Nazwisko = "Nowak", Imie1 = "Anna" },
                new EmployeesSqlResultData { Idpracownika = 2, Nazwisko = "Kowal", Imie1 = "Jan" });
            link.Sql.Register("[KD].[kd_EvlaRix_GetAllEmployeesEMail]", new SqlResultIntString { Id = 1, Value = "anna@firma.pl" }, new SqlResultIntString { Id = 2, Value = "jan@firma.pl" });
            link.Sql.Register("[KD].[kd_EvlaRix_GetAllEmployeesPosition]", new SqlResultIntString { Id = 1, Value = "Kadrowa" });
            link.Sql.Register("[KD].[kd_EvlaRix_GetBalanceForIDs]", new EvlaRixEmployeeDimension { UserIdentifier = "1", WorkingTime = 1 });
            // The same ids also go into the employee manager, so both sources know the two
            // employees.
            var employees = (CppEmployeeMgr)link.Get<ICppEmployeeMgr>();
            employees.Employees.Add(new EmplData { id = 1 });
            employees.Employees.Add(new EmplData { id = 2 });
        }

        [Fact]
        public async Task FirstExportSendsCompleteEmployeesAndKeepsTheIncompleteOnesQueued()
        {
            using (var link = new EvlaRixLink())
            {
                var sync = Start(link);
                TwoEmployeesSecondWithoutPosition(link);
                var requests = (RequestDataRepository)link.Get<IRequestDataRepository>();
                // Queues an initialization request; the last assertion expects the export to mark
                // it finished.
                requests.SaveNewData("{}", true);
                // Empty successful replies are registered for the three paths this export is
                // expected to call: user update, entitlement set and instance finish.
                link.Api.Reply("v1/users/update", null);
                link.Api.Reply("v1/holiday/entitlement/set", null);
                link.Api.Reply("v1/instance/finish", null);
                var display = new List<IImportFromEvlaRixItemDisplay>();

                // Starts the initialization run first, so the export that follows is the
                // initializing one the saved request belongs to.
                link.Get<IHRsysService>().StartSynchronizeInitializeData();
                await sync.ExportAllDataFromBuffer(new HashSet<int>(), display);

                // Only employee 1 is uploaded, because employee 2 has no position. The entitlement
                // request likewise begins with employee 1's balance.
                var users = link.Api.Requests.Single(r => r.Item1 == "v1/users/update").Item2["parameters"]["Users"];
                Assert.Equal(new[] { "1" }, users.Select(u => (string)u["Identifier"]));
                Assert.Equal("1", (string)link.Api.Requests.Single(r => r.Item1 == "v1/holiday/entitlement/set").Item2["parameters"]["holidays"][0]["UserIdentifier"]);
                // The held-back employee is reported once, named surname first, with the missing
                // position field in its description.
                var missing = Assert.Single(display);
                Assert.Equal("Kowal Jan", missing.EmployeeName);
                Assert.Equal("Brakujące dane kadrowe: ‘stanowisko’", missing.Description);
                // Employee 2 stays in the export buffer for a later run, and only employee 1 is
                // recorded as synchronized and active.
                Assert.Equal(new[] { 2 }, link.Get<IEventDefinitionRepository>().GetIdsListToExport(SynchronizationItemType.Employee));
                Assert.Equal(new[] { 1 }, link.Get<IEmployeesInfoRepository>().GetEmployeeSynchronizedAndActive());
                Assert.True(requests.InitializationFinished);
            }
        }

        [Fact]
        public async Task RefusedEmployeeUploadLeavesTheBufferAndSendsNoBalances()
        {
            using (var link = new EvlaRixLink())
            {
                var sync = Start(link);
                TwoEmployeesSecondWithoutPosition(link);
                // The update path answers with status 500, which the export is expected to raise
                // as APIRequestException.
                link.Api.Reply("v1/users/update", null, 500, "Błąd serwera");

                link.Get<IHRsysService>().StartSynchronizeInitializeData();
                // A null display list is passed, as the failure ends the export before anything is
                // reported.
                await Assert.ThrowsAsync<APIRequestException>(() => sync.ExportAllDataFromBuffer(new HashSet<int>(), null));

                // Neither employee leaves the buffer and no one is recorded as synchronized, so a
                // later run sends both again. No entitlement request follows the failed upload.
                Assert.Equal(new[] { 1, 2 }, link.Get<IEventDefinitionRepository>().GetIdsListToExport(SynchronizationItemType.Employee));
                Assert.Empty(link.Get<IEmployeesInfoRepository>().GetEmployeeSynchronizedAndActive());
                Assert.DoesNotContain(link.Api.Requests, r => r.Item1 == "v1/holiday/entitlement/set");
            }
        }

        [Fact]
        public async Task HolidayAndOvertimeEventsAreSentAsTheirKindsAndLeaveTheBuffer()
        {
            using (var link = new EvlaRixLink())
            {
                var sync = Start(link);
                // Two events belong to the same employee: an overtime day with an entitlement of
                // 8, and a day of annual leave.
                Guid overtime = Guid.NewGuid(), holiday = Guid.NewGuid();
                link.Sql.Register("[KD].[kd_EvlaRix_GetEventsForIDs]",
                    new SQLEventDataToSend { UserIdentifier = 1, HolidayIdentifier = overtime, Type = (int)ExtraAbsence.Overtime_to_be_paid_out_using_time, DateFrom = new DateTime(2026, 3, 2), DateTo = new DateTime(2026, 3, 2), Entitlement1 = 8 },
                    new SQLEventDataToSend { UserIdentifier = 1, HolidayIdentifier = holiday, Type = (int)ExtraAbsence.Annual_leave, DateFrom = new DateTime(2026, 3, 3), DateTo = new DateTime(2026, 3, 3) });
                // Employee 1 is recorded as synchronized with no end date, so its events are sent
                // and not held back.
                link.Get<IEmployeesInfoRepository>().AddEmployeeAsSynchronize(new List<Tuple<int, DateTime?>> { Tuple.Create(1, (DateTime?)null) });
                link.Get<IEventDefinitionRepository>().AddNewEventToExport(new List<IEventSqlResultData>
                {
                    new EventSqlResultData { ID = 10, GuidId = overtime, Employee = 1 },
                    new EventSqlResultData { ID = 11, GuidId = holiday, Employee = 1 },
                }, SynchronizationItemType.Events);
                link.Api.Reply("v1/holiday/set", null);
                link.Api.Reply("v1/holiday/entitlement/set", null);

                await sync.ExportAllDataFromBuffer(new HashSet<int>(), null);

                var sent = link.Api.Requests.Single(r => r.Item1 == "v1/holiday/set").Item2["parameters"]["holidays"];
                // The events are sent in buffer order, each with its kind as a number: overtime
                // paid out in time off as 3, annual leave as 1.
                Assert.Equal(new[] { overtime + ":3", holiday + ":1" }, sent.Select(h => (string)h["holidayIdentifier"] + ":" + (int)h["type"]));
                // A successful request takes both events out of the buffer.
                Assert.Empty(link.Get<IEventDefinitionRepository>().GetGuidsListToExport(SynchronizationItemType.Events));
            }
        }

        [Fact]
        public async Task EventOfAnOwnerWithIncompleteDataStaysQueuedAndIsNotRemovedFromTheService()
        {
            using (var link = new EvlaRixLink())
            {
                var sync = Start(link);
                TwoEmployeesSecondWithoutPosition(link);
                Guid holiday = Guid.NewGuid();
                link.Sql.Register("[KD].[kd_EvlaRix_GetEventsForIDs]",
                    new SQLEventDataToSend { UserIdentifier = 2, HolidayIdentifier = holiday, Type = (int)ExtraAbsence.Annual_leave, DateFrom = new DateTime(2026, 3, 3), DateTo = new DateTime(2026, 3, 3) });
                // The event belongs to employee 2, whose position is missing.
                link.Get<IEventDefinitionRepository>().AddNewEventToExport(new List<IEventSqlResultData> { new EventSqlResultData { ID = 11, GuidId = holiday, Employee = 2 } }, SynchronizationItemType.Events);
                // This reply is registered only so that a removal request, if one were made, would
                // be recorded and fail the assertion below.
                link.Api.Reply("v1/holiday/remove", null);

                await sync.ExportAllDataFromBuffer(new HashSet<int>(), null);

                Assert.DoesNotContain(link.Api.Requests, r => r.Item1 == "v1/holiday/remove");
                // The event is neither sent nor removed, and its GUID stays the only queued event.
                Assert.Equal(holiday, Assert.Single(link.Get<IEventDefinitionRepository>().GetGuidsListToExport(SynchronizationItemType.Events)).Item1);
            }
        }

        [Fact]
        public async Task EmployeeWhoseEmploymentEndedIsRemovedFromTheServiceAndMarkedInactive()
        {
            using (var link = new EvlaRixLink())
            {
                var sync = Start(link);
                // Employee 5's employment ended yesterday and employee 6 has no end date. Only 5
                // is removed from the service, and 6 stays the single synchronized and active
                // employee.
                link.Get<IEmployeesInfoRepository>().AddEmployeeAsSynchronize(new List<Tuple<int, DateTime?>>
                {
                    Tuple.Create(5, (DateTime?)DateTime.Today.AddDays(-1)),
                    Tuple.Create(6, (DateTime?)null),
                });
                link.Api.Reply("v1/users/remove", null);

                await sync.ExportAllDataFromBuffer(new HashSet<int>(), null);

                var removed = link.Api.Requests.Single(r => r.Item1 == "v1/users/remove").Item2["parameters"]["Users"];
                Assert.Equal(new[] { "5" }, removed.Select(u => (string)u["Identifier"]));
                Assert.Equal(new[] { 6 }, link.Get<IEmployeesInfoRepository>().GetEmployeeSynchronizedAndActive());
            }
        }
    }
}
