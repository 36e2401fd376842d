/*
 * Talks to the PersonalFilesApi service for two company-level tasks: checking that a NIP matches
 * the firm registered under a login, and registering a new firm. Both methods build a
 * PersonalFilesApiClient from the passed URL and create its FirmCli when it is missing. An
 * unsuccessful result becomes an exception carrying ErrorMsg, or ErrorCodeMsg when ErrorMsg is
 * empty. The injected container and connection manager are stored, but both methods work from
 * their parameters alone.
 */
using System;
using System.Linq;
using Microsoft.Practices.Unity;
using PersonalFilesApi.BusinessModel;
using PersonalFilesApi.Client;
using PrilaDex.Payroll.PersonalFiles.Interfaces;
using Lorvomex.Common.Defs;

namespace PrilaDex.Payroll.PersonalFiles.ApplicationLayer
{
    public class CompanyManager : ICompanyManager
    {
        private IUnityContainer container;
        private IConnectionManager connectionManager;
        public CompanyManager(IUnityContainer container, IConnectionManager connectionManager)
        {
            this.container = container;
            this.connectionManager = connectionManager;
        }

        public bool IsNipOk(string url, string login, string password, long firmId, string nip)
        {
            try
            {
                PersonalFilesApiClient c;

                try
                {
                    c = new PersonalFilesApiClient(url, login, password, firmId, true);
                }
                catch (Exception)
                {
                    // Any failure while building the authenticated client is replaced by this one
                    // generic message, so callers see a connection-data error rather than the
                    // underlying exception.
                    throw new Exception("Błędne dane połączenia.");
                }
                if (c.FirmCli == null)
                    c.FirmCli = new FirmCli(c);

                var f = c.FirmCli.GetFirmData();

                if (!f.Success)
                    throw new Exception(string.IsNullOrEmpty(f.ErrorMsg) ? f.ErrorCodeMsg : f.ErrorMsg);

                // Both NIPs are reduced to digits before an ordinal comparison, so spaces and
                // separators are ignored: "123-456-78-90" and "1234567890" both become
                // "1234567890", and the method returns true.
                var snip = new string(f.Data.NIP.Trim().ToList().Where(a => char.IsDigit(a)).ToList().ToArray());
                var lnip = new string(nip.Trim().ToList().Where(a => char.IsDigit(a)).ToList().ToArray());

                if (string.Compare(snip, lnip) == 0)
                    return true;
            }
            catch (Exception e)
            {
                throw e;
            }
            return false;
        }

        public bool SendEmail(string url, string email, string nip, string companyName)
        {
            try
            {
                PersonalFilesApiClient c = null;
                try
                {
                    // The client is created without login, password or firm id. If construction
                    // throws, the exception is swallowed and the method returns false instead of
                    // raising.
                    c = new PersonalFilesApiClient(url, null, null, 0L, false);
                }
                catch (Exception)
                {
                }

                if (c == null)
                {
                    return false;
                }

                if (c.FirmCli == null)
                    c.FirmCli = new FirmCli(c);

                var s = new Firm()
                {
                    Email = email,
                    NIP = nip,
                    Name = companyName,
                };

                var f = c.FirmCli.AddFirm(s);

                // The AddFirm result is passed to CResult.New under a fixed caption before its
                // Success flag is checked, so failed attempts are passed on too.
                CResult.New("Zakładanie firmy eTeczka", f);

                if (!f.Success)
                    throw new Exception(string.IsNullOrEmpty(f.ErrorMsg) ? f.ErrorCodeMsg : f.ErrorMsg);

                return true;
            }
            catch (Exception e)
            {
                throw e;
            }
        }
    }
}
