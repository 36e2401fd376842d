using System.Security;

namespace PrilaDex.Payroll.EvlaRix.Interfaces
{
    /// <summary>
    /// Signs requests and checks replies of the HR web service.
    /// </summary>
    public interface IHashingService
    {
        string GenerateRequestHash<T>(T objectToSend, string projectCode, string requestId, string messageTime, SecureString requestKey);

        string GenerateResponseHash<T>(T objectToSend, string projectCode, string requestId, string messageTime, SecureString responseKey);
    }
}
