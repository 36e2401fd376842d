namespace PrilaDex.Payroll.EvlaRix.Interfaces
{
    /// <summary>
    /// The HR service windows the shell opens from its menu.
    /// </summary>
    public interface IHRsysUIService
    {
        bool OpenEvlaRixImportWindow();

        bool ShowEvlaRixConfiguration();
    }
}
