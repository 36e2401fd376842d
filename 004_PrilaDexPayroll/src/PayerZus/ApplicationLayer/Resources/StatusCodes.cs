namespace PrilaDex.Payroll.Common.ApplicationLayer.PayerZus.Resources
{
    /// <summary>
    /// Descriptions of the statuses of saving an insured person as an employee.
    /// </summary>
    public static class StatusCodes
    {
        public static string Success => "Zaimportowano";

        public static string DuplicatedEmployee => "Pracownik już istnieje w kartotece";

        public static string Failure => "Błąd zapisu pracownika";

        public static string FailureHrData => "Błąd zapisu danych kadrowych pracownika";

        public static string Unknown => "Nieznany status";
    }
}
