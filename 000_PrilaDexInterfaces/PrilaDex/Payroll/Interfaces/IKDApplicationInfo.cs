namespace PrilaDex.Payroll.Interfaces
{
    /// <summary>
    /// Information about the running payroll program that the shell hands in.
    /// </summary>
    public interface IKDApplicationInfo
    {
    }
}
