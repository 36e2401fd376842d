namespace PrilaDex.App.Interfaces
{
    /// <summary>
    /// The product line the shell runs as.
    /// </summary>
    public enum SageProductLine
    {
        FKA
    }
}
