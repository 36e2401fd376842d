/*
 * Declares an export to Excel of banking operations in a date range.
 */
using System;

namespace PrilaDex.FK.ManagedExtensions.Interfaces
{
    interface IExportBankingOperationsService
    {
       void ExportToExcel(DateTime from, DateTime to, int showOnlyDiscrepancies, long contratorId);
    }
}
