namespace PrilaDex.Payroll.PersonalFiles.Interfaces
{
    /// <summary>
    /// The company's account on the personal-files server.
    /// </summary>
    public interface ICompanyManager
    {
        bool IsNipOk(string url, string login, string password, long firmId, string nip);

        bool SendEmail(string url, string email, string nip, string companyName);
    }
}
