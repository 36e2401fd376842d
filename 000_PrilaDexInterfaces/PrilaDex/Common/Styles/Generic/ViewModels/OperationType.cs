namespace PrilaDex.Common.Styles.Generic.ViewModels
{
    /// <summary>
    /// What the user chose to do on a wizard's start page.
    /// </summary>
    public enum OperationType
    {
        AddDatebase,
        OpenDatabase,
        AccessConnection,
        MsSqlConnection
    }
}
