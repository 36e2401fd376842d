namespace PrilaDex.Common.Interfaces.Cryptography
{
    /// <summary>
    /// The shell's symmetric encryption service.
    /// </summary>
    public interface ISymmetricCryptographyService
    {
    }
}
