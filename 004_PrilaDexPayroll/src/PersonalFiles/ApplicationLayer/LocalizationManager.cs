/*
 * Fetches every localization from the PersonalFilesApi service through the connection manager's
 * localization client. GetAllLocalizations checks the connection first and turns each failure into
 * an empty list instead of null. Callers can therefore enumerate the result without a null check,
 * but they cannot tell an error apart from having no data.
 */
using Microsoft.Practices.Unity;
using PersonalFilesApi.BusinessModel;
using PersonalFilesApi.Client;
using PrilaDex.Payroll.Common.ApplicationLayer.PersonalFiles;
using PrilaDex.Payroll.PersonalFiles.Interfaces;
using System;
using System.Collections.Generic;
using Message = PersonalFilesApi.BusinessModel.Message;

namespace PrilaDex.Payroll.PersonalFiles.ApplicationLayer
{
    /// <summary>
    /// Klasa obsługi lokalizacji po stronie klienta
    /// </summary>
    public class LocalizationManager : ILocalizationManager
    {
        private IUnityContainer container;
        private IConnectionManager connectionManager;
        public LocalizationManager(IUnityContainer container, IConnectionManager connectionManager)
        {
            this.container = container;
            this.connectionManager = connectionManager;
        }

        /// <summary>
        /// Sprawdzam aktywność połączenia
        /// </summary>
        public bool IsConnectionActive()
        {
            // Uses the same check that GetAllLocalizations makes before requesting data.
            return connectionManager.IsConnectionActive(true);
        }

        /// <summary>
        /// Pobierz wszystkie lokalizacje
        /// </summary>
        public List<Localization> GetAllLocalizations()
        {
            Message.ResponseMessageWithData<List<Localization>> resp;
            try
            {
                //zapytanie o status połączenia
                if (!connectionManager.IsConnectionActive(true))
                {
                    throw new Exception(PersonalFilesResources.NoConnection);

                }

                //zapytanie o klienta pobierającego dane
                LocalizationCli localizationClient = connectionManager.GetLocalizationClient(true);
                if (localizationClient == null)
                    throw new Exception("brak klienta lokalizacji");
                    
                resp = localizationClient.GetAllLocalizations();
                if (!resp.Success)
                    throw new Exception(resp.ErrorMsg);
            }
            catch
            {
                // No connection, no client, an unsuccessful response and any thrown exception all
                // end in this empty list.
                return new List<Localization>();
            }

            // Reached only when the response reports Success; its Data is returned as is.
            return resp.Data;
        }
    }
}
