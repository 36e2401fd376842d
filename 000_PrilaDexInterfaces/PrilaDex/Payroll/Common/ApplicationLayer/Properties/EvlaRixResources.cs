namespace PrilaDex.Payroll.Common.ApplicationLayer.Properties
{
    /// <summary>
    /// Texts and fixed values of the HR service link.
    /// </summary>
    public static class EvlaRixResources
    {
        /// <summary>
        /// The stored instance status of a company active on the service.
        /// </summary>
        public static string CompanyActive => "Aktywny";

        /// <summary>
        /// Time zone of the service's server, under the system's naming of zones.
        /// </summary>
        public static string EvlaRixServerTimeZone => System.Environment.OSVersion.Platform == System.PlatformID.Win32NT ? "Central European Standard Time" : "Europe/Warsaw";

        /// <summary>
        /// Source of the holidays entered on the service.
        /// </summary>
        public static string HolidaySourceEvlaRix => "EvlaRix";

        public static string ConnectionError => "Nie można nawiązać połączenia z serwerem.";

        public static string CompanyNotCreatedCorrectly => "Firma nie została poprawnie utworzona na serwerze.";

        public static string CompanyStillCreating => "Trwa przygotowanie danych firmy na serwerze. Spróbuj ponownie później.";
    }
}
