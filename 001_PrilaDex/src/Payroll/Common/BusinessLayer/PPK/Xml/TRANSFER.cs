/*
 * Models one transfer entry, the item type of UCZESTNIK.LISTA_TRANSFEROW. The constructor sets
 * TYP_TRANSFERU to 19, and ROW_ID is kept out of the XML. Validate reports which of the three text
 * fields are missing as a single comma-separated message.
 */
using PrilaDex.Payroll.Common.Interfaces.PPK;
using PrilaDex.Payroll.Common.Interfaces.PPK.Models;
using System;
using System.Collections.Generic;
using System.Xml.Serialization;

namespace PrilaDex.Payroll.Common.BusinessLayer.PPK.Xml
{
    /// <summary>
    /// <para xml:lang="en">XSD Document: PPK</para>
    /// <para xml:lang="pl">XSD Dokument: PPK</para>
    /// </summary>
    [Serializable()]
    [XmlType(AnonymousType = true)]
    public class TRANSFER : KiPIdentifiable
    {
        public TRANSFER()
        {
            // XmlSerializer also runs this constructor, so a deserialized entry without a
            // TYP_TRANSFERU element keeps 19.
            TYP_TRANSFERU = 19;
        }

        /// <remarks/>
        [XmlIgnore]
        public Int64 ROW_ID { get; set; }

        /// <remarks/>
        public int TYP_TRANSFERU { get; set; }

        /// <remarks/>
        public string NUMER_RACHUNKU_PPK_Z { get; set; }

        /// <remarks/>
        public string PZIF_WYPLACAJACA_NAZWA { get; set; }

        /// <remarks/>
        public string PZIF_WYPLACAJACA_NIP { get; set; }

        public bool Validate(out string errorMessage)
        {
            errorMessage = string.Empty;
            List<ErrorModel> errorModelList = new List<ErrorModel>();
            // Each check adds its own error, so every missing field is reported at once rather
            // than stopping at the first. Null and "" both count as missing.
            if (string.IsNullOrEmpty(NUMER_RACHUNKU_PPK_Z))
                errorModelList.Add(new ErrorModel { Field = "TRANSFER.NUMER_RACHUNKU_PPK_Z", FailingValue = this.NUMER_RACHUNKU_PPK_Z, Message = "'Numer Rachunku Uczestnika' nie może być pusty!" });
            if (string.IsNullOrEmpty(PZIF_WYPLACAJACA_NAZWA))
                errorModelList.Add(new ErrorModel { Field = "TRANSFER.PZIF_WYPLACAJACA_NAZWA", FailingValue = this.PZIF_WYPLACAJACA_NAZWA, Message = "Nazwa instytucji finansowej nie może być pusta!" });
            if (string.IsNullOrEmpty(PZIF_WYPLACAJACA_NIP))
                errorModelList.Add(new ErrorModel { Field = "TRANSFER.PZIF_WYPLACAJACA_NIP", FailingValue = this.PZIF_WYPLACAJACA_NIP, Message = "NIP instytucji finansowej nie może być pusty!" });
            if (errorModelList.Count > 0)
            {
                // Only each error's Message reaches the caller, joined with ", " in check order;
                // if the name and the NIP are both empty, the result is those two messages
                // separated by a comma.
                foreach (var errorModel in errorModelList)
                {
                    if (!string.IsNullOrEmpty(errorMessage))
                        errorMessage += ", ";
                    errorMessage += errorModel.Message;
                }
                return false;
            }
            return true;
        }
    }
}
