// Stands in for the database table of the contribution transfers to the PPK institution
// (IPpkContributionTransferRepository): rows kept in memory, numbered from 1 as they are added;
// a transfer's document id is set when the document sent with it is saved.
using System.Collections.Generic;
using System.Linq;
using PrilaDex.Payroll.Common.Interfaces.PPK;

namespace Stubs.Host
{
    public class PpkContributionTransferRepository : IPpkContributionTransferRepository
    {
        public List<Transfer> Rows { get; } = new List<Transfer>();

        public int AddContributionTransfer(int month, int year, string transferId, double amount, int documentId = 0)
        {
            Rows.Add(new Transfer { Id = Rows.Count + 1, Month = month, Year = year, TransferId = transferId, Amount = amount, DocumentId = documentId });
            return Rows.Count;
        }

        public void UpdateDocumentId(int contributionsTransferId, int documentId)
        {
            foreach (var row in Rows.Where(x => x.Id == contributionsTransferId))
            {
                row.DocumentId = documentId;
            }
        }

        public class Transfer
        {
            public int Id { get; set; }

            public int Month { get; set; }

            public int Year { get; set; }

            public string TransferId { get; set; }

            public double Amount { get; set; }

            public int DocumentId { get; set; }
        }
    }
}
