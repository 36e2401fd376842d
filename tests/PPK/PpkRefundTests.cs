/*
 * Tests RefundToDisplay, which reads the data saved in the PPK received-data repository and shows
 * it with the matching EmployeeMgr employee. The first test fills the repository by importing a
 * return file through PpkHost. The second test writes a transfer-payment XML straight into the
 * repository. It also puts a list of institutions into the static FElements.Elements dictionary.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Xml.Serialization;
using Lorvomex.Common.StructTree.Struct;
using PrilaDex.Payroll.BusinessLayer;
using PrilaDex.Payroll.Common.ApplicationLayer.PPK.Services;
using PrilaDex.Payroll.Common.BusinessLayer.PPK.DisplayObjects;
using PrilaDex.Payroll.Common.BusinessLayer.PPK.Xml;
using PrilaDex.Payroll.Common.Interfaces.PPK;
using PrilaDex.Payroll.Common.Interfaces.PPK.Enums;
using PrilaDex.Payroll.Interfaces.Business;
using Stubs.Host;
using Xunit;
using PpkDocument = PrilaDex.Payroll.Common.BusinessLayer.PPK.Xml.PPK;

namespace PrilaDex.Tests.PPK
{
    public class PpkRefundTests
    {
        private readonly PpkHost host = new PpkHost();

        [Fact]
        public void RefundAndPaymentOfAReturnFileAreShownWithTheEmployeeAndPayoutDate()
        {
            // The company NIP and participant 7 must be registered for the import below to get
            // past its checks.
            host.Sql.Register("[KD].[kd_PPK_GetCompanyData]", new PRACODAWCA { NIP = "1234563218" });
            host.Sql.Register("[KD].[kd_PPK_GetEmployeesForIdsMainData]", new UCZESTNIK { ID_KADRY = "7", NR_PESEL = "90010112345", OBYW = "PL" });
            ((EmployeeMgr)host.Get<IEmployeeMgr>()).Employees.Add(new EmplData { id = 7, Name1 = "Anna", Surname = "Nowak", Pesel = "90010112345" });
            var path = Path.Combine(Path.GetTempPath(), "ppk-return-" + Guid.NewGuid().ToString("N") + ".xml");
            using (var writer = File.CreateText(path))
            {
                new XmlSerializer(typeof(PpkDocument)).Serialize(writer, new PpkDocument
                {
                    PRACODAWCA = new PRACODAWCA { NIP = "123-456-32-18" },
                    DANE_UCZESTNIKA = new List<UCZESTNIK>
                    {
                        new UCZESTNIK
                        {
                            ID_KADRY = "7", IMIE = "Anna", NAZWISKO = "Nowak", OBYW = "PL", NR_PESEL = "90010112345",
                            ZWROT = new ZWROT { DATA_WYPLATY = new DateTime(2024, 4, 15) },
                            WYPLATA_SRODKOW = new WYPLATA_SRODKOW { DATA_WYPLATY = new DateTime(2024, 4, 20) },
                        },
                    },
                });
            }

            // The messages from the import are ignored; only the data it saves in the repository
            // matters.
            host.Import(_ => { }).ProcessFromXml(path, null);
            // An extra refund entry that is not valid XML; GetRefund still returns a single item,
            // so this entry gets no row.
            host.Get<IPpkRecivedDataRepository>().AddRecivedData(7, ReceivedDataType.Refund, "<niepoprawny");
            var display = new RefundToDisplay(host.Get<IPpkRecivedDataRepository>(), host.Get<IEmployeeMgr>());

            var refund = (RefundInfo)display.GetRefund().Single();
            // Surname and PESEL come back together with the refund date.
            Assert.Equal("Nowak", refund.Nazwisko);
            Assert.Equal("90010112345", refund.PESEL);
            Assert.Equal(new DateTime(2024, 4, 15), refund.DATA_WYPLATY);
            Assert.Equal(new DateTime(2024, 4, 20), ((PaymentAfter60)display.GetPaymentAfter60().Single()).DATA_WYPLATY);
        }

        [Fact]
        public void TransferPaymentIsShownWhenTwoInstitutionsShareTheNip()
        {
            // This Guid is the key under which the test puts the institution list into the static
            // FElements.Elements dictionary.
            var institutions = new Guid("6B526DB8-CD63-4B07-83D6-EBFA487AFFCD");
            // Both active institutions carry the same NIP, so the paying fund's NIP matches two of
            // them.
            FElements.Elements[institutions] = new List<CElement>
            {
                new CElement { Title = "Fundusz A", Active = true, ExtendedAttributes = { new CExtendedAttribute { Name = "NIP", Value = "5260000000" } } },
                new CElement { Title = "Fundusz B", Active = true, ExtendedAttributes = { new CExtendedAttribute { Name = "NIP", Value = "5260000000" } } },
            };
            // FElements.Elements is static and shared across tests, so the finally block removes
            // the entry even when an assertion fails.
            try
            {
                ((EmployeeMgr)host.Get<IEmployeeMgr>()).Employees.Add(new EmplData { id = 7, Name1 = "Anna", Surname = "Nowak", Pesel = "90010112345" });
                var xml = new StringWriter();
                // Only the payout date and the paying fund's NIP are set before the payment is
                // serialized and saved for employee 7.
                new XmlSerializer(typeof(WYPLATA_TRANSFEROWA)).Serialize(xml, new WYPLATA_TRANSFEROWA { DATA_WYPLATY = new DateTime(2024, 5, 10), PZIF_WYPLACAJACA_NIP = "5260000000" });
                host.Get<IPpkRecivedDataRepository>().AddRecivedData(7, ReceivedDataType.ReadTransferPayment, xml.ToString());

                var payment = (TransferPayment)new RefundToDisplay(host.Get<IPpkRecivedDataRepository>(), host.Get<IEmployeeMgr>()).GetTransferPayments().Single();

                // With two matches, the first institution in the list gives the name.
                Assert.Equal("Fundusz A", payment.NazwaInstytucji);
                Assert.Equal(new DateTime(2024, 5, 10), payment.DATA_WYPLATY);
            }
            finally
            {
                FElements.Elements.Remove(institutions);
            }
        }
    }
}
