using System;
using System.ComponentModel.DataAnnotations;
using System.Xml.Serialization;
using PrilaDex.Payroll.Common.Interfaces.PPK;

namespace PrilaDex.Payroll.Common.BusinessLayer.PPK
{
    /// <summary>
    /// One row of the contribution transfer history as shown in a generated grid.
    /// </summary>
    public class ContributionsTransferSummary
    {
        /// <summary>
        /// Id tabeli z historią przesłań wpłat
        /// </summary>
        [Display(AutoGenerateField = false)]
        public int Id
        {
            get;
            set;
        }
        /// <summary>
        /// Numer referencyjny wpłaty
        /// </summary>
        [Display(Name = "Numer referencyjny", Order = 1)]
        public string ReferenceNumber
        {
            get;
            set;
        }
        /// <summary>
        /// Wartość sumy wszystkich wpłat
        /// </summary>
        [Display(Name = "Wartość", Order = 2)]
        [DisplayFormat(DataFormatString = "{0:0.00} zł")]
        public double Value
        {
            get;
            set;
        }
        /// <summary>
        /// Data wysłania wpłat
        /// </summary>
        [Display(AutoGenerateField = false)]
        public DateTime SendDate
        {
            get;
            set;
        }
        /// <summary>
        /// Login użytkownika, który wysłał wpłaty
        /// </summary>
        [Display(Name = "Wysłano przez", Order = 3)]
        public string DateOfSent
        {
            get;
            set;
        }
        /// <summary>
        /// Nazwa instytucji, do której przesłano wpłaty
        /// </summary>
        [Display(Name = "Instytucja", Order = 4)]
        public string InstitutionName
        {
            get;
            set;
        }
    }
}
