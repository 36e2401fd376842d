namespace PrilaDex.Payroll.PersonalFiles.Interfaces.Enums
{
    public enum PersonalFilesSettingsType
    {
    }
}
