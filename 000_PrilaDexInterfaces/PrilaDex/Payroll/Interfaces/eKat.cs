namespace PrilaDex.Payroll.Interfaces
{
    /// <summary>
    /// Native template classes (catalogues), passed as class ids to the template manager.
    /// </summary>
    public enum eKat
    {
        /// <summary>
        /// Working time during an absence (parental leave combined with work). Stand-in id.
        /// </summary>
        etGodzinyNieobecnosci = 9203
    }
}
