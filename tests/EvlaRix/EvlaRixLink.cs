/*
 * Starts the payroll module on a container with the host services, gives it company data, and runs
 * a local HR API server. The server signs its replies with the hashing service over the
 * connection's response key. The settings then point the HR service at that server, with the
 * project code, keys and company alias of the connection data. A test can then call the service
 * and inspect the requests the server received. Disposing the link disposes the server.
 */
using System;
using PrilaDex.Common.Tools;
using PrilaDex.Company.Interfaces.DTO;
using PrilaDex.Company.Interfaces.Services;
using PrilaDex.Payroll.Common.ViewLayer;
using PrilaDex.Payroll.EvlaRix.ApplicationLayer;
using PrilaDex.Payroll.EvlaRix.ApplicationLayer.Services;
using PrilaDex.Payroll.EvlaRix.Interfaces;
using PrilaDex.Payroll.Interfaces;
using Stubs.Host;
using Stubs.HrApi;

namespace PrilaDex.Tests.EvlaRix
{
    /// <summary>
    /// The payroll start with the host stand-ins, its HR service settings pointing at a local HR
    /// API stand-in that signs its replies with the response key.
    /// </summary>
    public sealed class EvlaRixLink : IDisposable
    {
        public const string Alias = "firma";

        /// <summary>
        /// sign replaces how replies are signed; without it, replies are hashed with the response
        /// key of the connection data.
        /// </summary>
        public EvlaRixLink(Func<object, string, string, string> sign = null)
        {
            Container = new UnityContainer();
            HostServices.Register(Container);
            new PayrollModule(Container).Initialize();
            ((CompanyDataService)Container.Resolve<ICompanyDataService>()).CompanyData = new CompanyData { Name = "Firma", Nip = "5261000000" };

            // The connection data holds the same project code, keys and alias that the settings
            // below store.
            var connection = new EvlaRixApiConnectionData("http://127.0.0.1/", "proj", "req".ConvertToSecureString(), "resp".ConvertToSecureString(), Alias, TimeZoneInfo.Utc);
            var hashing = new HashingService(connection);
            Api = new HrApiServer("proj", sign ?? ((data, id, time) => hashing.GenerateResponseHash(data, "proj", id, time, connection.ResponseKey)));

            // The paid server is selected, and its address is the local server's base URL.
            Settings.SetStringData(0, SettingsType.EvlaRixServer, ((int)ServerType.Paid).ToString(), true);
            Settings.SetStringData(0, SettingsType.EvlaRixServerPaid, Api.BaseUrl, true);
            Settings.SetStringData(0, SettingsType.EvlaRixApiProjectCode, "proj", true);
            Settings.SetStringData(0, SettingsType.EvlaRixApiRequestKey, "req", true);
            Settings.SetStringData(0, SettingsType.EvlaRixApiResponseKey, "resp", true);
            Settings.SetStringData(0, SettingsType.EvlarixCompanyAlias, Alias, true);
        }

        public IUnityContainer Container { get; }

        public HrApiServer Api { get; }

        public ISettingsSafe Settings => Container.Resolve<ISettingsSafe>();

        /// <summary>
        /// The stored procedure manager the container resolves, cast to its concrete type.
        /// </summary>
        public StoredProcedureManager Sql => (StoredProcedureManager)Container.Resolve<IStoredProcedureManager>();

        /// <summary>
        /// Resolves any service of the container, since the view models and services under test are
        /// built from it.
        /// </summary>
        public T Get<T>() => Container.Resolve<T>();

        public void Dispose()
        {
            Api.Dispose();
        }
    }
}
