/*
 * Extends the base summary with PodstawaWynagrodzenia and, for each suffix WPL_Dod_Firma,
 * WPL_Dod_Prac, WPL_Podst_Firma and WPL_Podst_Prac, a Proc_, a WplataPotracenia_ and a
 * WplataPrzedPotraceniem_ value.
 */
namespace PrilaDex.Payroll.Common.Interfaces.PPK
{
    public interface IContributionsToSendSummaryExtended : IContributionsToSendSummaryBase
    {
        /// <summary>
        /// All amounts here are double, so sums carry binary floating-point rounding.
        /// </summary>
        double PodstawaWynagrodzenia { get; set; }

        double Proc_WPL_Dod_Firma { get; set; }

        double Proc_WPL_Dod_Prac { get; set; }

        double Proc_WPL_Podst_Firma { get; set; }

        double Proc_WPL_Podst_Prac { get; set; }

        double WplataPotracenia_WPL_Dod_Firma { get; set; }

        double WplataPotracenia_WPL_Dod_Prac { get; set; }

        double WplataPotracenia_WPL_Podst_Firma { get; set; }

        double WplataPotracenia_WPL_Podst_Prac { get; set; }

        double WplataPrzedPotraceniem_WPL_Dod_Firma { get; set; }

        double WplataPrzedPotraceniem_WPL_Dod_Prac { get; set; }

        double WplataPrzedPotraceniem_WPL_Podst_Firma { get; set; }

        double WplataPrzedPotraceniem_WPL_Podst_Prac { get; set; }
    }
}
