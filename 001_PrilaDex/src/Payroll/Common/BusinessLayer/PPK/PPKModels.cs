/*
 * Declares small payroll data holders: four payment amounts with display metadata for views, an
 * employee-to-permission pair, and an abstract base that gives XML models a numeric key kept out
 * of serialized output.
 */
using System.Xml.Serialization;
using System.ComponentModel.DataAnnotations;
using System.Security.AccessControl;
using PrilaDex.Payroll.Common.Interfaces.PPK;
using PrilaDex.Payroll.Common.BusinessLayer.PPK.API;
using PrilaDex.Payroll.Common.Interfaces.PPK.Models;
using PrilaDex.Payroll.Common.Interfaces.PPK.Enums;

namespace PrilaDex.Payroll.Common.BusinessLayer.PPK
{
    public class PaymentBaseData : IPaymentBaseData
    {
        /// <summary>
        /// Where a view applies DisplayFormat, each of the four amounts shows two decimals and a
        /// currency suffix, so 12.5 is shown as "12.50 zł".
        /// </summary>
        [Display(Name = "Podstawowa wpłata pracownika")]
        [DisplayFormat(DataFormatString = "{0:0.00} zł")]
        public double WplataPodstPracownika { get; set; }

        [Display(Name = "Dodatkowa wpłata pracownika")]
        [DisplayFormat(DataFormatString = "{0:0.00} zł")]
        public double WplataDodatkowaPracownika { get; set; }

        [Display(Name = "Podstawowa wpłata pracodawcy")]
        [DisplayFormat(DataFormatString = "{0:0.00} zł")]
        public double WplataPodstPracodawcy { get; set; }

        [Display(Name = "Dodatkowa wpłata pracodawcy")]
        [DisplayFormat(DataFormatString = "{0:0.00} zł")]
        public double WplataDodatkowaPracodawcy { get; set; }

        [Display(Name = "Wysłano")]
        public string DateOfSent { get; set; }
    }

    public class RightToEmployees
    {
        public int IdEmployee { get; set; }
        public int HasPermission { get; set; }
    }

    public abstract class KiPIdentifiable
    {
        /// <summary>
        /// XmlIgnore keeps this key out of the XML of every derived model (DEKLARACJA, KOREKTA,
        /// DANE_ZMIANA, REJESTRACJA), while code can still read and set it.
        /// </summary>
        [XmlIgnore]
        public int ID_KIP { get; set; }
    }
}
