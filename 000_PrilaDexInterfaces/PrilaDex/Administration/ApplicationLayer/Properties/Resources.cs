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

        public static string ServerConnectionError => "Nie można połączyć się z serwerem bazy danych.";

        public static string DatabaseNameExists => "Baza danych o tej nazwie już istnieje.";
    }
}
