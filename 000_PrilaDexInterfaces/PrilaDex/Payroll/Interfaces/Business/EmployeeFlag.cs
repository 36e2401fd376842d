namespace PrilaDex.Payroll.Interfaces.Business
{
    /// <summary>
    /// Bits of an employee's Flags (IEmplData.Flags); SynchronizedwithDms is the bit set when the
    /// employee is sent to the personal files (EmployeeFlagsEnum.PersonalFilesExist).
    /// </summary>
    public enum EmployeeFlag : long
    {
        SynchronizedwithDms = 1
    }
}
