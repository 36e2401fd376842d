using System.ServiceModel;

namespace PrilaDex.Payroll.eZLA.ApplicationLayer.EzlaApiClient
{
    /// <summary>
    /// The insurer's summary report service for payers (SOAP).
    /// </summary>
    [ServiceContract(Namespace = Raport.ServiceNamespace)]
    public interface wsdlPlatnikRaportyZla_PortType
    {
        [OperationContract(Action = Raport.ServiceNamespace + "/pobierzRaporty", ReplyAction = "*")]
        [XmlSerializerFormat]
        pobierzRaportyResponse pobierzRaporty(pobierzRaportyRequest request);
    }
}
