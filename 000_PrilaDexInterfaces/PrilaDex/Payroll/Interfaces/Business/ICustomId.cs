namespace PrilaDex.Payroll.Interfaces.Business
{
    public interface ICustomId
    {
    }
}
