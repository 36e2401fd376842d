/*
 * Lists five kinds of leave with explicit values 0 to 4, each carrying its label text twice, in a
 * Description and in a Display attribute.
 */
using System.ComponentModel;
using System.ComponentModel.DataAnnotations;


namespace PrilaDex.Payroll.Common.ApplicationLayer.Absence.Registration.ConfigurationAndConstants
{
    /// <summary>
    /// Because the numbers are set explicitly, reordering members keeps each value; the Description
    /// and Display texts are identical, so they must be edited together.
    /// </summary>
    public enum MaternityParentalEnum
    {
        [Description("Urlop macierzyński")]
        [Display(Name = "Urlop macierzyński")]
        UrlopMacierzynski = 0,
        [Description("Urlop rodzicielski")]
        [Display(Name = "Urlop rodzicielski")]
        UrlopRodzicielski = 1,
        [Description("Urlop macierzyński + rodzicielski (pełny wymiar - 80%)")]
        [Display(Name = "Urlop macierzyński + rodzicielski (pełny wymiar - 80%)")]
        UrlopMacierzynskiIRodzicielski = 2,
        [Description("Urlop macierzyński przed porodem")]
        [Display(Name = "Urlop macierzyński przed porodem")]
        UrlopPrzedPorodem = 3,
        [Description("Urlop na warunkach urlopu macierzyńskiego")]
        [Display(Name = "Urlop na warunkach urlopu macierzyńskiego")]
        UrlopNaWarunkachUrlopuMacierzynskiego = 4
    }
}
