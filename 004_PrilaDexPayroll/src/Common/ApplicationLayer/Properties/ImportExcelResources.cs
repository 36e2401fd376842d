/*
 * Holds fixed Polish texts for the import from Excel. They cover template validation errors, the
 * results of matching a row to an employee, and short words used inside import reports. Each
 * getter returns a literal, so no resource lookup or culture applies.
 */
namespace PrilaDex.Payroll.Common.ApplicationLayer.Properties
{
    /// <summary>
    /// Texts of the import from Excel.
    /// </summary>
    public static class ImportExcelResources
    {
        /// <summary>
        /// BrakDaty, Pominiety and the three Were... texts start in lower case and have no full
        /// stop, unlike the full messages here.
        /// </summary>
        public static string BrakDaty => "brak daty";

        public static string ChooseOne => "Wybierz jedną z opcji.";

        public static string ColumnName => "Kolumna";

        /// <summary>
        /// Template checks cover repeated or empty column names, a missing, invalid or taken
        /// template name, and no employee identifier.
        /// </summary>
        public static string ColumnNameExistsError => "Nazwy kolumn w szablonie powtarzają się.";

        public static string DateSettingsError => "Nie wskazano kolumn z datami.";

        /// <summary>
        /// Matching an employee can fail in three ways, each with its own message: several found,
        /// none found, or no rights to the one found.
        /// </summary>
        public static string EmploeesTooMany => "Znaleziono więcej niż jednego pracownika.";

        public static string EmptyColumnNameError => "Nie podano nazwy kolumny.";

        public static string EmptyProfilNameError => "Nie podano nazwy szablonu.";

        public static string ErrorGetCurrentUserData => "Nie udało się odczytać danych bieżącego użytkownika.";

        public static string ForEmployee => "Dla pracownika";

        public static string IdentifiersError => "Szablon musi zawierać co najmniej jeden identyfikator pracownika.";

        public static string ImportAborted => "Import przerwany.";

        public static string NoDataToImport => "Brak danych do importu.";

        public static string NoEmploee => "Nie znaleziono pracownika.";

        public static string NoRightToEmploee => "Brak uprawnień do pracownika.";

        public static string PatternProfilNameError => "Nazwa szablonu jest nieprawidłowa.";

        public static string Pominiety => "pominięty";

        public static string ProfilNameExistsError => "Szablon o tej nazwie już istnieje.";

        public static string ProfileSavingError => "Nie udało się zapisać szablonu.";

        /// <summary>
        /// The three Were... texts differ only in what already holds a value: any value, a global
        /// or element attribute value, or an element value.
        /// </summary>
        public static string WereExists => "istnieje już wartość";

        public static string WereGlobalOrAttributeValueExists => "istnieje już wartość globalna lub atrybutu elementu";

        public static string WereValueExists => "istnieje już wartość elementu";
    }
}
