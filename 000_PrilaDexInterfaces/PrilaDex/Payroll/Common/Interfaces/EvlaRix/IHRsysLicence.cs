namespace PrilaDex.Payroll.Common.Interfaces.EvlaRix
{
    public interface IHRsysLicence
    {
    }
}
