/*
 * Reads exported employee metadata from the PersonalFilesApi service, either for one employee by
 * external id or for all employees. Both methods check the connection, get the export-data client
 * from the connection manager and call it. Every failure is turned into a null result: no
 * connection, no client, an unsuccessful response or any other exception. Callers therefore cannot
 * tell these causes apart.
 */
using Microsoft.Practices.Unity;
using PersonalFilesApi.BusinessModel;
using PersonalFilesApi.Client;
using PersonalFilesApi.Client.ClientImplementation;
using PrilaDex.Payroll.Common.ApplicationLayer.PersonalFiles;
using PrilaDex.Payroll.PersonalFiles.Interfaces;
using System;
using System.Collections.Generic;
using Message = PersonalFilesApi.BusinessModel.Message;

namespace PrilaDex.Payroll.PersonalFiles.ApplicationLayer
{
    public class EmployeeMetaData : IEmployeeMetaData
    {
        private IUnityContainer container;
        private IConnectionManager connectionManager;

        public EmployeeMetaData(IUnityContainer container, IConnectionManager connectionManager)
        {
            this.container = container;
            this.connectionManager = connectionManager;
        }

        /// <summary>
        /// Pobierz metadane pracownika
        /// </summary>

        public ExportData GetMetaDataForEmployee(int externalId)
        {
            Message.ResponseMessageWithData<ExportData> resp;
            try
            {
                // Both methods in this class pass false to the connection manager, where the
                // employee and localization managers pass true.
                if (!connectionManager.IsConnectionActive(false))
                {
                    throw new Exception(PersonalFilesResources.NoConnection);
                }

                ExportDataCli exportDataClient = connectionManager.GetExportDataCliClient(false);
                if (exportDataClient == null)
                    throw new Exception("brak klienta metadanych");

                // The service takes the external id as a string.
                resp = exportDataClient.GetMetadataForEmployeeByExternalId(externalId.ToString());
                if (!resp.Success)
                    throw new Exception(resp.ErrorMsg);

            }
            catch
            {
                // The messages of the exceptions thrown above are discarded here; null is the only
                // failure signal the caller gets.
                return null;
            }

            return resp.Data;
        }

        public List<ExportData> GetMetadataForAllEmployees()
        {
            Message.ResponseMessageWithData<List<ExportData>> resp;
            try
            {
                if (!connectionManager.IsConnectionActive(false))
                {
                    throw new Exception(PersonalFilesResources.NoConnection);

                }

                ExportDataCli exportDataClient = connectionManager.GetExportDataCliClient(false);
                if (exportDataClient == null)
                    throw new Exception("brak klienta metadanych");

                // Same flow as the single-employee lookup, applied to the whole list; on success
                // the response Data is returned unchanged.
                resp = exportDataClient.GetMetadataForAllEmployees();
                if (!resp.Success)
                    throw new Exception(resp.ErrorMsg);
            }
            catch
            {
                return null;
            }

            return resp.Data;
        }
    }
}
