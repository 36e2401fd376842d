/*
 * Checks that an export row built from an employee carries the numeric id as text, maps an
 * identity card to the "pl-id" type and strips every space from the document number.
 */
using PrilaDex.Payroll.BusinessLayer;
using PrilaDex.Payroll.Common.BusinessLayer.Flexee;
using PrilaDex.Payroll.Interfaces;
using Xunit;

namespace PrilaDex.Tests.Flexee
{
    public class FlexeeExportTests
    {
        [Fact]
        public void ExportRowSendsIdCardAsPlIdWithoutSpaces()
        {
            var employee = new EmplData { id = 42, Name1 = "Jan", Surname = "Kowalski", IdentityDocumentType = (int)EmployeeIDType.IdentityCard, IdentityDocumentNumber = "ABC 123 456" };

            var row = new FlexeeExportObject(employee);

            Assert.Equal("42", row.user_id);
            Assert.Equal("pl-id", row.id_type);
            Assert.Equal("ABC123456", row.id_number);
        }
    }
}
