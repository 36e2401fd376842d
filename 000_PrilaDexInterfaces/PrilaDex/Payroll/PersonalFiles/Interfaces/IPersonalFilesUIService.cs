namespace PrilaDex.Payroll.PersonalFiles.Interfaces
{
    /// <summary>
    /// The personal-files windows the shell opens: the new or repaired database wizard and the
    /// configuration.
    /// </summary>
    public interface IPersonalFilesUIService
    {
        bool? ShowNewDatabaseWizard(out string databesaname, out string serwername);

        bool? ShowRepairDatabaseWizard();

        bool? ShowPersonalFilesConfiguration(string companyName, string nip, string url);
    }
}
