namespace PrilaDex.Payroll.Common.Interfaces.PPK
{
    /// <summary>
    /// PPK jobs the shell calls.
    /// </summary>
    public interface IPPKService
    {
        void SetEmployeeAsProcessed();

        void ConvertDatabase();
    }
}
