/*
 * Holds one employee's refund data from a correction: identity, payout date, contribution period
 * and four payment amounts. Each amount stores the raw value it is given and rounds only when
 * read, so the private fields keep full precision while every consumer sees two decimals.
 */
using PrilaDex.Payroll.Common.BusinessLayer.PPK.API;
using PrilaDex.Payroll.Common.Interfaces.PPK;
using PrilaDex.Payroll.Common.Interfaces.PPK.Models;
using System;
using Newtonsoft.Json;
using System.Xml.Serialization;
using PrilaDex.Payroll.Common.Interfaces.PPK.Enums;
using Newtonsoft.Json.Linq;

namespace PrilaDex.Payroll.Common.BusinessLayer.PPK
{
    public class RefundFromCorrectionInfo : IRefundFromCorrectionInfo
    {
        /// <summary>
        /// Unrounded backing values; the matching public getters round on each read, so the stored
        /// number never changes.
        /// </summary>
        private double dWplataPodstPracownika;

        private double dWplataDodatkowaPracownika;

        private double dWplataPodstPracodawcy;

        private double dWplataDodatkowaPracodawcy;

        public int ID_KADRY { get; set; }

        public string Imie { get; set; }

        public string Nazwisko { get; set; }

        public string PESEL { get; set; }

        public DateTime DATA_WYPLATY { get; set; }

        public string SKL_ZA_OKRES { get; set; }

        public double WplataPodstPracownika
        {
            // Midpoints round away from zero instead of to even: 0.125 reads as 0.13, not 0.12,
            // and -0.125 reads as -0.13.
            get => Math.Round(dWplataPodstPracownika, 2, MidpointRounding.AwayFromZero);
            set => dWplataPodstPracownika = value;
        }

        public double WplataDodatkowaPracownika
        {
            get => Math.Round(dWplataDodatkowaPracownika, 2, MidpointRounding.AwayFromZero);
            set => dWplataDodatkowaPracownika = value;
        }

        public double WplataPodstPracodawcy
        {
            get => Math.Round(dWplataPodstPracodawcy, 2, MidpointRounding.AwayFromZero);
            set => dWplataPodstPracodawcy = value;
        }

        public double WplataDodatkowaPracodawcy
        {
            get => Math.Round(dWplataDodatkowaPracodawcy, 2, MidpointRounding.AwayFromZero);
            set => dWplataDodatkowaPracodawcy = value;
        }
    }
}
