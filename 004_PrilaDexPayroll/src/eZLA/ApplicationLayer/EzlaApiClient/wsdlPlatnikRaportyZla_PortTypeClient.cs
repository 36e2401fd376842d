/*
 * Wraps the SOAP contract so a caller passes four values and gets the status back, with the
 * description and the reports as out values; the binding and address come from the caller.
 */
using System;
using System.ServiceModel;
using System.ServiceModel.Channels;

namespace PrilaDex.Payroll.eZLA.ApplicationLayer.EzlaApiClient
{
    /// <summary>
    /// Client of the summary report service.
    /// </summary>
    public class wsdlPlatnikRaportyZla_PortTypeClient : ClientBase<wsdlPlatnikRaportyZla_PortType>
    {
        public wsdlPlatnikRaportyZla_PortTypeClient(Binding binding, EndpointAddress remoteAddress)
            : base(binding, remoteAddress)
        {
        }

        /// <summary>
        /// Returns the service status ("0" on success).
        /// </summary>
        public string pobierzRaporty(DateTime dataOd, string login, string haslo, string nip, out string opis, out Raport[] raporty)
        {
            // A fault or transport error from the channel is thrown from here, before any out
            // value is set.
            var response = Channel.pobierzRaporty(new pobierzRaportyRequest { dataOd = dataOd, login = login, haslo = haslo, nip = nip });
            opis = response.opis;
            raporty = response.raporty;
            return response.status;
        }
    }
}
