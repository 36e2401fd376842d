/*
 * Declares the reads of payroll data for the HR link. Four of them take no arguments, and three
 * take a list of ids or Guids that selects which events, balances or display rows come back.
 */
using System;
using System.Collections.Generic;
using PrilaDex.PIT.ApplicationLayer;

namespace PrilaDex.Payroll.EvlaRix.Interfaces
{
    /// <summary>
    /// The payroll data the HR service link reads through its stored procedures.
    /// </summary>
    public interface IHRSysConnectionServiceToSql
    {
        List<IEmployeesSqlResultData> GetAllActiveEmployees();

        List<SqlResultIntString> GetMailForEmployees();

        List<SqlResultIntString> GetPositionForEmployees();

        List<IEventSqlResultData> GetAllEmployeesEventsIDs();

        List<ISQLEventDataToSend> GetAllEmployeesEvents(List<int> listIds);

        List<IHRsysEmployeeDimension> GetBalanceForEmployees(List<int> listIds);

        List<IEventImportDataFromSQL> GetEventsToDisplay(List<Guid> listGuids);
    }
}
