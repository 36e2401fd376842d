namespace PrilaDex.Payroll.PersonalFiles.Interfaces
{
    public interface IUserMappingData
    {
    }
}
