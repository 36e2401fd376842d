namespace PrilaDex.PIT.Interfaces.Enums
{
    /// <summary>
    /// What to do with a declaration already in the register when it is exported again (the
    /// Setting values, one radio button each in the status dialog). The dialog's presets name the
    /// same values: for an exported declaration the batch's default, SettingDisable, and for a
    /// signed, sent or confirmed one SettingAbortOperation (ReportPIT.Initialize).
    /// </summary>
    public enum DeclarationEventEnum
    {
        /// <summary>
        /// Replace it: the existing one is deleted.
        /// </summary>
        SettingDisable = 0,

        DeclarationExported = SettingDisable,

        /// <summary>
        /// Skip the employee.
        /// </summary>
        SettingAbortOperation = 1,

        DeclarationConfirmed = SettingAbortOperation,

        /// <summary>
        /// Add another one beside it.
        /// </summary>
        SettingCreateDeclaration = 2,
    }
}
