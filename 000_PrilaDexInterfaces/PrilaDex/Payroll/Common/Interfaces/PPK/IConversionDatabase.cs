namespace PrilaDex.Payroll.Common.Interfaces.PPK
{
    /// <summary>
    /// Converts the database for the PPK module.
    /// </summary>
    public interface IConversionDatabase
    {
        void ConvertDatabase();
    }
}
