namespace PrilaDex.Payroll.Interfaces.Enums
{
    /// <summary>
    /// Kind of change the native program signals for an event or HR value. The third code is
    /// the removal; Delete and D name the same code.
    /// </summary>
    public enum SigOptCodes
    {
        OPTCOD_DEF_2 = 2,
        Delete = OPTCOD_DEF_2,
        D = OPTCOD_DEF_2
    }
}
