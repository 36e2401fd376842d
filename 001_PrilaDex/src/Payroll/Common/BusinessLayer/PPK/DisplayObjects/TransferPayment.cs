/*
 * Extends RefundInfo with an institution's name and NIP, exposed through ITransferPayment.
 */
using Newtonsoft.Json;
using PrilaDex.Payroll.Common.Interfaces.PPK;

namespace PrilaDex.Payroll.Common.BusinessLayer.PPK.DisplayObjects
{
    public class TransferPayment : RefundInfo, ITransferPayment
    {
        public string NazwaInstytucji { get; set; }

        public string NIPInstytucja { get; set; }
    }
}
