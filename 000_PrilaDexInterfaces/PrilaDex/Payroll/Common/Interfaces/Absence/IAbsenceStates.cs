namespace PrilaDex.Payroll.Common.Interfaces.Absence
{
    public interface IAbsenceStates
    {
    }
}
