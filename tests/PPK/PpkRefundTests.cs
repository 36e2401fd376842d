using System;
using System.IO;
using System.Linq;
using System.Xml.Serialization;
using PrilaDex.Payroll.BusinessLayer;
using PrilaDex.Payroll.Common.ApplicationLayer.PPK.Services;
using PrilaDex.Payroll.Common.BusinessLayer.PPK.DisplayObjects;
using PrilaDex.Payroll.Common.BusinessLayer.PPK.Xml;
using PrilaDex.Payroll.Common.Interfaces.PPK;
using PrilaDex.Payroll.Common.Interfaces.PPK.Enums;
using PrilaDex.Payroll.Interfaces.Business;
using Stubs.Host;
using Xunit;

namespace PrilaDex.Tests.PPK
{
    public class PpkRefundTests
    {
        private readonly PpkHost host = new PpkHost();

        [Fact]
        public void RefundsReceivedAreShownWithTheEmployeeAndPayoutDate()
        {
            ((EmployeeMgr)host.Get<IEmployeeMgr>()).Employees.Add(new EmplData { id = 7, Name1 = "Anna", Surname = "Nowak", Pesel = "90010112345" });
            var writer = new StringWriter();
            new XmlSerializer(typeof(ZWROT)).Serialize(writer, new ZWROT { DATA_WYPLATY = new DateTime(2024, 4, 15) });
            var received = host.Get<IPpkRecivedDataRepository>();
            received.AddRecivedData(7, ReceivedDataType.ReadRefund, writer.ToString());
            received.AddRecivedData(7, ReceivedDataType.ReadRefund, "<niepoprawny");

            var refund = (RefundInfo)new RefundToDisplay(received, host.Get<IEmployeeMgr>()).GetRefund().Single();

            Assert.Equal("Nowak", refund.Nazwisko);
            Assert.Equal("90010112345", refund.PESEL);
            Assert.Equal(new DateTime(2024, 4, 15), refund.DATA_WYPLATY);
        }
    }
}
