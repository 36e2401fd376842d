/*
 * Gets exported metadata as ExportData, for one employee by external id or for all employees.
 */
using System.Collections.Generic;
using PersonalFilesApi.BusinessModel;

namespace PrilaDex.Payroll.PersonalFiles.Interfaces
{
    /// <summary>
    /// Employees' metadata exports.
    /// </summary>
    public interface IEmployeeMetaData
    {
        ExportData GetMetaDataForEmployee(int externalId);

        List<ExportData> GetMetadataForAllEmployees();
    }
}
