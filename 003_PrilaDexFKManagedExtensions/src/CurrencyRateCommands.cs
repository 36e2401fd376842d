/*
 * Defines the commands for a currency-rate screen as WPF routed UI commands. Each command is
 * created once in a static field and exposed through a read-only static property, so every binding
 * and handler refers to the same instance. The commands hold no behaviour of their own: controls
 * bind to them, and a CommandBinding that handles one decides what runs.
 */
using System.Windows.Input;

namespace PrilaDex.FK.ManagedExtensions
{
    public class CurrencyRateCommands
    {
        /// <summary>
        /// The arguments are the display text, the command name and the owner type, which together
        /// identify the command during routing.
        /// </summary>
        private static RoutedUICommand useCurrent = new RoutedUICommand("Użyj", "UseCurrentCurrencyRate", typeof(CurrencyRateCommands));
        private static RoutedUICommand downloadFromNBP =  new RoutedUICommand("Pobierz z NBP", "DownloadFromNBP", typeof(CurrencyRateCommands));
        private static RoutedUICommand addNew = new RoutedUICommand("Dodaj", "AddNew", typeof(CurrencyRateCommands));
        private static RoutedUICommand edit = new RoutedUICommand("Edytuj", "EditCurrencyRate", typeof(CurrencyRateCommands));
        private static RoutedUICommand delete = new RoutedUICommand("Usuń", "Delete", typeof(CurrencyRateCommands));
        private static RoutedUICommand print = new RoutedUICommand("Drukuj", "Print", typeof(CurrencyRateCommands));
        private static RoutedUICommand excel = new RoutedUICommand("Excel", "Excel", typeof(CurrencyRateCommands));
        private static RoutedUICommand settings = new RoutedUICommand("Ustawienia", "Settings", typeof(CurrencyRateCommands));

        /// <summary>
        /// The getter returns the shared instance, so a CommandBinding registered for it matches
        /// commands raised from any view.
        /// </summary>
        public static RoutedUICommand UseCurrent
        {
            get { return useCurrent; }
        }

        public static RoutedUICommand DownloadFromNBP
        {
            get { return downloadFromNBP; }
        }

        public static RoutedUICommand AddNew
        {
            get { return addNew; }
        }

        public static RoutedUICommand Edit
        {
            get { return edit; }
        }

        public static RoutedUICommand Delete
        {
            get { return delete; }
        }

        public static RoutedUICommand Print
        {
            get { return print; }
        }

        public static RoutedUICommand Excel
        {
            get { return excel; }
        }

        public static RoutedUICommand Settings
        {
            get { return settings; }
        }
    }
}
