namespace PrilaDex.Payroll.eZLA.Interfaces
{
    /// <summary>
    /// Keeps two users from running the certificate import at once.
    /// </summary>
    public interface IImportLockService
    {
        bool LockImport();

        bool UnLockImport();
    }
}
