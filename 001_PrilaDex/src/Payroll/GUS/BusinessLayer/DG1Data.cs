using PrilaDex.Payroll.GUS.Interfaces;

namespace PrilaDex.Payroll.GUS.BusinessLayer
{
    /// <summary>
    /// Values for the DG-1 statistical report; amounts are in thousands and hours in thousands.
    /// </summary>
    public class DG1Data : IDG1Data
    {
        /// <summary>
        /// Pracujący w osobach w miesiącu sprawozdawczym
        /// </summary>
        public double PracujacyWOsobachWMiesSpraw { get; set; }

        /// <summary>
        /// Przeciętna liczba zatrudnionych w przeliczeniu na pełne etaty w miesiącu sprawozdawczym
        /// </summary>
        public double PrzecietnaLiczbaZatrWMiesSpraw { get; set; }

        /// <summary>
        /// Przeciętna liczba zatrudnionych w przeliczeniu na pełne etaty od początku roku
        /// </summary>
        public double PrzecietnaLiczbaZatrOdPoczRoku { get; set; }

        /// <summary>
        /// Czas przepracowany ogółem w tys. godzin od początku roku
        /// </summary>
        public double? CzasPrzepracowanyWTysGodzOdPoczRoku { get; set; }

        /// <summary>
        /// Wynagrodzenie brutto w tys. zł w miesiącu sprawozdawczym
        /// </summary>
        public double WynagrodzenieBruttoWTysZlWMiesSpraw { get; set; }

        /// <summary>
        ///  Wynagrodzenie brutto w tys. zł od początku roku
        /// </summary>
        public double WynagrodzenieBruttoWTysZlOdPoczRoku { get; set; }

        /// <summary>
        /// Skladki na ubezpieczenie emerytalne i rentowe chorobowe (składki płatnika) w tys. zł od początku roku
        /// </summary>
        public double? SkladkiNaUbezpEmerRentChorOdPoczRoku { get; set; }
    }
}
