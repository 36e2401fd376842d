/*
 * Holds fixed Polish progress messages for the personal-files user list and the title of the file
 * browser used to import document files. Each getter returns a literal, so no culture lookup
 * applies.
 */
namespace PrilaDex.Payroll.Common.ApplicationLayer.PersonalFiles
{
    /// <summary>
    /// Texts of the personal-files windows.
    /// </summary>
    public static class Resources
    {
        public static string UsersListRefreshingMessage
        {
            get { return "Trwa odświeżanie listy użytkowników..."; }
        }

        public static string UsersListResetPassword
        {
            get { return "Trwa resetowanie hasła..."; }
        }

        public static string UsersListSaveData
        {
            get { return "Trwa zapisywanie danych..."; }
        }

        public static string ImportFilesBrowserTitle
        {
            get { return "Wybierz pliki dokumentu"; }
        }
    }
}
