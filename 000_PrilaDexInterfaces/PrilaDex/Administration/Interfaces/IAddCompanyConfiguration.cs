namespace PrilaDex.Administration.Interfaces
{
    /// <summary>
    /// The shell's settings for adding a company (database) in a wizard.
    /// </summary>
    public interface IAddCompanyConfiguration
    {
    }
}
