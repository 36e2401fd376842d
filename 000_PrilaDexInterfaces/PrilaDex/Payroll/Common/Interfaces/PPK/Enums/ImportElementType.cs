/*
 * Which kind of data an import message concerns, as IImportMessage.ImportElement holds it.
 */
namespace PrilaDex.Payroll.Common.Interfaces.PPK.Enums
{
    public enum ImportElementType
    {
        Employee,
        PPK,
        StatusPPK,
        Payment,
        Refund,
        RefundSubscription,
        Withdrawal,
        WithdrawalFunds,
    }
}
