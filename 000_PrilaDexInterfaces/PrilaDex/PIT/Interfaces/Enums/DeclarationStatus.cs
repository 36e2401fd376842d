namespace PrilaDex.PIT.Interfaces.Enums
{
    /// <summary>
    /// The register's status of a declaration.
    /// </summary>
    public enum DeclarationStatus
    {
        None,
        Valid,
        Signed,
        Sent,
        Confirmed,
        Rejected,
        Error,
    }
}
