namespace PrilaDex.Payroll.PersonalFiles.Interfaces
{
    /// <summary>
    /// The current user's personal-files account windows.
    /// </summary>
    public interface IUserPersonalFilesUIService
    {
        void ShowChangePasswordForCurrentUser();
    }
}
