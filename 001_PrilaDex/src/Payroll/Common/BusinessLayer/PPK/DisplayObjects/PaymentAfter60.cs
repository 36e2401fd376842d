/*
 * Adds nothing to RefundInfo; the same fields are exposed through IPaymentAfter60.
 */
using Newtonsoft.Json;
using PrilaDex.Payroll.Common.Interfaces.PPK;

namespace PrilaDex.Payroll.Common.BusinessLayer.PPK.DisplayObjects
{
    public class PaymentAfter60 : RefundInfo, IPaymentAfter60
    {
        public PaymentAfter60() { }
    }
}
