using PrilaDex.Payroll.Common.Interfaces.PPK;
using System;
using System.Xml.Serialization;

namespace PrilaDex.Payroll.Common.BusinessLayer.PPK.Xml
{
    /// <remarks/>
    [System.SerializableAttribute()]
    [System.Xml.Serialization.XmlTypeAttribute(AnonymousType = true)]
    public class WYPLATA_TRANSFEROWA
    {

        /// <remarks/>
        [XmlElement(DataType = "date")]
        public DateTime DATA_WYPLATY { get; set; }

        /// <remarks/>
        public string PZIF_WYPLACAJACA_NIP { get; set; }
    }
}
