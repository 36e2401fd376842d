namespace PrilaDex.Payroll.Interfaces
{
    /// <summary>
    /// The native program's settings: integer values by user (0 for the company-wide value) and
    /// key.
    /// </summary>
    public interface ISettings
    {
        int Get_X(long userId, SettingsType type, int defaultValue);
    }
}
