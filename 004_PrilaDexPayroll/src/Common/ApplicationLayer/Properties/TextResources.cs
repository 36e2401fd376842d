namespace PrilaDex.Payroll.Common.ApplicationLayer.Properties
{
    /// <summary>
    /// Message box titles of the new-employee wizard.
    /// </summary>
    public static class TextResources
    {
        public static string EmpWizarMessageBoxSaveError => "Błąd zapisu danych";

        public static string EmpWizarMessageBoxSaveBeforeCloseTitle => "Zamykanie kreatora";
    }
}
