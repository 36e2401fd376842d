/*
 * The reply of the report operation, read from a pobierzRaportyResponse wrapper: status, opis and
 * the report list, in that element order.
 */
using System.ServiceModel;
using System.Xml.Serialization;

namespace PrilaDex.Payroll.eZLA.ApplicationLayer.EzlaApiClient
{
    /// <summary>
    /// The answer: status "0" on success, a description, and the reports.
    /// </summary>
    [MessageContract(WrapperName = "pobierzRaportyResponse", WrapperNamespace = Raport.ServiceNamespace, IsWrapped = true)]
    public class pobierzRaportyResponse
    {
        [MessageBodyMember(Namespace = Raport.ServiceNamespace, Order = 0)]
        public string status;

        [MessageBodyMember(Namespace = Raport.ServiceNamespace, Order = 1)]
        public string opis;

        /// <summary>
        /// Each report is read from a raport element; without this setting, the serializer would
        /// expect items named after the type.
        /// </summary>
        [MessageBodyMember(Namespace = Raport.ServiceNamespace, Order = 2)]
        [XmlArrayItem("raport")]
        public Raport[] raporty;
    }
}
