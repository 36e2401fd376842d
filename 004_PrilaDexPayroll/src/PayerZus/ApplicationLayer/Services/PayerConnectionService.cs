/*
 * Reads payer and insured-person data from either a SQL Server database or an Access file over
 * ODBC. One of the two CreateConnection overloads must be called first. It sets the shared
 * DbConnectionService, the isSqlService flag that decides which parameter class is built, and the
 * resource manager that every query text is loaded from by name. GetInsuredPersons then runs one
 * query per data category and joins the results to each base record by insured-person ID. On SQL
 * Server the selected IDs are written to a temp table, while on Access they are spliced into the
 * query text.
 */
using System;
using System.Collections.Generic;
using System.Data.Common;
using System.Data.Odbc;
using System.Data.SqlClient;
using System.Linq;
using System.Resources;
using PrilaDex.Payroll.DAL;
using PrilaDex.Payroll.Interfaces.Enums;
using PrilaDex.Payroll.PayerZus.BusinessLayer;
using PrilaDex.Payroll.PayerZus.BusinessLayer.InsuredPerson;
using PrilaDex.Payroll.PayerZus.Interfaces;
using PrilaDex.Payroll.PayerZus.Interfaces.InsuredPerson;

namespace PrilaDex.Payroll.PayerZus.ApplicationLayer.Services
{
    public class PayerConnectionService : IPayerConnectionService
    {
        /// <summary>
        /// True after the SQL Server overload and false after the Access one. It chooses between
        /// SqlParameter and OdbcParameter, and between sending selected IDs through a temp table or
        /// inline in the query text.
        /// </summary>
        protected bool isSqlService;
        /// <summary>
        /// The same resource key yields the SQL Server or the Access form of a query, depending on
        /// which overload ran last.
        /// </summary>
        protected ResourceManager resourceManager;

        public IDbConnectionService DbConnectionService { get; protected set; }

        /// <summary>
        /// Uses Windows authentication when IntegratedLogging is set, and the supplied user name
        /// and password otherwise.
        /// </summary>
        public void CreateConnection(IMSSQLConnectionData connectionData)
        {
            var newSqlConnectionStringBuilder = new SqlConnectionStringBuilder
            {
                DataSource = connectionData.ServerName,
                InitialCatalog = connectionData.DatabaseName
            };

            if (connectionData.IntegratedLogging)
            {
                newSqlConnectionStringBuilder.IntegratedSecurity = true;
                
            }
            else
            {
                newSqlConnectionStringBuilder.UserID = connectionData.UserName;
                newSqlConnectionStringBuilder.Password = connectionData.UserPassword;
            }
            
            DbConnectionService = new StoredProcedureManager(newSqlConnectionStringBuilder.ConnectionString);
            isSqlService = true;
            resourceManager = global::PrilaDex.Payroll.Common.ApplicationLayer.PayerZus.Resources.SQLQuery.SQLQuery.ResourceManager;
        }

        public void CreateConnection(IAccessConnectionData connectionData)
        {
            // Builds an ODBC connection string for the Access driver from the file path and
            // credentials.
            var strConn = "Driver={Microsoft Access Driver (*.mdb)};";
            strConn = strConn + "Dbq=" + connectionData.FilePath + "; ";
            strConn = strConn + "Uid=" + connectionData.UserName + ";";
            strConn = strConn + "Pwd=" + connectionData.UserPassword + ";";

            DbConnectionService = new AccessConnectionService(strConn);
            isSqlService = false;
            resourceManager = global::PrilaDex.Payroll.Common.ApplicationLayer.PayerZus.Resources.AccessQuery.AccessQuery.ResourceManager;
        }

        public List<IInsuredPersonIdentData> GetInsuredPersonIdentsData(int payerId)
        {
            // The parameter class has to match the provider behind DbConnectionService, so it is
            // chosen from isSqlService.
            DbParameter payerIdParameter;
            if (!isSqlService)
            {
                payerIdParameter = new OdbcParameter("ID_PLATNIK", payerId);
            }
            else
            {
                payerIdParameter = new SqlParameter("ID_PLATNIK", payerId);
            }

            // Rows are sorted by surname before the list is returned.
            return DbConnectionService.ExecuteQuery<InsuredPersonIdentData>(resourceManager.GetString("InsuredPersonIdentData"), payerIdParameter).Cast<IInsuredPersonIdentData>().OrderBy(o => o.Surname).ToList();
        }

        public List<IFirmPayerData> GetFirmPayerData()
        {
            return DbConnectionService.ExecuteQuery<FirmPayerData>(resourceManager.GetString("ShowFirmList")).Cast<IFirmPayerData>().ToList();
        }
        
        /// <summary>
        /// When isTrial is set, address, family and insurance data are forced off. The
        /// additional-data and work-code queries are skipped as well, so only base and
        /// identification data get filled.
        /// </summary>
        public List<IInsuredPerson> GetInsuredPersons(List<IInsuredPersonIdentData> employeesIdsData, int payerId, bool insuranceData, bool familyData, bool adressesData,bool isTrial)
        {
            
            List<IInsuredPerson> listInsuredPerson = null;
            
            if (isTrial)
            {
                adressesData = false;
                familyData = false;
                insuranceData = false;
            }

            DbParameter payerIdParameter;
            DbParameter dateParameter;
            if (!isSqlService)
            {
                payerIdParameter = new OdbcParameter("ID_PLATNIK", payerId);
                dateParameter = new OdbcParameter("DATA", DateTime.Today.Date);
            }
            else
            {
                payerIdParameter = new SqlParameter("ID_PLATNIK", payerId);
                dateParameter = new SqlParameter("DATA", DateTime.Today.Date);
            }

            // Stays null on SQL Server, so GetSqlString leaves the query text unformatted there.
            List<int> empIds = null; 
            
            DbParameter[] dbParameters2, dbParameters3;
            if (isSqlService)
            {
                dbParameters2 = new[] { payerIdParameter, dateParameter };
                dbParameters3 = new[] { payerIdParameter, dateParameter };

                var sqlM = DbConnectionService as StoredProcedureManager;

                // The temp table is created and filled before any query below runs. If the
                // connection is not a StoredProcedureManager, the cast yields null and no table is
                // made.
                sqlM?.CreateTempIntTable("SelectedPeyersIds", TempTableMode.ID_k_dbo_TmpIntCode, false); 
                sqlM?.FillTempTable("SelectedPeyersIds", employeesIdsData.Select(x => x.ID_InsuredPerson).ToList(), TempTableMode.ID_k_dbo_TmpIntCode);

            }
            else
            {
                // ODBC parameters are positional, so the Access arrays repeat the date parameter
                // to match the placeholder order in the Access query texts.
                dbParameters2 = new[] { payerIdParameter, dateParameter, dateParameter };
                dbParameters3 = new[] { payerIdParameter, dateParameter, dateParameter };
                empIds = employeesIdsData.Select(x => x.ID_InsuredPerson).ToList();
            }

            
             
            var listInsuredPersonAdditional = new List<IInsuredPersonAdditionalData>();
            if (!isTrial)
            {
                listInsuredPersonAdditional = DbConnectionService.ExecuteQuery<InsuredPersonAdditionalData>(GetSqlString("InsuredPersonAdditionalData", empIds), payerIdParameter)
                            .Cast<IInsuredPersonAdditionalData>().ToList();
            }                

            var listInsuredPersonAddress = new List<IInsuredPersonAddress>();
            if (adressesData)
            {
                listInsuredPersonAddress = DbConnectionService.ExecuteQuery<InsuredPersonAddress>(GetSqlString("InsuredPersonAddress", empIds), payerIdParameter)
                .Cast<IInsuredPersonAddress>().ToList();
            }

            var listInsuredPersonInsure = new List<IInsuredPersonInsure>();
            if (insuranceData)
            {
                listInsuredPersonInsure = DbConnectionService.ExecuteQuery<InsuredPersonInsure>(GetSqlString("InsuredPersonInsure", empIds), dbParameters2)
                .Cast<IInsuredPersonInsure>().ToList();
            }

            var listInsuredPersonWorkCode = new List<IInsuredPersonWorkCode>();
            if (!isTrial)
            {
                // Payer ID and today's date are passed as separate arguments. On Access the date
                // is given only once here, unlike the insurance and family queries.
                listInsuredPersonWorkCode = DbConnectionService.ExecuteQuery<InsuredPersonWorkCode>(GetSqlString("InsuredPersonWorkCode", empIds), payerIdParameter, dateParameter)
                        .Cast<IInsuredPersonWorkCode>().ToList();
            }    

            var listInsuredPersonFamilyPerson = new List<IInsuredPersonFamilyPerson>();
            if (familyData)
            {
                listInsuredPersonFamilyPerson = DbConnectionService.ExecuteQuery<InsuredPersonFamilyPerson>(GetSqlString("InsuredPersonFamilyPerson", empIds), dbParameters3)
                        .Cast<IInsuredPersonFamilyPerson>().ToList();
            }

            // Base data is always loaded and drives the result. Each base row produces one
            // InsuredPerson, so IDs missing from the base query are dropped even when other lists
            // hold rows for them.
            var listInsuredPersonBase = DbConnectionService.ExecuteQuery<InsuredPersonBase>(GetSqlString("InsuredPersonBase", empIds), payerIdParameter)
                .Cast<IInsuredPersonBase>().ToList();

            if (!isTrial)
            {
                // Every list is scanned once per base row. Single-valued parts take the first
                // match and stay null when there is none, while addresses and family members
                // collect every match. Example: three address rows with ID 7 all go into
                // ListInsuredPersonAddress of person 7.
                listInsuredPerson = listInsuredPersonBase.Select(x => new InsuredPerson
                {
                    InsuredPersonBaseData = x,
                    InsuredPersonIdentData = employeesIdsData.Where(y => y.ID_InsuredPerson.Equals(x.ID)).FirstOrDefault(),
                    InsuredPersonAdditionalData = listInsuredPersonAdditional.Where(y => y.ID_InsuredPerson.Equals(x.ID)).FirstOrDefault(),
                    ListInsuredPersonAddress = listInsuredPersonAddress.Where(y => y.ID_InsuredPerson.Equals(x.ID)).ToList(),
                    InsuredPersonInsure = listInsuredPersonInsure.Where(y => y.ID_InsuredPerson.Equals(x.ID)).FirstOrDefault(),
                    InsuredPersonWorkCode = listInsuredPersonWorkCode.Where(y => y.ID_InsuredPerson.Equals(x.ID)).FirstOrDefault(),
                    ListInsuredPersonFamilyPerson = listInsuredPersonFamilyPerson.Where(y => y.ID_InsuredPerson.Equals(x.ID)).ToList()

                }).ToList<IInsuredPerson>();
            }
            else
            {

                // Same join as above, but the identification data is a new InsuredPersonIdentData
                // built from the caller's object rather than the caller's instance.
                listInsuredPerson = listInsuredPersonBase.Select(x => new InsuredPerson
                {
                    InsuredPersonBaseData = x,
                    InsuredPersonIdentData = employeesIdsData.Where(y => y.ID_InsuredPerson.Equals(x.ID)).Select(z => new InsuredPersonIdentData(z)).FirstOrDefault(),
                    InsuredPersonAdditionalData = listInsuredPersonAdditional.Where(y => y.ID_InsuredPerson.Equals(x.ID)).FirstOrDefault(),
                    ListInsuredPersonAddress = listInsuredPersonAddress.Where(y => y.ID_InsuredPerson.Equals(x.ID)).ToList(),
                    InsuredPersonInsure = listInsuredPersonInsure.Where(y => y.ID_InsuredPerson.Equals(x.ID)).FirstOrDefault(),
                    InsuredPersonWorkCode = listInsuredPersonWorkCode.Where(y => y.ID_InsuredPerson.Equals(x.ID)).FirstOrDefault(),
                    ListInsuredPersonFamilyPerson = listInsuredPersonFamilyPerson.Where(y => y.ID_InsuredPerson.Equals(x.ID)).ToList()

                }).ToList<IInsuredPerson>();
            }

            

            return listInsuredPerson;
        }

        /// <summary>
        /// Loads the named query and, when an ID list is given, fills format item {0} with the IDs
        /// joined by comma and space. Example: IDs 4, 9 and 12 become "4, 9, 12". An empty list
        /// inserts an empty string.
        /// </summary>
        protected string GetSqlString(string sqlScriptName, List<int> employeesIds)
        {
            var toReturn = resourceManager.GetString(sqlScriptName);
            return employeesIds != null ?  string.Format(toReturn, string.Join(", ", employeesIds)) : toReturn;
        }
    }
}
