/*
 * Builds request and response signatures as lowercase hex SHA-256 digests. Each hash covers the
 * project code, request id and message time joined by '|'. Next come the object's properties,
 * flattened by a helper, and then the plain text of the key, appended with no separator.
 * GenerateHash fills in the project code and request key from the connection data.
 */
using PrilaDex.Payroll.EvlaRix.Interfaces;
using PrilaDex.Common.Tools;
using System;
using System.Security;
using System.Security.Cryptography;
using System.Text;

namespace PrilaDex.Payroll.EvlaRix.ApplicationLayer.Services
{
    public class HashingService : IHashingService
    {
        protected IHRsysApiConnectionData connectionData;

        public HashingService(IHRsysApiConnectionData connectionData)
        {
            this.connectionData = connectionData;
        }

        public virtual string GenerateRequestHash<T>(T objectToSend, string projectCode, string requestId, string messageTime, SecureString requestKey)
        {
            string requestKeyUnsecure = requestKey.ConvertToUnsecureString();
            string propertiesToSend = SortProperties(objectToSend);
            // Example: code P, id 7, time T and properties x give P|7|T|x followed directly by the
            // key.
            string stringToHash = projectCode + '|' + requestId + '|' + messageTime + '|' + propertiesToSend + requestKeyUnsecure;

            return ComputeHash(stringToHash);
        }

        /// <summary>
        /// Same layout as the request hash, but with the response key.
        /// </summary>
        public string GenerateResponseHash<T>(T objectToSend, string projectCode, string requestId, string messageTime, SecureString responseKey)
        {
            string responseKeyUnsecure = responseKey.ConvertToUnsecureString();
            string propertiesToSend = SortProperties(objectToSend);
            string stringToHash = projectCode + '|' + requestId + '|' + messageTime + '|' + propertiesToSend + responseKeyUnsecure;

            return ComputeHash(stringToHash);
        }

        protected virtual string ComputeHash(string strToHash)
        {
            string finalString = String.Empty;
            var bytes = Encoding.UTF8.GetBytes(strToHash);

            using (var hash = new SHA256Managed())
            {
                byte[] result = hash.ComputeHash(bytes);

                foreach(byte byteToConvert in result)
                {
                    // Each byte becomes two lowercase hex digits, so the 32-byte digest gives a
                    // 64-character string.
                    finalString += string.Format("{0:x2}", byteToConvert);
                }
            }

            return finalString;
        }

        protected virtual string GenerateHash<T>(T objectToHash, string messageTime, string requestId)
        {
            return GenerateRequestHash(objectToHash, connectionData.ProjectCode, requestId, messageTime, connectionData.RequestKey);
        }

        /// <summary>
        /// Overridable, so a subclass can change how the object is flattened before hashing.
        /// </summary>
        protected virtual string SortProperties<T>(T objectToSend)
        {
            string stringToHash = EvlaRixHashingService.GenerateStringFromObject(objectToSend);
            return stringToHash;
        }
    }
}
