/*
 * Fills the inherited employee and employer basic and additional PPK amounts, either from an
 * SKLADKA record or from a correction account, and adds period and sender text for display.
 */
using System.ComponentModel.DataAnnotations;
using System.Xml.Serialization;
using PrilaDex.Payroll.Common.Interfaces.PPK;
using PrilaDex.Payroll.Common.BusinessLayer.PPK.Xml;

namespace PrilaDex.Payroll.Common.BusinessLayer.PPK
{
    public class ContributionDetailsSummary : PaymentBaseData
    {
        public ContributionDetailsSummary(SKLADKA skladka)
        {
            WplataPodstPracownika = skladka.UCZ_WAR_POD;
            WplataDodatkowaPracownika = skladka.UCZ_WAR_DOD;
            WplataPodstPracodawcy = skladka.FIR_WAR_POD;
            WplataDodatkowaPracodawcy = skladka.FIR_WAR_DOD;
        }

        /// <summary>
        /// The account stores the amounts with the opposite sign to the settlement, so each one is
        /// negated. For example, WPL_Podst_Prac of 12.50 becomes WplataPodstPracownika of -12.50,
        /// and -3.00 becomes 3.00.
        /// </summary>
        public ContributionDetailsSummary(IPpkContributionCorrectionAccount correctionAccount)
        {
            //Minus Wazne, bo PPK jest w koncie a odwrotnie w rozliczeniu
            WplataPodstPracownika = -correctionAccount.WPL_Podst_Prac;
            WplataDodatkowaPracownika = -correctionAccount.WPL_Dod_Prac;
            WplataPodstPracodawcy = -correctionAccount.WPL_Podst_Firma;
            WplataDodatkowaPracodawcy = -correctionAccount.WPL_Dod_Firma;
        }

        [Display(Name = "Okres")]
        public string Period
        {
            get;
            set;
        }

        /// <summary>
        /// Shown under the caption "Wysłano przez". Despite its name, it is a plain string, and no
        /// date is parsed or formatted here.
        /// </summary>
        [Display(Name = "Wysłano przez")]
        public string DateOfSent
        {
            get;
            set;
        }
    }
}
