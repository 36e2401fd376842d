namespace PrilaDex.Payroll.Interfaces.Business
{
    /// <summary>
    /// Ids of the HR components the new-employee wizard's education step edits (the education
    /// step's component list in WizardConfiguration).
    /// </summary>
    public enum HrDataComponentId
    {
        /// <summary>
        /// Highest education level, kept in line with the latest school.
        /// </summary>
        HighestEducationLevel = 8388,

        /// <summary>
        /// Schools (education), one component value per school.
        /// </summary>
        School = 8407
    }
}
