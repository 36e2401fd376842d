namespace PrilaDex.Common.Interfaces
{
    /// <summary>
    /// The stored layouts of the program's views.
    /// </summary>
    public interface ICommonLayoutSettingsRepository
    {
    }
}
