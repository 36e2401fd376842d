namespace PrilaDex.Payroll.Common.Interfaces.PPK
{
    /// <summary>
    /// How PPK data reaches the institution: files sent through its web form, or its API.
    /// </summary>
    public enum PPKProviderType
    {
        FillInTheForm = 1,
        ProviderAPI = 2,
    }
}
