namespace PrilaDex.PIT.Interfaces.Enums
{
    /// <summary>
    /// What happened to a declaration already in the register, and what to do with it when it is
    /// exported again (the Setting values, one radio button each in the status dialog).
    /// </summary>
    public enum DeclarationEventEnum
    {
        /// <summary>
        /// Replace it: the existing one is deleted.
        /// </summary>
        SettingDisable = 0,

        /// <summary>
        /// Skip the employee.
        /// </summary>
        SettingAbortOperation = 1,

        /// <summary>
        /// Add another one beside it.
        /// </summary>
        SettingCreateDeclaration = 2,

        /// <summary>
        /// The declaration was exported only.
        /// </summary>
        DeclarationExported = 3,

        /// <summary>
        /// The declaration was signed, sent or confirmed.
        /// </summary>
        DeclarationConfirmed = 4,
    }
}
