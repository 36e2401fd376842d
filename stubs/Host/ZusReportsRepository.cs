// Stands in for the database store of the insurer's summary reports (IZusReportsRepository):
// reports kept in memory; a new one gets the next id.
using System.Collections.Generic;
using PrilaDex.Payroll.eZLA.Interfaces;

namespace Stubs.Host
{
    public class ZusReportsRepository : IZusReportsRepository
    {
        public List<IZusReport> Reports { get; } = new List<IZusReport>();

        public bool SaveZusReport(IZusReport zusReport)
        {
            if (!Reports.Contains(zusReport))
            {
                zusReport.Id = Reports.Count + 1;
                Reports.Add(zusReport);
            }

            return true;
        }

        public void RemoveZusReports(List<IZusReport> zusReports)
        {
            Reports.RemoveAll(zusReports.Contains);
        }
    }
}
