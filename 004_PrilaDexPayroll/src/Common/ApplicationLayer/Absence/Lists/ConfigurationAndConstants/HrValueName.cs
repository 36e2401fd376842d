/*
 * Collects fixed label texts as string constants under the absence-list namespace, so every caller
 * shares one exact spelling.
 */
namespace PrilaDex.Payroll.Common.ApplicationLayer.Absence.Lists.ConfigurationAndConstants
{
    public static class HrValueName
    {
        public const string Rozliczenie = "Rozliczenie";
        public const string NazwaSzczegolowa = "Nazwa zdarzenia szczegółowa";
        /// <summary>
        /// The text holds two phrasings joined by " / ", so a match against this constant has to
        /// use the whole string.
        /// </summary>
        public const string ProcentZasiłku = "% zasiłku / procent zasiłku";
        public const string KwotaWynagrodzenia = "Kwota wynagrodzenia";
        public const string KodRSA = "Kod RSA";

        public const string EZLA = "Zaświadczenie lekarskie";
        public const string EZLA_Seria = "Seria";
        public const string EZLA_Numer = "Numer";
    }
}
