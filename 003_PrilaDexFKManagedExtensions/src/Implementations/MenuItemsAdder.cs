/*
 * Builds the whole main menu bar in one pass: InsertMenuItems asks the injected menu items creator
 * for each entry and hands it to the shell navigator together with the name of its parent.
 * Top-level entries go under "MenuRegion". A call that passes a third name also registers that
 * item as a parent, and later calls fill it with children, so the code always adds a parent before
 * any of its children. Two inputs change the result: whether the application info reports
 * SageProductLine.FKA, and the EnableSBI application setting. The navigator, creator and info are
 * the only state, set once in the constructor and then only read.
 */
using System.Configuration;
using System.Diagnostics;
using System.Windows.Controls;
using DevExpress.Mvvm;
using PrilaDex.App.Interfaces;
using PrilaDex.FK.ManagedExtensions.Interfaces;

namespace PrilaDex.FK.ManagedExtensions.Implementations
{
    /// <summary>
    /// Holds no state of its own beyond the three injected collaborators. InsertMenuItems is
    /// virtual, so a derived class can replace or extend the menu it builds.
    /// </summary>
    public class MenuItemsAdder : IMenuItemsAdder
    {
        /// <summary>
        /// Receives every AddMenuItem call, each naming a parent region or a submenu name
        /// registered earlier.
        /// </summary>
        private readonly IShellNavigator _shellNavigator;
        /// <summary>
        /// Builds most items from a header, optional second text, optional shortcut, numeric
        /// command id, visibility condition and position number.
        /// </summary>
        private readonly IMenuItemsCreator _menuItemsCreator;
        /// <summary>
        /// May be null; InsertMenuItems checks it before reading ProductLine and treats null as
        /// "not the FKA product line".
        /// </summary>
        private readonly IApplicationInfo _applicationInfo;

        /// <summary>
        /// Stores the arguments without checks; a null navigator or creator only fails later, with
        /// a NullReferenceException at the first call in InsertMenuItems.
        /// </summary>
        public MenuItemsAdder(IShellNavigator shellNavigator, IMenuItemsCreator menuItemsCreator, IApplicationInfo applicationInfo)
        {
            _shellNavigator = shellNavigator;
            _menuItemsCreator = menuItemsCreator;
            _applicationInfo = applicationInfo;
        }

        /// <summary>
        /// Runs through the DelegateCommand on the "Zgłoszenie sugestii" item, which is added only
        /// when isProductLine is true. It starts a process for the fixed feedback address and has
        /// no return value or error handling, so any exception from Process.Start reaches the
        /// command's caller.
        /// </summary>
        private void RunCustomerVoice()
        {
            Process.Start("http://feedback.example/customer-voice");
        }

        /// <summary>
        /// Runs straight through with no loops. Only three branches change which items appear: the
        /// password item, the "Projekty" submenu and the suggestion item. Each submenu is
        /// registered by the call that creates its parent, then filled by the calls that follow,
        /// until the next top-level entry starts.
        /// </summary>
        public virtual void InsertMenuItems()
        {
            // The null check short-circuits, so with no application info the result is false: the
            // password-change item is then added and the suggestion item is left out.
            var isProductLine = _applicationInfo != null && _applicationInfo.ProductLine.Equals(SageProductLine.FKA);

            // AppSettings returns null for a missing key, which the next line's IsNullOrEmpty
            // check absorbs.
            var enableSbi = ConfigurationManager.AppSettings["EnableSBI"];
            // string.Equals here is ordinal and case-sensitive. "true" gives true, but "True",
            // "TRUE" or " true" give false, as does a missing key. When the result is true, the
            // "Projekty" submenu further down is added.
            var hideSbi = !string.IsNullOrEmpty(enableSbi) && enableSbi.Equals("true");
            // Top-level entries built directly take a decimal Tag and no visibility condition.
            // Creator-built top-level entries pass an int position instead. In "MenuRegion" these
            // numbers run -10 here, then -2, -1, 7, 8, 9, 11, 12, 13 and 14, and this entry has
            // the lowest of them.
            _shellNavigator.AddMenuItem("MenuRegion", new MenuItem {Header = "_Firma", Tag = -10m}, "MenuCompany");
            // Children of "MenuCompany" pass positions 0 to 18 in call order. The first two show
            // only while no company is open; the rest, except the final exit item, show only while
            // one is.
            _shellNavigator.AddMenuItem(
                "MenuCompany",
                _menuItemsCreator.CreateNativeCommandMenuItem("_Otwórz...", 58001, MenuItemVisibilityCondition.WhenCompanyClosed, 0)
                );
            _shellNavigator.AddMenuItem(
                "MenuCompany",
                _menuItemsCreator.CreateMenuItem("-", MenuItemVisibilityCondition.WhenCompanyClosed, 1)
                );
            _shellNavigator.AddMenuItem(
                "MenuCompany",
                _menuItemsCreator.CreateNativeCommandMenuItem("_Zmiana użytkownika...", "Zmiana aktualnego użytkownika programu", 58011, MenuItemVisibilityCondition.WhenCompanyOpened, 2)
                );
            _shellNavigator.AddMenuItem(
                "MenuCompany",
                _menuItemsCreator.CreateNativeCommandMenuItem("_Zmiana firmy...", "Zmiana firmy w kontekście aplikacji", 58016, MenuItemVisibilityCondition.WhenCompanyOpened, 3)
                );

            // Skipped for the FKA product line. Position 4 is then simply absent rather than
            // renumbered, so the next item still passes 5 and leaves a gap between 3 and 5.
            if (!isProductLine)
            {
                _shellNavigator.AddMenuItem(
                "MenuCompany",
                _menuItemsCreator.CreateNativeCommandMenuItem("Zmiana _hasła...",
                    "Zmiana hasła aktualnego użytkownika programu", 50160, MenuItemVisibilityCondition.WhenCompanyOpened, 4)
                );
            }

            _shellNavigator.AddMenuItem(
                "MenuCompany",
                _menuItemsCreator.CreateMenuItem("-", MenuItemVisibilityCondition.WhenCompanyOpened, 5)
                );
            _shellNavigator.AddMenuItem(
                "MenuCompany",
                _menuItemsCreator.CreateNativeCommandMenuItem("Im_port modelu księgowego firmy...", "Import modelu księgowego firmy", 32920, MenuItemVisibilityCondition.WhenCompanyOpened, 6)
                );
            _shellNavigator.AddMenuItem(
                "MenuCompany",
                _menuItemsCreator.CreateNativeCommandMenuItem("I_mport danych...", "Import danych", 32769, MenuItemVisibilityCondition.WhenCompanyOpened, 7)
                );
            // The third argument turns this item into the parent "MenuGetFromRepository", filled
            // by the next three calls.
            _shellNavigator.AddMenuItem(
                "MenuCompany",
                _menuItemsCreator.CreateMenuItem("Po_bierz z Repozytorium...", MenuItemVisibilityCondition.WhenCompanyOpened, 8),
                "MenuGetFromRepository"
                );
            // Each child of this submenu passes position 0 and an empty second text. The numbers
            // don't set them apart, so the sequence of calls is the only difference between them.
            _shellNavigator.AddMenuItem(
                "MenuGetFromRepository",
                _menuItemsCreator.CreateNativeCommandMenuItem("Faktury _sprzedaży...", "", 32818, MenuItemVisibilityCondition.WhenCompanyOpened, 0)
                );
            _shellNavigator.AddMenuItem(
                "MenuGetFromRepository",
                _menuItemsCreator.CreateNativeCommandMenuItem("Faktury _zakupu...", "", 32817, MenuItemVisibilityCondition.WhenCompanyOpened, 0)
                );
            _shellNavigator.AddMenuItem(
                "MenuGetFromRepository",
                _menuItemsCreator.CreateNativeCommandMenuItem("Wyciągi _bankowe...", "", 32802, MenuItemVisibilityCondition.WhenCompanyOpened, 0)
                );

          
            // Registers "MenuImportSpecial". Its five children below, a separator among them, all
            // pass position 0, like the repository submenu.
            _shellNavigator.AddMenuItem(
                "MenuCompany",
                _menuItemsCreator.CreateMenuItem("Import _specjalny...", MenuItemVisibilityCondition.WhenCompanyOpened, 9),
                "MenuImportSpecial"
                );
             _shellNavigator.AddMenuItem(
                "MenuImportSpecial",
                _menuItemsCreator.CreateNativeCommandMenuItem("_Sprawdź dane...", "", 32819, MenuItemVisibilityCondition.WhenCompanyOpened, 0)
             );
             _shellNavigator.AddMenuItem(
                "MenuImportSpecial",
                _menuItemsCreator.CreateNativeCommandMenuItem("P_odgląd plików Connect...", "", 32833, MenuItemVisibilityCondition.WhenCompanyOpened, 0)
             );
             _shellNavigator.AddMenuItem(
                "MenuImportSpecial",
                _menuItemsCreator.CreateMenuItem("-", MenuItemVisibilityCondition.WhenCompanyOpened, 0)
             );
             _shellNavigator.AddMenuItem(
                "MenuImportSpecial",
                _menuItemsCreator.CreateNativeCommandMenuItem("_Profile importu...", "", 32821, MenuItemVisibilityCondition.WhenCompanyOpened, 0)
             );
             _shellNavigator.AddMenuItem(
                "MenuImportSpecial",
                _menuItemsCreator.CreateNativeCommandMenuItem("_Uzgodnienia...", "", 32820, MenuItemVisibilityCondition.WhenCompanyOpened, 0)
             );
             // Separators at positions 10, 13 and 16 split the company menu into its import,
             // export, printing and closing groups.
             _shellNavigator.AddMenuItem(
                "MenuCompany",
                _menuItemsCreator.CreateMenuItem("-", MenuItemVisibilityCondition.WhenCompanyOpened, 10)
                );
             _shellNavigator.AddMenuItem(
                "MenuCompany",
                _menuItemsCreator.CreateNativeCommandMenuItem("_Eksport danych...", "Eksport danych", 32770, MenuItemVisibilityCondition.WhenCompanyOpened, 11)
                );
             _shellNavigator.AddMenuItem(
                "MenuCompany",
                _menuItemsCreator.CreateNativeCommandMenuItem("Ekspo_rt  modelu księgowego firmy...", "Eksport modelu księgowego firmy", 32919, MenuItemVisibilityCondition.WhenCompanyOpened, 12)
                );
             _shellNavigator.AddMenuItem(
                "MenuCompany",
                _menuItemsCreator.CreateMenuItem("-", MenuItemVisibilityCondition.WhenCompanyOpened, 13)
                );
             // This overload takes an extra shortcut string ("Ctrl+P") before the command id; the
             // same form gives "Alt+F4" to the exit item and Ctrl+1 to Ctrl+0 to the function
             // items.
             _shellNavigator.AddMenuItem(
                "MenuCompany",
                _menuItemsCreator.CreateNativeCommandMenuItem("_Drukowanie...", "Drukuj aktywny dokument", "Ctrl+P", 57607, MenuItemVisibilityCondition.WhenCompanyOpened, 14)
                );
             // Registers "MenuPrint" at position 15, between printing (14) and the separator (16).
             // Its two children use position 0.
             _shellNavigator.AddMenuItem(
                "MenuCompany",
                _menuItemsCreator.CreateMenuItem("Drukarki domyślne...", MenuItemVisibilityCondition.WhenCompanyOpened, 15),
                "MenuPrint"
                );
             _shellNavigator.AddMenuItem(
                "MenuPrint",
                _menuItemsCreator.CreateNativeCommandMenuItem("Wydruk _graficzny...", "", 32806, MenuItemVisibilityCondition.WhenCompanyOpened, 0)
                );
             _shellNavigator.AddMenuItem(
                "MenuPrint",
                _menuItemsCreator.CreateNativeCommandMenuItem("Wydruk _tekstowy...", "", 32807, MenuItemVisibilityCondition.WhenCompanyOpened, 0)
                );
            _shellNavigator.AddMenuItem(
                "MenuCompany",
                _menuItemsCreator.CreateMenuItem("-", MenuItemVisibilityCondition.WhenCompanyOpened, 16)
                );
             _shellNavigator.AddMenuItem(
                "MenuCompany",
                _menuItemsCreator.CreateNativeCommandMenuItem("K_oniec pracy z firmą", "Zakończenie pracy z firmą", 58004, MenuItemVisibilityCondition.WhenCompanyOpened, 17)
                );
             // The only "MenuCompany" child marked Always, so exit stays available whether or not
             // a company is open.
             _shellNavigator.AddMenuItem(
                "MenuCompany",
                _menuItemsCreator.CreateNativeCommandMenuItem("_Koniec", "Zakończenie pracy programu", "Alt+F4", 57665, MenuItemVisibilityCondition.Always, 18)
                );
             // Position -2 places "MenuYear" on the same number scale as the -10 Tag of the
             // company entry and the -1 of "MenuFunction" added below.
             _shellNavigator.AddMenuItem(
                "MenuRegion",
                _menuItemsCreator.CreateMenuItem("R_ok", MenuItemVisibilityCondition.WhenCompanyOpened, -2),
                "MenuYear"
                );
             _shellNavigator.AddMenuItem(
                "MenuYear",
                _menuItemsCreator.CreateNativeCommandMenuItem("Zamknięcie miesiąca...", "", 32782, MenuItemVisibilityCondition.WhenCompanyOpened, 0)
                );
             _shellNavigator.AddMenuItem(
                "MenuYear",
                _menuItemsCreator.CreateNativeCommandMenuItem("_Otwarcie miesiąca...", "", 32783, MenuItemVisibilityCondition.WhenCompanyOpened, 0)
                );
             // The separators in this submenu pass Always, while the commands around them pass
             // WhenCompanyOpened.
             _shellNavigator.AddMenuItem(
                "MenuYear",
                _menuItemsCreator.CreateMenuItem("-", MenuItemVisibilityCondition.Always, 0)
                );
            _shellNavigator.AddMenuItem(
                "MenuYear",
                _menuItemsCreator.CreateNativeCommandMenuItem("Nowy _rok...", "Nowy rok", 32792, MenuItemVisibilityCondition.WhenCompanyOpened, 0)
                );
            _shellNavigator.AddMenuItem(
                "MenuYear",
                _menuItemsCreator.CreateNativeCommandMenuItem("Wy_bór roku...", "Wybór roku", 32793, MenuItemVisibilityCondition.WhenCompanyOpened, 0)
                );
            _shellNavigator.AddMenuItem(
                "MenuYear",
                _menuItemsCreator.CreateMenuItem("-", MenuItemVisibilityCondition.Always, 0)
                );
             // The currency revaluation commands use a lower id range (8402, 8403, 8405) than the
             // month and year commands (327xx and 328xx). Year closing and approval further down
             // use 8400 and 8401.
             _shellNavigator.AddMenuItem(
                "MenuYear",
                _menuItemsCreator.CreateNativeCommandMenuItem("_Przeszacowanie walut", "Przeksięgowanie różnic kursowych dla walut.", 8402, MenuItemVisibilityCondition.WhenCompanyOpened, 0)
                );
             _shellNavigator.AddMenuItem(
                "MenuYear",
                _menuItemsCreator.CreateNativeCommandMenuItem("_Korekta przeszacowania walut", "", 8403, MenuItemVisibilityCondition.WhenCompanyOpened, 0)
                );
             _shellNavigator.AddMenuItem(
                "MenuYear",
                _menuItemsCreator.CreateNativeCommandMenuItem("Pro_gnoza przeszacowania walut", "", 8405, MenuItemVisibilityCondition.WhenCompanyOpened, 0)
                );
             _shellNavigator.AddMenuItem(
                "MenuYear",
                 _menuItemsCreator.CreateMenuItem("-", MenuItemVisibilityCondition.Always, 0)
                );
            _shellNavigator.AddMenuItem(
                "MenuYear",
                _menuItemsCreator.CreateNativeCommandMenuItem("Zamknię_cie roku", "Zamknięcie roku", 8400, MenuItemVisibilityCondition.WhenCompanyOpened, 0)
                );
            _shellNavigator.AddMenuItem(
                "MenuYear",
                _menuItemsCreator.CreateNativeCommandMenuItem("Z_atwierdzenie roku", "Zatwierdzenie roku", 8401, MenuItemVisibilityCondition.WhenCompanyOpened, 0)
                );
            _shellNavigator.AddMenuItem(
                "MenuYear",
                 _menuItemsCreator.CreateMenuItem("-", MenuItemVisibilityCondition.Always, 0)
                );
            _shellNavigator.AddMenuItem(
                "MenuYear",
                _menuItemsCreator.CreateNativeCommandMenuItem("Usuwanie roku", "Usuwanie danych o firmie związanych ze wskazanym rokiem działalności", 32803, MenuItemVisibilityCondition.WhenCompanyOpened, 0)
                );
            _shellNavigator.AddMenuItem(
                "MenuYear",
                _menuItemsCreator.CreateNativeCommandMenuItem("Długość roku", "Zmiana długości ostatniego roku", 32812, MenuItemVisibilityCondition.WhenCompanyOpened, 0)
                );
            // Registers "MenuFunction" at -1, the highest of the negative top-level numbers.
            _shellNavigator.AddMenuItem(
                "MenuRegion",
                _menuItemsCreator.CreateMenuItem("Fu_nkcje", MenuItemVisibilityCondition.WhenCompanyOpened, -1),
                "MenuFunction"
                );
            // The function items pair shortcuts Ctrl+1 to Ctrl+9 and then Ctrl+0 with command ids
            // in call order. All pass position 0.
            _shellNavigator.AddMenuItem(
                "MenuFunction",
                _menuItemsCreator.CreateNativeCommandMenuItem("_Dokumenty", "Wprowadzanie dokumentów", "Ctrl+1", 1507, MenuItemVisibilityCondition.WhenCompanyOpened, 0)
                );
            _shellNavigator.AddMenuItem(
                "MenuFunction",
                _menuItemsCreator.CreateNativeCommandMenuItem("_Raporty", "Wykonywanie raportów", "Ctrl+2", 1529, MenuItemVisibilityCondition.WhenCompanyOpened, 0)
                );
            _shellNavigator.AddMenuItem(
                "MenuFunction",
                _menuItemsCreator.CreateNativeCommandMenuItem("R_ejestry", "Obsługa rejestrów VAT", "Ctrl+3", 1533, MenuItemVisibilityCondition.WhenCompanyOpened, 0)
                );
            _shellNavigator.AddMenuItem(
                "MenuFunction",
                _menuItemsCreator.CreateNativeCommandMenuItem("R_ozrachunki", "Rozrachunki", "Ctrl+4", 1544, MenuItemVisibilityCondition.WhenCompanyOpened, 0)
                );
            _shellNavigator.AddMenuItem(
                "MenuFunction",
                _menuItemsCreator.CreateNativeCommandMenuItem("_Kartoteki", "Przeglądanie i edycja kartotek systemowych", "Ctrl+5", 1513, MenuItemVisibilityCondition.WhenCompanyOpened, 0)
                );
            _shellNavigator.AddMenuItem(
                "MenuFunction",
                _menuItemsCreator.CreateNativeCommandMenuItem("_Ustawienia", "Ustawianie parametrów systemu", "Ctrl+6", 1555, MenuItemVisibilityCondition.WhenCompanyOpened, 0)
                );
            _shellNavigator.AddMenuItem(
                "MenuFunction",
                _menuItemsCreator.CreateNativeCommandMenuItem("_Wskaźniki", "", "Ctrl+7", 1501, MenuItemVisibilityCondition.WhenCompanyOpened, 0)
                );
            _shellNavigator.AddMenuItem(
                "MenuFunction",
                _menuItemsCreator.CreateNativeCommandMenuItem("Dek_laracje", "Przeglądanie i wyliczanie deklaracji", "Ctrl+8", 1600, MenuItemVisibilityCondition.WhenCompanyOpened, 0)
                );
            _shellNavigator.AddMenuItem(
                "MenuFunction",
                _menuItemsCreator.CreateNativeCommandMenuItem("Ewidencja ED_P", "", "Ctrl+9", 1601, MenuItemVisibilityCondition.WhenCompanyOpened, 0)
                );
            // Unlike its siblings this item uses WhenCompanyOpened_BI, so its visibility follows
            // the BI condition and not only an open company.
            _shellNavigator.AddMenuItem(
                "MenuFunction",
                _menuItemsCreator.CreateNativeCommandMenuItem("Kokp_it BI", "", "Ctrl+0", 1700, MenuItemVisibilityCondition.WhenCompanyOpened_BI, 0)
                );

            // Entered only when EnableSBI is exactly "true", per the check near the top. Otherwise
            // neither "MenuSBI" nor its four children are ever registered.
            if (hideSbi)
            {
                // Position 7 sits just below the window menu's Tag of 8.
                _shellNavigator.AddMenuItem(
                    "MenuRegion",
                    _menuItemsCreator.CreateMenuItem("_Projekty", MenuItemVisibilityCondition.WhenCompanyOpened, 7),
                    "MenuSBI"
                    );
                 // The SBI children pass Always, but they hang under a parent marked
                 // WhenCompanyOpened.
                 _shellNavigator.AddMenuItem(
                    "MenuSBI",
                    _menuItemsCreator.CreateNativeCommandMenuItem("_Nowy SBI", "", 23456, MenuItemVisibilityCondition.Always, 0)
                    );
                 _shellNavigator.AddMenuItem(
                    "MenuSBI",
                    _menuItemsCreator.CreateNativeCommandMenuItem("_Zapisz SBI", "", 23459, MenuItemVisibilityCondition.Always, 0)
                    );
                 _shellNavigator.AddMenuItem(
                    "MenuSBI",
                    _menuItemsCreator.CreateNativeCommandMenuItem("_Otwórz SBI", "", 23457, MenuItemVisibilityCondition.Always, 0)
                    );
                 _shellNavigator.AddMenuItem(
                    "MenuSBI",
                    _menuItemsCreator.CreateNativeCommandMenuItem("_Właściwości SBI", "", 23464, MenuItemVisibilityCondition.Always, 0)
                    );
            }
            // Built directly, like "_Firma", with decimal Tag 8m and no visibility condition
            // argument.
            _shellNavigator.AddMenuItem("MenuRegion", new MenuItem { Header = "O_kno", Tag = 8m }, "MenuWindow");
            // Kept in a local so IsCheckable can be set before the item is handed to the
            // navigator.
            var barManager = _menuItemsCreator.CreateNativeCommandMenuItem("_Pasek narzędziowy", 32903, MenuItemVisibilityCondition.Always, 0);
            // IsCheckable lets the WPF MenuItem toggle its own IsChecked state when clicked.
            barManager.IsCheckable = true;
            _shellNavigator.AddMenuItem(
                "MenuWindow",
                barManager);
            // Registers "MenuLook" with WhenCompanyClosed, while its two children below pass
            // Always.
            _shellNavigator.AddMenuItem(
                "MenuWindow",
                _menuItemsCreator.CreateMenuItem("_Schemat kolorów", MenuItemVisibilityCondition.WhenCompanyClosed, 0),
                "MenuLook"
                );
            _shellNavigator.AddMenuItem(
                "MenuLook",
                _menuItemsCreator.CreateNativeCommandMenuItem("Sage Symfonia", 58073, MenuItemVisibilityCondition.Always, 0)
                );
            _shellNavigator.AddMenuItem(
                "MenuLook",
                _menuItemsCreator.CreateNativeCommandMenuItem("Kolory systemowe", 58076, MenuItemVisibilityCondition.Always, 0)
                );
            _shellNavigator.AddMenuItem(
                "MenuWindow",
                _menuItemsCreator.CreateMenuItem("-", MenuItemVisibilityCondition.WhenCompanyOpened, 0)
                );
            // The three window-arrangement commands show only while a company is open. The
            // separator above them uses the same condition, so it shows with them.
            _shellNavigator.AddMenuItem(
                "MenuWindow",
                _menuItemsCreator.CreateNativeCommandMenuItem("_Kaskada", "Ułóż wszystkie otwarte okna programu, tak aby były widoczne ich paski tytułu", 57650, MenuItemVisibilityCondition.WhenCompanyOpened, 0)
                );
            _shellNavigator.AddMenuItem(
                "MenuWindow",
                _menuItemsCreator.CreateNativeCommandMenuItem("_Uporządkuj ikony", "Uporządkuj ikony zminimalizowanych okien programu", 57649, MenuItemVisibilityCondition.WhenCompanyOpened, 0)
                );
            _shellNavigator.AddMenuItem(
                "MenuWindow",
                _menuItemsCreator.CreateNativeCommandMenuItem("_Zamknij wszystkie okna", "Zamknij wszystkie okna.", 57654, MenuItemVisibilityCondition.WhenCompanyOpened, 0)
                );

            // Built directly with Tag 9m; every help item below passes Always, so help stays
            // usable with no company open.
            _shellNavigator.AddMenuItem("MenuRegion", new MenuItem { Header = "Pomo_c", Tag = 9m }, "MenuHelp");
            _shellNavigator.AddMenuItem(
                "MenuHelp",
                _menuItemsCreator.CreateNativeCommandMenuItem("Spis _treści", "Wyświetla spis treści", 57666, MenuItemVisibilityCondition.Always, 0)
                );
             _shellNavigator.AddMenuItem(
                "MenuHelp",
                _menuItemsCreator.CreateMenuItem("-", MenuItemVisibilityCondition.Always, 0)
             );
             _shellNavigator.AddMenuItem(
                "MenuHelp",
                _menuItemsCreator.CreateNativeCommandMenuItem("Aktualności", 58021, MenuItemVisibilityCondition.Always, 0)
             );
             _shellNavigator.AddMenuItem(
                "MenuHelp",
                _menuItemsCreator.CreateNativeCommandMenuItem("Dokumentacja", 58023, MenuItemVisibilityCondition.Always, 0)
             );
             _shellNavigator.AddMenuItem(
                "MenuHelp",
                _menuItemsCreator.CreateNativeCommandMenuItem("Umowa licencyjna", 58025, MenuItemVisibilityCondition.Always, 0)
             );
             _shellNavigator.AddMenuItem(
                "MenuHelp",
                _menuItemsCreator.CreateMenuItem("-", MenuItemVisibilityCondition.Always, 0)
             );
             _shellNavigator.AddMenuItem(
                "MenuHelp",
                _menuItemsCreator.CreateNativeCommandMenuItem("Zgłoszenie problemu", 58024, MenuItemVisibilityCondition.Always, 0)
             );
            // Added only for the FKA product line; it is the opposite branch from the
            // password-change item near the top.
            if (isProductLine)
            {
                 // Built directly instead of through the creator, with a DelegateCommand bound to
                 // RunCustomerVoice. It gets no visibility condition and no position number,
                 // unlike its siblings.
                 _shellNavigator.AddMenuItem(
                "MenuHelp",
                new MenuItem { Header = "Zgłoszenie sugestii", Command = new DelegateCommand(RunCustomerVoice) });
            }
             _shellNavigator.AddMenuItem(
                "MenuHelp",
                _menuItemsCreator.CreateMenuItem("-", MenuItemVisibilityCondition.Always, 0)
             );
            _shellNavigator.AddMenuItem(
                "MenuHelp",
                _menuItemsCreator.CreateNativeCommandMenuItem("Archiwum wiadomości Symfonia", "Archiwum wiadomości Symfonia", 58039, MenuItemVisibilityCondition.Always, 0)
                );
             _shellNavigator.AddMenuItem(
                "MenuHelp",
                _menuItemsCreator.CreateMenuItem("-", MenuItemVisibilityCondition.Always, 0)
             );
             // Registers "MenuUsefullLinks" (name as spelled here); the next call is its only
             // child.
             _shellNavigator.AddMenuItem(
                "MenuHelp",
                _menuItemsCreator.CreateMenuItem("Przydatne linki", MenuItemVisibilityCondition.Always, 0),
                "MenuUsefullLinks"
                );
             _shellNavigator.AddMenuItem(
                "MenuUsefullLinks",
                _menuItemsCreator.CreateNativeCommandMenuItem("Symfonia e-Audytor", "Wyświetla link do Symfonia e-Audytor", 58056, MenuItemVisibilityCondition.Always, 0)
                );
             // The help menu is split into groups by several Always separators, so the separators
             // stay visible in every state.
             _shellNavigator.AddMenuItem(
                "MenuHelp",
                _menuItemsCreator.CreateMenuItem("-", MenuItemVisibilityCondition.Always, 0)
             );
             _shellNavigator.AddMenuItem(
                "MenuHelp",
                _menuItemsCreator.CreateNativeCommandMenuItem("Załącznik nr 15 do VAT", "Załącznik nr 15 do VAT", 58055, MenuItemVisibilityCondition.Always, 0)
             );
             _shellNavigator.AddMenuItem(
                "MenuHelp",
                _menuItemsCreator.CreateMenuItem("-", MenuItemVisibilityCondition.Always, 0)
             );
            _shellNavigator.AddMenuItem(
                "MenuHelp",
                _menuItemsCreator.CreateNativeCommandMenuItem("_O programie...", "Wyświetla informacje o programie AMFM", 57664, MenuItemVisibilityCondition.Always, 0)
                );
            // The BI-related top-level entries take positions 11, 12 and 13 and are gated by the
            // _BI or _SmartBI conditions, not by WhenCompanyOpened alone.
            _shellNavigator.AddMenuItem(
                "MenuRegion",
                _menuItemsCreator.CreateMenuItem("_Zestawienia BI", MenuItemVisibilityCondition.WhenCompanyOpened_BI, 11),
                "MenuZestawieniaBI"
                );
             _shellNavigator.AddMenuItem(
                "MenuZestawieniaBI",
                _menuItemsCreator.CreateNativeCommandMenuItem("_Odśwież listę zestawień", "", 32921, MenuItemVisibilityCondition.WhenCompanyOpened_BI, 0)
                );
             _shellNavigator.AddMenuItem(
                "MenuZestawieniaBI",
                _menuItemsCreator.CreateMenuItem("-", MenuItemVisibilityCondition.WhenCompanyOpened_BI, 0)
                );
             // Registers "MenuSmartBI" under the distinct WhenCompanyOpened_SmartBI condition,
             // which its three children repeat.
             _shellNavigator.AddMenuItem(
                "MenuRegion",
                _menuItemsCreator.CreateMenuItem("_Smart BI", MenuItemVisibilityCondition.WhenCompanyOpened_SmartBI, 12),
                "MenuSmartBI"
                );
            _shellNavigator.AddMenuItem(
                "MenuSmartBI",
                _menuItemsCreator.CreateNativeCommandMenuItem("_Lista raportów", "", 32931, MenuItemVisibilityCondition.WhenCompanyOpened_SmartBI, 0)
                );
             _shellNavigator.AddMenuItem(
                "MenuSmartBI",
                _menuItemsCreator.CreateNativeCommandMenuItem("_Odśwież listę raportów", "", 32930, MenuItemVisibilityCondition.WhenCompanyOpened_SmartBI, 0)
                );
             _shellNavigator.AddMenuItem(
                "MenuSmartBI",
                _menuItemsCreator.CreateMenuItem("-", MenuItemVisibilityCondition.WhenCompanyOpened_SmartBI, 0)
                );
             // "_Budżet" shares WhenCompanyOpened_BI with "_Zestawienia BI", not the SmartBI
             // condition.
             _shellNavigator.AddMenuItem(
                "MenuRegion",
                _menuItemsCreator.CreateMenuItem("_Budżet", MenuItemVisibilityCondition.WhenCompanyOpened_BI, 13),
                "MenuBudzet"
                );
             _shellNavigator.AddMenuItem(
                "MenuBudzet",
                _menuItemsCreator.CreateNativeCommandMenuItem("_Wprowadzanie planu budżetu", "", 32923, MenuItemVisibilityCondition.WhenCompanyOpened_BI, 0)
                );
             // The last top-level entry, built directly with Tag 14m, the highest number given in
             // "MenuRegion".
             _shellNavigator.AddMenuItem(
                "MenuRegion",
                new MenuItem { Header = "eBOK", Tag = 14m }, "MenuEbok");
             // The only child of "MenuEbok", shown Always; with it the method ends after
             // registering every menu.
             _shellNavigator.AddMenuItem(
                "MenuEbok",
                _menuItemsCreator.CreateNativeCommandMenuItem("Zaloguj się do eBOKa", 58100, MenuItemVisibilityCondition.Always, 0)
             );
        }
    }
}
