/*
 * Wraps the generated SOAP client for the ZUS reports service. The constructor builds a Basic-auth
 * binding over HTTPS transport, applies optional timeouts from app settings and points at the
 * configured URL. GetReportsFromAPI then fetches reports since a date for the given companyNIP.
 */
using System;
using System.Collections.Generic;
using System.Configuration;
using System.Linq;
using System.Net;
using System.ServiceModel;
using PrilaDex.Payroll.eZLA.ApplicationLayer.EzlaApiClient;
using PrilaDex.Payroll.eZLA.Interfaces;

namespace PrilaDex.Payroll.eZLA.ApplicationLayer
{
    public class ZusApiClient
    {
        protected wsdlPlatnikRaportyZla_PortTypeClient client;
        protected IEzlaSettings settings;
        protected string companyNIP;
        public ZusApiClient(IEzlaSettings settings, string companyNIP)
        {
            this.settings = settings;
            this.companyNIP = companyNIP;

            // WCF rejects responses larger than 10,000,000 bytes.
            var basicHttpBinding = new BasicHttpBinding
            {
                Security =
                {
                    Mode = BasicHttpSecurityMode.Transport,
                    Transport =
                    {
                        ClientCredentialType = HttpClientCredentialType.Basic
                    }
                },
                MaxReceivedMessageSize = 10000000
            };

            // Timeouts are in milliseconds and apply only when the key exists, parses as a long
            // and is positive. SendTimeout=30000 gives 30 seconds, while 0, negative or
            // non-numeric values keep the binding default.
            if (ConfigurationManager.AppSettings.AllKeys.Contains("SendTimeout")
                && long.TryParse(ConfigurationManager.AppSettings["SendTimeout"], out var ts) && ts > 0)
            {       
                var sendTimeout = TimeSpan.FromMilliseconds(ts);
                basicHttpBinding.SendTimeout = sendTimeout;
            }
            if (ConfigurationManager.AppSettings.AllKeys.Contains("ReceiveTimeout")
                && long.TryParse(ConfigurationManager.AppSettings["ReceiveTimeout"], out var tr) && tr > 0)
            {
                var receiveTimeout = TimeSpan.FromMilliseconds(tr);
                basicHttpBinding.ReceiveTimeout = receiveTimeout;
            }

            // The URL is read once here, so a changed ApiZUS setting needs a new ZusApiClient.
            var ea = new EndpointAddress(settings.ApiZUS);
            client = new wsdlPlatnikRaportyZla_PortTypeClient(basicHttpBinding, ea);
            client.ClientCredentials.UserName.UserName = "<zus-api-user>";
            client.ClientCredentials.UserName.Password = "<zus-api-password>";
        }

        public List<Raport> GetReportsFromAPI(DateTime? dateFrom = null)
        {
            // With no dateFrom and no stored sync time, LastSynchronize is null and .Value throws
            // InvalidOperationException.
            var lastSynchro = dateFrom ?? settings.LastSynchronize.Value;
            // This is a process-wide setting, so it also affects other connections made through
            // ServicePointManager.
            ServicePointManager.SecurityProtocol = SecurityProtocolType.Tls12;
            // A return code of "0" means success; any other code throws with the service's
            // description in opis, and a null report array becomes an empty list.
            var result = client.pobierzRaporty(lastSynchro, settings.EMail, settings.Password, companyNIP, out string opis, out Raport[] raporty).Equals("0");
            if (!result) throw new Exception(opis);
            return raporty?.ToList() ?? new List<Raport>();
        }
    }
}
