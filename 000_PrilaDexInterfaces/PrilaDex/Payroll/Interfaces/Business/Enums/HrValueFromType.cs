namespace PrilaDex.Payroll.Interfaces.Business.Enums
{
    /// <summary>
    /// Where an HR value comes from: typed in for the employee, or taken over from a template or
    /// a global value.
    /// </summary>
    public enum HrValueFromType
    {
        Manual,
        Template,
        Global,

        /// <summary>
        /// The component holds the employee's own values only (neither global nor thresholds).
        /// </summary>
        Individual,
    }
}
