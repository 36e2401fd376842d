namespace PrilaDex.Common.Interfaces.Enums
{
    /// <summary>
    /// Whom a setting belongs to.
    /// </summary>
    public enum SettingsLevel
    {
        User
    }
}
