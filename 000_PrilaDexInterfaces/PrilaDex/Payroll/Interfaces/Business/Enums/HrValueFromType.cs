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
    }
}
