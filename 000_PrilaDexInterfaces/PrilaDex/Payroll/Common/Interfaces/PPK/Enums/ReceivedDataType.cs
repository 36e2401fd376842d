namespace PrilaDex.Payroll.Common.Interfaces.PPK.Enums
{
    public enum ReceivedDataType
    {
        Refund,
        RefundSubscription,
        Withdrawal,
        WithdrawalFunds,

        /// <summary>The kinds the display reads: each is the kind the return-file import stores.</summary>
        ReadRefund = Refund,
        ReadRefundFromCorrection = RefundSubscription,
        ReadTransferPayment = Withdrawal,
        ReadPaymentAfter60 = WithdrawalFunds,
    }
}
