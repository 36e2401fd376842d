/*
 * Reads payroll data for the outside HR system from SQL Server by running fixed stored procedures
 * in the KD schema through the injected procedure manager. Each method names one procedure and
 * builds its parameters: none, a table of integer ids, or a user id and rights plus a list of
 * GUIDs. It then casts the typed rows to their interfaces and returns them as a list. The login
 * service is used only to supply the current user's id.
 */
using PrilaDex.PIT.ApplicationLayer;
using PrilaDex.Payroll.DAL;
using PrilaDex.Payroll.EvlaRix.Interfaces;
using PrilaDex.Payroll.Interfaces;
using PrilaDex.Payroll.Interfaces.Enums;
using PrilaDex.Users.Interfaces.Services;
using System;
using System.Collections.Generic;
using System.Data.SqlClient;
using System.Linq;

namespace PrilaDex.Payroll.EvlaRix.ApplicationLayer.Services
{
    public class EvlaRixConnectionServiceToSql : IHRSysConnectionServiceToSql
    {
        private IStoredProcedureManager storedProcedureManager;
        /// <summary>
        /// Read only in GetEventsToDisplay, for the current user's id.
        /// </summary>
        private ILoginService loginService;

        public EvlaRixConnectionServiceToSql(IStoredProcedureManager storedProcedureManager, ILoginService loginService)
        {
            this.storedProcedureManager = storedProcedureManager;
            this.loginService = loginService;
        }

        /// <summary>
        /// Passes an explicitly empty parameter array, unlike the calls below that use the overload
        /// without parameters.
        /// </summary>
        public List<IEmployeesSqlResultData> GetAllActiveEmployees() =>
            storedProcedureManager.RunProcedure<BusinessLayer.EmployeesSqlResultData>("[KD].[kd_EvlaRix_GetAllActiveEmployees]", new List<SqlParameter>().ToArray()).Cast<IEmployeesSqlResultData>().ToList();

        public List<SqlResultIntString> GetMailForEmployees() =>
            storedProcedureManager.RunProcedure<SqlResultIntString>("[KD].[kd_EvlaRix_GetAllEmployeesEMail]");

        public List<SqlResultIntString> GetPositionForEmployees() =>
            storedProcedureManager.RunProcedure<SqlResultIntString>("[KD].[kd_EvlaRix_GetAllEmployeesPosition]");

        public List<IEventSqlResultData> GetAllEmployeesEventsIDs() =>
           storedProcedureManager.RunProcedure<BusinessLayer.EventSqlResultData>("[KD].[kd_EvlaRix_GetAllEmployeesEvents]").Cast<IEventSqlResultData>().ToList();

        /// <summary>
        /// A null list throws from Where. When no id is greater than zero, the procedure is not run
        /// and an empty list comes back. For example, [0, -3] returns an empty list, while [0, 5]
        /// runs the query.
        /// </summary>
        public List<ISQLEventDataToSend> GetAllEmployeesEvents(List<int> listIds)
        {
            List<int> filteredList = listIds.Where(x => x > 0)?.ToList();

            if (filteredList?.Count > 0)
            {
                return storedProcedureManager.RunProcedure<BusinessLayer.SQLEventDataToSend>("[KD].[kd_EvlaRix_GetEventsForIDs]", 
                    StoredProcedureManager.GetTableParameter(listIds))
                    .Cast<ISQLEventDataToSend>().ToList();
            }
            else
            {
                return new List<ISQLEventDataToSend>();
            }

        }

        /// <summary>
        /// Has no filtering or empty check: the id list goes straight into the table parameter.
        /// </summary>
        public List<IHRsysEmployeeDimension> GetBalanceForEmployees(List<int> listIds)
        {
            return storedProcedureManager.RunProcedure<BusinessLayer.EvlaRixObject.EvlaRixEmployeeDimension>("[KD].[kd_EvlaRix_GetBalanceForIDs]", 
                StoredProcedureManager.GetTableParameter(listIds))
                .Cast<IHRsysEmployeeDimension>()
                .ToList();
        }

        public List<IEventImportDataFromSQL> GetEventsToDisplay(List<Guid> listGuids)
        {
            // Besides the two scalar parameters, the guid list is passed under the name
            // SelectedEventsGuids, and the value 32 is sent unchanged as rights.
            return storedProcedureManager.RunProcedure<BusinessLayer.EventImportDataFromSQL>(
                "[KD].[kd_EvlaRix_GetEventsDisplayData]",
                new SqlParameter[]
                {
                    new SqlParameter("user_id", loginService.CurrentUser.Id),
                    new SqlParameter("rights", 32)
                },
                "SelectedEventsGuids",
                listGuids)
            .Cast<IEventImportDataFromSQL>()
            .ToList();
        }

        public List<SqlResultIntString> GetComponentName(List<int> listIds)
        {
            return storedProcedureManager.RunProcedure<SqlResultIntString>("[KD].[kd_EvlaRix_GetComponentNameForIDs]", 
                StoredProcedureManager.GetTableParameter(listIds));
        }



    }
}
