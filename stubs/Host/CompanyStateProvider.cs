// Stands in for the native program's company state (ICompanyStateProvider): the company is open
// or closed as the test or run reports it.
using PrilaDex.FK.ManagedExtensions.Interfaces;

namespace Stubs.Host
{
    public class CompanyStateProvider : ICompanyStateProvider
    {
        private bool hasCompany;
        private SqlServerType sqlServerType;

        public event CompanyStateChangedDelegate CompanyStateChanged;

        public bool IsCompanyOpened()
        {
            return hasCompany;
        }

        public bool IsCompanyOpened(SqlServerType sqlType)
        {
            return hasCompany && (sqlType == SqlServerType.Any || sqlType == sqlServerType);
        }

        public void ReportState(bool hasCompany, SqlServerType sqlServerType)
        {
            this.hasCompany = hasCompany;
            this.sqlServerType = sqlServerType;
            CompanyStateChanged?.Invoke(hasCompany, sqlServerType);
        }
    }
}
