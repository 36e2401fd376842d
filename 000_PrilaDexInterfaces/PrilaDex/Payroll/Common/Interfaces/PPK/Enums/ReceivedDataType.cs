namespace PrilaDex.Payroll.Common.Interfaces.PPK.Enums
{
    public enum ReceivedDataType
    {
        Refund,
        RefundSubscription,
        Withdrawal,
        WithdrawalFunds,
        ReadRefund,
        ReadRefundFromCorrection,
        ReadTransferPayment,
        ReadPaymentAfter60,
    }
}
