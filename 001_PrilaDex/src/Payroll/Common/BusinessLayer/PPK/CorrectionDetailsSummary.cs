/*
 * Fills the inherited employee and employer basic and additional PPK amounts from a KOREKTA
 * record.
 */
using System.ComponentModel.DataAnnotations;
using PrilaDex.Payroll.Common.Interfaces.PPK;
using System.Xml.Serialization;
using PrilaDex.Payroll.Common.BusinessLayer.PPK.Xml;

namespace PrilaDex.Payroll.Common.BusinessLayer.PPK
{
    public class CorrectionDetailsSummary : PaymentBaseData
    {
        /// <summary>
        /// The four amounts are copied with their signs unchanged.
        /// </summary>
        public CorrectionDetailsSummary(KOREKTA kor)
        {
            WplataPodstPracownika = kor.UCZ_WAR_POD;
            WplataDodatkowaPracownika = kor.UCZ_WAR_DOD;
            WplataPodstPracodawcy = kor.FIR_WAR_POD;
            WplataDodatkowaPracodawcy = kor.FIR_WAR_DOD;
        }
    }
}
