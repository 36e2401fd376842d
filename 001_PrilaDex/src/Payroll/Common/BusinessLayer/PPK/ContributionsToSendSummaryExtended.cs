/*
 * Extends the send-summary row with the salary base, the four contribution percentages, and, for
 * each of the four contributions, the amount deducted and the amount before deduction. All of
 * these are plain doubles, with no checks or rounding.
 */
using System.ComponentModel.DataAnnotations;
using System.Xml.Serialization;
using PrilaDex.Payroll.Common.Interfaces.PPK;

namespace PrilaDex.Payroll.Common.BusinessLayer.PPK
{
    public class ContributionsToSendSummaryExtended : ContributionsToSendSummaryBase, IContributionsToSendSummaryExtended
    {
        public double PodstawaWynagrodzenia
        {
            get;
            set;
        }

        /// <summary>
        /// The percentages are stored as given. Nothing here multiplies them by
        /// PodstawaWynagrodzenia or checks them against the inherited amounts.
        /// </summary>
        public double Proc_WPL_Podst_Prac
        {
            get;
            set;
        }
        public double Proc_WPL_Podst_Firma
        {
            get;
            set;
        }
        public double Proc_WPL_Dod_Prac
        {
            get;
            set;
        }
        public double Proc_WPL_Dod_Firma
        {
            get;
            set;
        }

        /// <summary>
        /// The deduction and before-deduction amounts are independent of the inherited Wplata_
        /// amounts. The inherited WplataMiesieczna still sums only those four base amounts.
        /// </summary>
        public double WplataPotracenia_WPL_Podst_Prac
        {
            get;
            set;
        }
        public double WplataPotracenia_WPL_Podst_Firma
        {
            get;
            set;
        }
        public double WplataPotracenia_WPL_Dod_Prac
        {
            get;
            set;
        }
        public double WplataPotracenia_WPL_Dod_Firma
        {
            get;
            set;
        }
        public double WplataPrzedPotraceniem_WPL_Podst_Prac
        {
            get;
            set;
        }
        public double WplataPrzedPotraceniem_WPL_Podst_Firma
        {
            get;
            set;
        }
        public double WplataPrzedPotraceniem_WPL_Dod_Prac
        {
            get;
            set;
        }
        public double WplataPrzedPotraceniem_WPL_Dod_Firma
        {
            get;
            set;
        }
    }
}
