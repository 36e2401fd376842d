namespace PrilaDex.Payroll.EvlaRix.Interfaces
{
    public interface IHRsysUser
    {
    }
}
