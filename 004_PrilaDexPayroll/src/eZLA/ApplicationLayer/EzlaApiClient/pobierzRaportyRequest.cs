/*
 * The request body of the report operation: four elements inside a pobierzRaporty wrapper in the
 * service namespace, written in the order their Order values give, 0 to 3.
 */
using System;
using System.ServiceModel;

namespace PrilaDex.Payroll.eZLA.ApplicationLayer.EzlaApiClient
{
    /// <summary>
    /// Asks for the reports generated since dataOd for the payer's tax number.
    /// </summary>
    [MessageContract(WrapperName = "pobierzRaporty", WrapperNamespace = Raport.ServiceNamespace, IsWrapped = true)]
    public class pobierzRaportyRequest
    {
        /// <summary>
        /// Order fixes the element sequence in the message, so changing it reorders the XML the
        /// service receives.
        /// </summary>
        [MessageBodyMember(Namespace = Raport.ServiceNamespace, Order = 0)]
        public DateTime dataOd;

        [MessageBodyMember(Namespace = Raport.ServiceNamespace, Order = 1)]
        public string login;

        [MessageBodyMember(Namespace = Raport.ServiceNamespace, Order = 2)]
        public string haslo;

        [MessageBodyMember(Namespace = Raport.ServiceNamespace, Order = 3)]
        public string nip;
    }
}
