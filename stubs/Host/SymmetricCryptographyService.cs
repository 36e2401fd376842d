// Stands in for the shell's symmetric encryption service (ISymmetricCryptographyService), of
// which no member is used.
using PrilaDex.Common.Interfaces.Cryptography;

namespace Stubs.Host
{
    public class SymmetricCryptographyService : ISymmetricCryptographyService
    {
    }
}
