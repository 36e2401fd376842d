namespace PrilaDex.Payroll.PersonalFiles.Interfaces
{
    public interface IServiceConnectionData
    {
    }
}
