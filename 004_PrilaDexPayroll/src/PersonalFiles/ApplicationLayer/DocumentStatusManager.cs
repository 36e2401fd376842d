/*
 * Reads the complete list of document statuses from the personal-files API, using a client
 * obtained through the injected connection manager. Each step that can fail throws: an inactive
 * connection, a missing client or an unsuccessful response. GetAllDocumentStatus catches all of
 * these and returns an empty list, so a caller sees a failure exactly as it would see a server
 * with no statuses.
 */
using System;
using System.Collections.Generic;
using Microsoft.Practices.Unity;
using PersonalFilesApi.BusinessModel;
using PersonalFilesApi.BusinessModel.Message;
using PersonalFilesApi.Client;
using PrilaDex.Payroll.Common.ApplicationLayer.PersonalFiles;
using PrilaDex.Payroll.PersonalFiles.Interfaces;

namespace PrilaDex.Payroll.PersonalFiles.ApplicationLayer
{
    public class DocumentStatusManager : IDocumentStatusManager
    {
        private readonly IUnityContainer container;
        private readonly IConnectionManager connectionManager;

        public DocumentStatusManager(IUnityContainer container, IConnectionManager connectionManager)
        {
            this.container = container;
            this.connectionManager = connectionManager;
        }

        public bool IsConnectionActive()
        {
            return connectionManager.IsConnectionActive();
        }

        public List<DocumentStatus> GetAllDocumentStatus()
        {
            try
            {
                if (!connectionManager.IsConnectionActive())
                {
                    throw new Exception(PersonalFilesResources.NoConnection);
                }

                var documentStatusCli = connectionManager.GetDocumentStatusClient(true);

                if (documentStatusCli == null)
                {
                    throw new Exception("brak klienta statusów dokumentów");
                }

                var statusesRes = documentStatusCli.GetAllDocumentStatuses();

                // API calls return a response with a Success flag and an ErrorMsg, and a failed
                // call is turned into an exception so that it reaches the single catch below.
                if (!statusesRes.Success)
                {
                    throw new Exception(statusesRes.ErrorMsg);
                }

                return statusesRes.Data;
            }
            catch
            {

                // Any exception, including the ones raised above, ends here as an empty list
                // instead of propagating.
                return new List<DocumentStatus>();
            }
        }
    }
}
