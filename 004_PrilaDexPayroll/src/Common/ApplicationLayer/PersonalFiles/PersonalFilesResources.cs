/*
 * Holds fixed Polish texts for connecting to personal files: the no-connection message and two
 * start options for adding a database. Each option has a title and a matching property with a
 * Description suffix.
 */
namespace PrilaDex.Payroll.Common.ApplicationLayer.PersonalFiles
{
    /// <summary>
    /// Texts of the personal files shown to the user.
    /// </summary>
    public static class PersonalFilesResources
    {
        public static string NoConnection
        {
            get { return "Brak połączenia z e-Teczką."; }
        }

        /// <summary>
        /// Each start option pairs a title with a ...Description text, so adding an option needs
        /// both properties.
        /// </summary>
        public static string AddDatabaseStartDatabaseConnect
        {
            get { return "Podłącz istniejącą bazę danych"; }
        }

        public static string AddDatabaseStartDatabaseConnectDescription
        {
            get { return "Wskaż serwer i istniejącą bazę danych e-Teczki."; }
        }

        public static string AddDatabaseStartNewDatabaseCreate
        {
            get { return "Utwórz nową bazę danych"; }
        }

        public static string AddDatabaseStartNewDatabaseCreateDescription
        {
            get { return "Załóż na wskazanym serwerze nową bazę danych e-Teczki."; }
        }
    }
}
