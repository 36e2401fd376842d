using PrilaDex.Company.Interfaces.DTO;

namespace PrilaDex.Company.Interfaces.Services
{
    /// <summary>
    /// The shell's access to the data of the open company.
    /// </summary>
    public interface ICompanyDataService
    {
        CompanyData GetCompanyData();
    }
}
