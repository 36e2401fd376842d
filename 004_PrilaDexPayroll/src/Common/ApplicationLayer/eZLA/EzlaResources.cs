/*
 * Holds fixed Polish texts as read-only static properties whose getters return the same literal on
 * every call. They fall into file messages, a header line and status words, and nothing here reads
 * a file or compares anything.
 */
namespace PrilaDex.Payroll.Common.ApplicationLayer.Properties
{
    /// <summary>
    /// Texts of the e-ZLA import: file messages ({0} is the file), the CSV header line and the
    /// certificate statuses (upper case) that are skipped.
    /// </summary>
    public static class EzlaResources
    {
        /// <summary>
        /// The line holds 35 column names joined by commas, with no space after a comma and no
        /// quotes, and Status zaświadczenia is the last column. Several names carry Polish letters
        /// such as ę, ś and ż.
        /// </summary>
        public static string CSVHeaderColumns => "Seria,Numer,PESEL,Imię ubezpieczonego,Nazwisko ubezpieczonego,Miejsce ubezpieczenia,Seria i numer paszportu,Data urodzenia,Kod pocztowy,Miejscowość,Ulica,Numer domu,Numer lokalu,Data początku niezdolności,Data końca niezdolności,Data początku pobytu w szpitalu,Data końca pobytu w szpitalu,Wskazanie lekarskie,Kody literowe choroby,Numer statystyczny choroby,Kod pokrewieństwa,Data urodzenia osoby pod opieką,Rodzaj identyfikatora płatnika,Identyfikator płatnika,Nazwa ZOZ,Kod pocztowy ZOZ,Miejscowość ZOZ,Ulica ZOZ,Numer domu ZOZ,Numer lokalu ZOZ,Identyfikator lekarza,Imię lekarza,Nazwisko lekarza,Data wystawienia zaświadczenia,Status zaświadczenia";

        /// <summary>
        /// Each file message has exactly one placeholder, so string.Format needs at least one
        /// argument for it; calling it with none throws FormatException.
        /// </summary>
        public static string CSVFormatError => "Plik {0} ma niepoprawny format.";

        public static string CSVInvaliFirm => "Plik {0} zawiera zaświadczenia innego płatnika.";

        public static string CSVIOError => "Nie można odczytać pliku {0}.";

        public static string CSVOutOfRangeError => "Plik {0} zawiera wiersze z niepełnymi danymi.";

        public static string CSVOpenError => "Nie można otworzyć pliku {0}.";

        /// <summary>
        /// The multi-word statuses below keep single spaces between words, and WYJAŚNIENIA carries
        /// the letter Ś.
        /// </summary>
        public static string EzlaStatusArchiwalne => "ARCHIWALNE";

        public static string EzlaStatusAnulowane => "ANULOWANE";

        public static string EzlaStatusWsteczneDoWyjasnienia => "WSTECZNE DO WYJAŚNIENIA";

        public static string EzlaStatusWsteczneNieuzasadnioneMedycznie => "WSTECZNE NIEUZASADNIONE MEDYCZNIE";
    }
}
