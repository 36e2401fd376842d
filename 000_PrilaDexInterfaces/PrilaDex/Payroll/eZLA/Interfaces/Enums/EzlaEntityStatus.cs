namespace PrilaDex.Payroll.eZLA.Interfaces.Enums
{
    /// <summary>
    /// Processing state of a stored e-ZLA entry.
    /// </summary>
    public enum EzlaEntityStatus
    {
        Unknown = 0,
        New,
        Imported,
    }
}
