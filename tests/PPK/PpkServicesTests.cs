/*
 * Tests the PPK services the shell calls. PPKService is built by hand from PpkHost's services and
 * works through the SQL manager, the HR manager and the conversion service.
 * SetEmployeProcessStatus is called through the host's import and changes the dated status rows of
 * an HR component. TransferPaymentSaveService marks rows of the transfer component.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Xml.Serialization;
using PrilaDex.Payroll.Common.ApplicationLayer.PPK.Services;
using PrilaDex.Payroll.Common.BusinessLayer.PPK.Xml;
using PrilaDex.Payroll.Common.Interfaces.PPK;
using PrilaDex.Payroll.Common.Interfaces.PPK.Enums;
using PrilaDex.Payroll.Common.ViewLayer.PPK.Services;
using PrilaDex.Users.Interfaces.Services;
using PrilaDex.Payroll.Interfaces.Business;
using PrilaDex.Payroll.Interfaces.Cpp;
using Stubs.Host;
using Xunit;
using PpkFile = PrilaDex.Payroll.Common.BusinessLayer.PPK.Xml.PPK;

namespace PrilaDex.Tests.PPK
{
    public class PpkServicesTests
    {
        private readonly PpkHost host = new PpkHost();

        public PpkServicesTests()
        {
            // The host's ApiPluginService is registered in the container, so anything resolved
            // from it gets the same instance that PPKService is given.
            host.Container.RegisterInstance(host.ApiPlugins);
        }

        /// <summary>
        /// The PPK service with the shell's services, as the start's container builds it (under
        /// Mono the container itself cannot build classes that name WPF types).
        /// </summary>
        private IPPKService PpkService()
        {
            return new PPKService(host.Sql, host.Get<ICppEmployeeMgr>(), host.Get<ILoginService>(), host.Hr, host.Get<IEventMgr>(),
                host.Get<IPpkParticipantRepository>(), host.Get<IPpkRecivedDataRepository>(), host.ApiPlugins, host.Container,
                host.Settings, host.SettingsService, host.Get<IConversionDatabase>());
        }

        private HRMgr.HRComponent Status(int employeeId)
        {
            // Row Values[1] of this component holds the status text that the tests check.
            return host.Hr.Component(employeeId, 16044, 16043, 16044);
        }

        [Fact]
        public void ShellMarksNotProcessedParticipantsThroughThePpkService()
        {
            var status = Status(7);
            // The procedure returns employee 7 as not processed, so that employee's status becomes
            // "przetworzony".
            host.Sql.Register("[KD].[kd_PPK_GetNotProcessedEmployees]", 7);

            PpkService().SetEmployeeAsProcessed();

            Assert.Equal("przetworzony", status.Rows.Single().Values[1]);
            // Saves counts HR saves, and exactly one is expected for the single employee.
            Assert.Equal(1, host.Hr.Saves);
        }

        [Fact]
        public void ShellConvertsTheDatabaseThroughThePpkService()
        {
            PpkService().ConvertDatabase();

            Assert.Equal(1, ((ConversionDatabase)host.Get<IConversionDatabase>()).Conversions);
        }

        [Fact]
        public void NewStatusClosesTheOlderRowOnTheDayBeforeAndStartsItsOwnToday()
        {
            // The old row starts on 2024-01-01 and stays open up to DateTime.MaxValue.
            var old = Status(7).AddRow(new DateTime(2024, 1, 1), DateTime.MaxValue, "zgłoszony", "zgłoszony");

            // A null show callback is passed; the outcome is read from the returned message.
            var message = host.Import(null).SetEmployeProcessStatus(7, "Anna", null, "Nowak", true);

            Assert.Equal(ImportStatusType.Success, message.Status);
            // For example, if today is 2024-06-10, the old row ends on 2024-06-09 and the new row
            // begins on 2024-06-10, so the two rows never overlap.
            Assert.Equal(DateTime.Now.AddDays(-1).Date, old.EndDate.Value.Date);
            var added = Status(7).Rows.Last();
            Assert.Equal(DateTime.Now.Date, added.BeginDate.Value.Date);
            Assert.Equal("przetworzony", added.Values[1]);
        }

        [Fact]
        public void StatusRowStartedTodayIsNotDoubled()
        {
            // The row already begins today, so the new status replaces its value instead of adding
            // a second row.
            Status(7).AddRow(DateTime.Now, DateTime.MaxValue, "zgłoszony", "zgłoszony");

            host.Import(null).SetEmployeProcessStatus(7, "Anna", null, "Nowak", true);

            Assert.Single(Status(7).Rows);
            Assert.Equal("przetworzony", Status(7).Rows[0].Values[1]);
        }

        [Fact]
        public void TransferPaymentsSentAreMarkedOnTheirHrRows()
        {
            var transfers = host.Hr.Component(7, 16116, 16114);
            transfers.AddRow(new DateTime(2024, 1, 1), null, "");
            transfers.AddRow(new DateTime(2024, 2, 1), null, "");

            // The result shows that ROW_ID 2 picks the second row added, and only that row gets
            // "wysłano".
            new TransferPaymentSaveService(host.Hr).SaveTransferPayments(7, new[] { new TRANSFER { ROW_ID = 2 } });

            Assert.Equal(new[] { "", "wysłano" }, transfers.Rows.Select(r => r.Values[0]));
        }
    }
}
