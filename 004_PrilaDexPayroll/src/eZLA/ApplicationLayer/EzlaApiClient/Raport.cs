using System;
using System.Xml.Serialization;

namespace PrilaDex.Payroll.eZLA.ApplicationLayer.EzlaApiClient
{
    /// <summary>
    /// One summary report: when it was generated and its zipped content.
    /// </summary>
    [XmlType(Namespace = ServiceNamespace)]
    public class Raport
    {
        internal const string ServiceNamespace = "urn:platnik:raporty-zla";

        public DateTime dataWygenerowania { get; set; }

        [XmlElement(DataType = "base64Binary")]
        public byte[] zawartosc { get; set; }
    }
}
