using PrilaDex.Payroll.Common.Interfaces.PPK;
using System;
using System.Xml.Serialization;

namespace PrilaDex.Payroll.Common.BusinessLayer.PPK.Xml
{
    /// <remarks/>
    [System.SerializableAttribute()]
    [System.Xml.Serialization.XmlTypeAttribute(AnonymousType = true)]
    public class ZWOLNIENIE : KiPIdentifiable
    {

        /// <remarks/>
        [XmlElement(DataType = "date")]
        public DateTime DATA_ZWOLNIENIA { get; set; }
    }
}
