/*
 * Holds the KodFormularza element: its text content lands in FormCodeValue, which
 * Declaration.GetFormCode returns, and its four attributes land in the remaining string
 * properties.
 */
using System.Xml.Serialization;

namespace PrilaDex.PIT.BusinessLayer.Entities
{
    public class FormCode
    {
        [XmlText]
        public string FormCodeValue { get; set; }
        
        [XmlAttribute("kodSystemowy")]
        public string KodSystemowy { get; set; }
        
        [XmlAttribute("kodPodatku")]
        public string KodPodatku { get; set; }
        
        [XmlAttribute("rodzajZobowiazania")]
        public string RodzajZobowiazania { get; set; }
        
        [XmlAttribute("wersjaSchemy")]
        public string WersjaSchemy { get; set; }
    }
}
