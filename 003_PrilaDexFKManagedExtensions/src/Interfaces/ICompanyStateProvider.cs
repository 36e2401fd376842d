/*
 * Declares a contract for asking whether a company is open, optionally for a given SqlServerType,
 * and an event that reports changes.
 */
namespace PrilaDex.FK.ManagedExtensions.Interfaces
{
    public delegate void CompanyStateChangedDelegate(bool hasCompany, SqlServerType sqlType);
    public interface ICompanyStateProvider
    {
        bool IsCompanyOpened();
        bool IsCompanyOpened(SqlServerType sqlType);

        event CompanyStateChangedDelegate CompanyStateChanged;
    }
}
