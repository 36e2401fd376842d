/*
 * Stores eZLA XML as text together with an id, original data, an entity type and a status.
 * XmlValueWrapper is a parsed XElement view over that same text. Every read parses XmlContent
 * again, so edits to the returned element are lost unless the element is assigned back, which
 * serializes it into XmlContent.
 */
using PrilaDex.Payroll.Entities.Interfaces;
using PrilaDex.Common.Tools;
using PrilaDex.Payroll.eZLA.Interfaces;
using PrilaDex.Payroll.eZLA.Interfaces.Enums;
using System;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;
using System.Xml.Linq;

namespace PrilaDex.Payroll.eZLA.BusinessLayer.Entities
{
    public class EzlaXmlData : IEzlaOriginalData
    {
        public Int64 Id { get; set; }
        public string XmlContent { get; set; }
        public XElement XmlValueWrapper
        {
            get
            {
                // Throws if XmlContent is empty or not well-formed XML, and the default
                // constructor leaves it empty.
                return XElement.Parse(XmlContent);
            }
            set
            {
                XmlContent = value.ToString();
            }
        }

        public string OriginalData { get; set; }
        public EzlaEntityType Type { get; set; }
        public EzlaEntityStatus Status { get; set; }

        
        public EzlaXmlData()
        {
            Id = 0;
            XmlContent = string.Empty;
            OriginalData = string.Empty;
            Type = 0;
            Status = EzlaEntityStatus.Unknown;
        }

        /// <summary>
        /// Sets only XmlContent; OriginalData stays null, and Type and Status keep their zero enum
        /// values.
        /// </summary>
        public EzlaXmlData(string xmlData)
        {
            XmlContent = xmlData;
        }
    }



}
