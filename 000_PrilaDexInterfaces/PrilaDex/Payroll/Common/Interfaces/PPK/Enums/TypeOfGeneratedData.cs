namespace PrilaDex.Payroll.Common.Interfaces.PPK.Enums
{
    /// <summary>
    /// What a generated PPK document holds.
    /// </summary>
    public enum TypeOfGeneratedData
    {
        FullData,
        ParticipantRegister,
        ContributionsCalculation,
        DataCorrection,
        TransferPayment,
    }
}
