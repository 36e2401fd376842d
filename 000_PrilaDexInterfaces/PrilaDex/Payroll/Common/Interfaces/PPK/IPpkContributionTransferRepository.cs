namespace PrilaDex.Payroll.Common.Interfaces.PPK
{
    /// <summary>
    /// The transfers of contributions to the institution.
    /// </summary>
    public interface IPpkContributionTransferRepository
    {
        int AddContributionTransfer(int month, int year, string transferId, double amount, int documentId = 0);

        void UpdateDocumentId(int contributionsTransferId, int documentId);
    }
}
