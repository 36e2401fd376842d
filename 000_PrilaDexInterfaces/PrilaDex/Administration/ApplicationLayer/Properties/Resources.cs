/*
 * Texts of the add-company wizards. They are read-only static properties, and DbInstanceName reads
 * the settings on every access.
 */
namespace PrilaDex.Administration.ApplicationLayer.Properties
{
    /// <summary>
    /// Texts of the add-company (database) wizards.
    /// </summary>
    public static class Resources
    {
        public static string NewCompany => "Nowa baza danych";

        public static string CompanyAdd => "Dodawanie istniejącej bazy danych";

        public static string CancelCreateNewQuestion => "Czy przerwać tworzenie nowej bazy danych?";

        public static string CancelAddNewQuestion => "Czy przerwać dodawanie bazy danych?";

        public static string ConfirmCloseText => "Wprowadzone dane nie zostaną zapisane.";

        public static string SetCompany => "Utwórz";

        /// <summary>
        /// LogParametersViewModel.ValidateOperation puts this text in its Error when the server
        /// refuses the given login.
        /// </summary>
        public static string ServerConnectionError => "Nie można połączyć się z serwerem bazy danych.";

        public static string DatabaseNameExists => "Baza danych o tej nazwie już istnieje.";

        public static string ServerNameEmpty => "Podaj nazwę serwera bazy danych.";

        public static string UserNameEmpty => "Podaj nazwę użytkownika.";

        public static string ServerNameError => "Nieprawidłowa nazwa serwera bazy danych.";

        public static string UserNameAndPasswordError => "Nieprawidłowa nazwa użytkownika lub hasło.";

        public static string ServerChooseString => "Wybierz serwer bazy danych";

        public static string AddCompanyTooltip => "Podaj serwer bazy danych i sposób logowania do niego.";

        public static string MSSQLServer => "Serwer MS SQL";

        /// <summary>
        /// Apart from DbInstanceName, each property returns a fixed literal, so changing a text
        /// here changes it for every page that shows it.
        /// </summary>
        public static string ServerListLoading => "Wyszukiwanie serwerów bazy danych";

        /// <summary>
        /// The program's own instance name, from the settings.
        /// </summary>
        public static string DbInstanceName => Settings.Default.SageServer;
    }
}
