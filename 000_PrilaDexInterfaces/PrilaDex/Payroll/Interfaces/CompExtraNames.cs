namespace PrilaDex.Payroll.Interfaces
{
    /// <summary>
    /// Native HR data component ids named for the absence screens.
    /// </summary>
    public enum CompExtraNames
    {
        /// <summary>
        /// Settlement read by the summary of parental leave combined with work. Stand-in id.
        /// </summary>
        NieobecnoscNaZadanie = 15572
    }
}
