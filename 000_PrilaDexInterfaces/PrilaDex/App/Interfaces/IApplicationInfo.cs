namespace PrilaDex.App.Interfaces
{
    /// <summary>
    /// What the shell tells about the running program.
    /// </summary>
    public interface IApplicationInfo
    {
        SageProductLine ProductLine { get; }

        string ProductName { get; }
    }
}
