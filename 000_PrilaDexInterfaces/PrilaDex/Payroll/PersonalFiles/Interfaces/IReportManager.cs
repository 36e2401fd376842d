using System.Collections.Generic;
using PersonalFilesApi.BusinessModel.Reports;

namespace PrilaDex.Payroll.PersonalFiles.Interfaces
{
    /// <summary>
    /// Reports over the employees' documents.
    /// </summary>
    public interface IReportManager
    {
        List<ReportDataOut> GetReport(IDocumentFilters filters);
    }
}
