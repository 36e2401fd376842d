namespace PrilaDex.Administration.Interfaces.Models
{
    /// <summary>
    /// Whether the wizard creates a new database or opens an existing one.
    /// </summary>
    public enum ServerDataType
    {
        Create,
        Open
    }
}
