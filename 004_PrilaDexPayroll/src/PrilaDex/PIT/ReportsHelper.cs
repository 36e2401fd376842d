namespace PrilaDex.PIT
{
    /// <summary>
    /// Klasa statyczna przechowuje stałe stringi używane w raportach PIT-ów.
    /// Nazwy pól wyliczone zgodnie z dokumentacją https://www.podatki.gov.pl/e-deklaracje/dokumentacja-it/struktury-dokumentow-xml/
    /// </summary>
    internal class ReportsHelper
    {
        /// <summary>
        /// Numer nip w sytuacji kiedy firma nie posiada NIP
        /// </summary>
        public const string EmptyNip = "9999999999";

        /// <summary>
        /// Kod formularza, stała wartość z XML
        /// </summary>
        public const string CodeForm = "KodFormularza";

        /// <summary>
        /// Id pracownika PIT, jest ka najwyższym elemencie w XML
        /// </summary>
        public const string IdPracownikaPIT = "IdPracownika";

        /// <summary>
        /// Zmiana statusu na ten właściwy
        /// </summary>
        public const string ExportedStatus = "Zastosuj dla wszystkich ze statusem wyeksportowana";

        /// <summary>
        /// Znak EKD kraju zagranicznego, nowa wartość +
        /// </summary>
        public const string KrajIdentyfikatoraZagranicznego = "KrajIdentyfikatoraZagranicznego";

        /// <summary>
        /// Nazwa kraju zagranicznego
        /// </summary>
        public const string KrajNazwa = "KrajNazwa";

        /// <summary>
        /// Nazwa kraju zagranicznego ile nie ma znaku EKD, to kraj nazwa skrócona
        /// </summary>
        public const string NazwaSkrocona = "Nazwa";

        /// <summary>
        /// Report layout file for PIT-11. Its suffix matches PIT11VariantOfTheForm, so changing the
        /// form variant means changing both constants together.
        /// </summary>
        public const string PIT11_23 = "PIT-11_23.repx";

        /// <summary>
        /// Stała wartość dla raportu PIT_11
        /// </summary>
        public const string PIT11CodeForm = "PIT-11";

        /// <summary>
        /// Stała wartość dla raportu PIT_11
        /// </summary>
        public const string PIT11VariantOfTheForm = "23";

        /// <summary>
        /// Report layout file for PIT-8C. Its suffix matches PIT8CVariantOfTheForm, and the two
        /// have to change together.
        /// </summary>
        public const string PIT8C_8 = "PIT-8C_8.repx";

        /// <summary>
        /// Stała wartość dla raportu PIT_8c
        /// </summary>
        public const string PIT8CCodeForm = "PIT-8C";

        /// <summary>
        /// Stała wartość dla raportu PIT_8c
        /// </summary>
        public const string PIT8CVariantOfTheForm = "8";

        /// <summary>
        /// Typ identyfikatora podatkowego w kraju zagranicznym
        /// </summary>
        public const string RodzajIdentyfikatoraZagranicznego = "RodzajIdentyfikatoraZagranicznego";

        /// <summary>
        /// Status deklaracji
        /// </summary>
        public const string SentStatus = "Zastosuj dla wszystkich ze statusem podpisana, wysłana lub potwierdzona";

        /// <summary>
        /// XML element name for the tax office address, read under this exact name.
        /// </summary>
        public const string USAdres = "USAdres";

        /// <summary>
        /// Wariant PIT-a
        /// </summary>
        public const string VariantOfTheForm = "WariantFormularza";

        /// <summary>
        /// Pole w PIT12 w zakłądce Zeznająca lub płatnik przy osobach prywatnych.
        /// </summary>
        public const string OsobaWypelniajaca = "ExecutionPersonFullName";

        /// <summary>
        /// Pole w PIT12 w zakładce Zeznająca lub płatnik przy firmach bądź ZOZ.
        /// </summary>
        public const string OsobaUpowazniona = "AuthorizedPersonFullName";

        /// <summary>
        /// Numer referencyjny deklaracji.
        /// </summary>
        public const string ReferenceNumber = "ReferenceNumber";
    }
}
