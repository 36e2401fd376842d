namespace PrilaDex.Payroll.PersonalFiles.Interfaces.Enums
{
    /// <summary>
    /// What a personal-files settings row holds.
    /// </summary>
    public enum PersonalFilesSettingsType
    {
        AdminConnection,
        LocalDbUsers,
        UserMapping
    }
}
