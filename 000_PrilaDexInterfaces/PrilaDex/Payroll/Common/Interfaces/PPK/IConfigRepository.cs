namespace PrilaDex.Payroll.Common.Interfaces.PPK
{
    /// <summary>
    /// Configuration of an API plugin.
    /// </summary>
    public interface IConfigRepository
    {
    }
}
