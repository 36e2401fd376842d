/*
 * A login name and password, as GetDBAdminCredential builds from IDBAdmin.
 */
using PrilaDex.Administration.Interfaces.Models;

namespace PrilaDex.Administration.BusinessLayer.Models
{
    public class LoginParams : ILoginParams
    {
        public string Login { get; set; }

        public string Password { get; set; }
    }
}
