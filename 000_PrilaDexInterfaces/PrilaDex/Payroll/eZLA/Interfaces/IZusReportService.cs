using System.Collections.Generic;

namespace PrilaDex.Payroll.eZLA.Interfaces
{
    /// <summary>
    /// Downloads the insurer's summary reports and turns them into import items.
    /// </summary>
    public interface IZusReportService
    {
        List<IEzlaDataToImport> GetEzlaDataToImport();
    }
}
