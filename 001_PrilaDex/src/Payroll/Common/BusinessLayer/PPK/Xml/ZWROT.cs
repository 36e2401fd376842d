using PrilaDex.Payroll.Common.Interfaces.PPK;
using System;
using System.Xml.Serialization;

namespace PrilaDex.Payroll.Common.BusinessLayer.PPK.Xml
{
    /// <remarks/>
    [System.SerializableAttribute()]
    [System.Xml.Serialization.XmlTypeAttribute(AnonymousType = true)]
    public class ZWROT
    {

        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(DataType = "date")]
        public System.DateTime DATA_WYPLATY { get; set; }
    }
}
