using PrilaDex.Payroll.Common.Interfaces.ImportExcel.Enums;
using PrilaDex.Payroll.Common.ViewLayer.ImportExcel.Services;
using PrilaDex.Payroll.Interfaces.Business;
using Stubs.Host;
using Xunit;

namespace PrilaDex.Tests.ImportExcel
{
    public class ImportExcelServiceTests
    {
        [Fact]
        public void LogEntryGoesToTheOperationLogUnderTheImportCode()
        {
            IUnityContainer container = new UnityContainer();
            HostServices.Register(container);
            var service = new ImportExcelService(container);

            service.SaveLog(7, OperationLogEnum.Edition, "Stawka;Kolumna Stawka");

            var entry = Assert.Single(((LogOperacjiMgr)container.Resolve<ILogOperacjiMgr>()).Entries);
            Assert.Equal((1011, 7, (int)OperationLogEnum.Edition, "Stawka;Kolumna Stawka"), entry);
        }
    }
}
