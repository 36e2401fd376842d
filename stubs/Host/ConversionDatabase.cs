// Stands in for the database conversion of the PPK module (IConversionDatabase): no database is
// changed; each conversion asked for is counted.
using PrilaDex.Payroll.Common.Interfaces.PPK;

namespace Stubs.Host
{
    public class ConversionDatabase : IConversionDatabase
    {
        public int Conversions { get; private set; }

        public void ConvertDatabase()
        {
            Conversions++;
        }
    }
}
