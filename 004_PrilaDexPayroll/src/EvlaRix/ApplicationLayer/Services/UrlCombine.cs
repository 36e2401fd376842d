/*
 * Joins a base URL and an endpoint path, leaving exactly one slash between them when a path is
 * given.
 */
namespace PrilaDex.Payroll.EvlaRix.ApplicationLayer.Services
{
    using System;

    public static class UrlCombine
    {
        public static string Combine(string serverUrl, string endpointName)
        {
            if (string.IsNullOrWhiteSpace(serverUrl))
            {
                throw new ArgumentNullException(nameof(serverUrl));
            }

            if (string.IsNullOrWhiteSpace(endpointName))
            {
                return serverUrl;
            }

            return serverUrl.TrimEnd('/') + "/" + endpointName.TrimStart('/');
        }
    }
}
