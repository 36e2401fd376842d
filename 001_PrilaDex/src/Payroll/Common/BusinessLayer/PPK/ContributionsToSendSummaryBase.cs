/*
 * One employee's row among the PPK contributions to send. It holds identity fields and the four
 * contribution amounts (basic and additional, for employee and employer), plus a monthly total
 * computed from them.
 */
using System;
using System.ComponentModel.DataAnnotations;
using System.Xml.Serialization;
using PrilaDex.Payroll.Common.Interfaces.PPK;

namespace PrilaDex.Payroll.Common.BusinessLayer.PPK
{
    public class ContributionsToSendSummaryBase : IContributionsToSendSummaryBase
    {
        public Int32 ID_KADRY
        {
            get;
            set;
        }
        public String Imie
        {
            get;
            set;
        }
        public String Nazwisko
        {
            get;
            set;
        }
        public String PESEL
        {
            get;
            set;
        }

        public double Wplata_WPL_Podst_Prac
        {
            get;
            set;
        }
        public double Wplata_WPL_Podst_Firma
        {
            get;
            set;
        }
        public double Wplata_WPL_Dod_Prac
        {
            get;
            set;
        }
        public double Wplata_WPL_Dod_Firma
        {
            get;
            set;
        }

        /// <summary>
        /// Recomputed on every read and never stored. The sum of the four amounts is rounded to two
        /// places with halves away from zero. For example, 1.00 + 0.125 + 0 + 0 = 1.125 reads as
        /// 1.13, and a sum of -1.125 reads as -1.13.
        /// </summary>
        public double WplataMiesieczna
        {
            get
            {
                return Math.Round(Wplata_WPL_Podst_Prac + Wplata_WPL_Podst_Firma + Wplata_WPL_Dod_Prac + Wplata_WPL_Dod_Firma, 2, MidpointRounding.AwayFromZero);
            }
        }
    }
}
