namespace PrilaDex.Payroll.Common.Interfaces.PPK.Enums
{
    /// <summary>
    /// The sections of an employee's export result. The XML and API paths name the same
    /// section differently; those names stand for the one column of the result grid.
    /// </summary>
    public enum ExportStatusType
    {
        Error,
        ToRegister,
        Registered = ToRegister,
        Registration = ToRegister,
        DataChanged,
        ChangedParticipant = DataChanged,
        EmployeeChangeData = DataChanged,
        Resignation,
        Rezignation = Resignation,
        DeclarationResignation = Resignation,
        DeclarationData,
        Declaration = DeclarationData,
        DeclarationParticipant = DeclarationData,
        Contribution,
        Correction,
        ContributionCorrection = Correction,
        Fired,
        ParticipantFired = Fired,
        TransferBlocking = Fired,
        TransferPayment,
        Transfer = TransferPayment,
    }
}
