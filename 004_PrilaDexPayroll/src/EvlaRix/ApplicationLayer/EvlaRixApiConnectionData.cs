/*
 * Connection settings for the remote API: the server address, the project code, the request and
 * response keys held as SecureString, the server time zone and the instance alias. The setters are
 * protected, so after construction only this type or a subclass can change a value. Both
 * constructors end in the same argument checks.
 */
using PrilaDex.Common.Styles.Generic.Validations;
using PrilaDex.Payroll.Common.ApplicationLayer.Properties;
using PrilaDex.Payroll.EvlaRix.Interfaces;
using Lorvomex.Common.DAL;
using System;
using System.Security;
using System.Security.Cryptography;

namespace PrilaDex.Payroll.EvlaRix.ApplicationLayer
{
    public class EvlaRixApiConnectionData : IHRsysApiConnectionData
    {
        /// <summary>
        /// Adres serwera
        /// </summary>
        public string Url { get; protected set; }
        /// <summary>
        /// Identyfikator projektu
        /// </summary>
        public string ProjectCode { get; protected set; }
        /// <summary>
        /// Klucz wysyłanej informacji (przekształca informacje na bity)
        /// </summary>
        public SecureString RequestKey { get; protected set; }
        /// <summary>
        /// Serwer zwraca informacje przesłane do niego z KAŻDĄ odpowiedzią w formie
        /// </summary>
        public SecureString ResponseKey { get; protected set; }
        /// <summary>
        /// Strefa czasowa serwera.
        /// </summary>
        public TimeZoneInfo ServerTimeZone { get; protected set; }
        /// <summary>
        /// Identyfikator instancji.
        /// </summary>
        public string Alias { get; protected set; }

        /// <summary>
        /// Every argument except alias is required, and a null one raises ArgumentNullException.
        /// The alias is stored as given and may be null.
        /// </summary>
        public EvlaRixApiConnectionData(string url, string projectCode, SecureString requestKey, SecureString responseKey, string alias, TimeZoneInfo serverTimeZone)
        {
            Url = url ?? throw new ArgumentNullException(nameof(url));
            ProjectCode = projectCode ?? throw new ArgumentNullException(nameof(projectCode));
            RequestKey = requestKey ?? throw new ArgumentNullException(nameof(requestKey));
            ResponseKey = responseKey ?? throw new ArgumentNullException(nameof(responseKey));
            ServerTimeZone = serverTimeZone ?? throw new ArgumentNullException(nameof(serverTimeZone));
            Alias = alias;
        }

        /// <summary>
        /// Resolves the time zone from the id in EvlaRixResources.EvlaRixServerTimeZone.
        /// FindSystemTimeZoneById throws TimeZoneNotFoundException when the machine does not know
        /// that id, and it does so before the main constructor runs.
        /// </summary>
        public EvlaRixApiConnectionData(string url, string projectCode, SecureString requestKey, SecureString responseKey, string alias) : this(url, projectCode, requestKey, responseKey, alias, TimeZoneInfo.FindSystemTimeZoneById(EvlaRixResources.EvlaRixServerTimeZone))
        {
        }
    }
}
