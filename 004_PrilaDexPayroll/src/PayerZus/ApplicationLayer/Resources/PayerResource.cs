/*
 * Fixed Polish texts for the wizard that imports employees from the payer program's database. They
 * cover the two connection kinds (an MS SQL server or an MS Access file), page prompts, and
 * messages for missing choices and failed connections. Each property returns the same literal on
 * every read, with no lookup by culture.
 */
namespace PrilaDex.Payroll.Common.ApplicationLayer.PayerZus.ViewModels
{
    /// <summary>
    /// Texts of the wizard importing employees from the payer program.
    /// </summary>
    public static class PayerResource
    {
        public static string ImportFromPayerStartMsSqlConnection => "Baza danych programu Płatnik na serwerze MS SQL";

        public static string ImportFromPayerStartAccessConnection => "Baza danych programu Płatnik w pliku MS Access";

        /// <summary>
        /// Means "The employee import will not be carried out.", the text shown when the wizard is
        /// being closed.
        /// </summary>
        public static string ConfirmCloseText => "Import pracowników nie zostanie wykonany.";

        public static string Finish => "Zakończ";

        public static string ChoosePayer => "Wybierz płatnika";

        public static string PayerNotSet => "Wybierz płatnika.";

        public static string DatabaseNotSet => "Wybierz bazę danych.";

        public static string PayerListLoading => "Pobieranie listy płatników";

        public static string NoDatabasePayer => "Na serwerze nie ma baz danych programu Płatnik.";

        public static string AccessServer => "Baza danych MS Access";

        public static string DatabaseChooseString => "Wybierz plik bazy danych programu Płatnik";

        public static string AddCompanyPageInfo => "Podaj plik bazy danych programu Płatnik oraz użytkownika i hasło do niej.";

        public static string DatabaseAccessNotFound => "Nie znaleziono pliku bazy danych.";

        public static string AccessConnectionError => "Nie można połączyć się z bazą danych.";
    }
}
