// Stands in for the shell's company data (ICompanyDataService): it answers with the data the test
// or run sets.
using PrilaDex.Company.Interfaces.DTO;
using PrilaDex.Company.Interfaces.Services;

namespace Stubs.Host
{
    public class CompanyDataService : ICompanyDataService
    {
        public CompanyData CompanyData { get; set; }

        public CompanyData GetCompanyData()
        {
            return CompanyData;
        }
    }
}
