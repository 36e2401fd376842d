/*
 * Relative routes of the remote API, kept as constants so every caller uses one spelling per
 * operation. Each path carries its own version segment, and most routes use v1.
 */
namespace PrilaDex.Payroll.EvlaRix.ApplicationLayer
{
    internal class Endpoints
    {
        public const string testRoute = "v1/testRoute";
        public const string createInstance = "v1/instance/create";
        public const string finishInstance = "v1/instance/finish";
        public const string createUsers = "v1/users/update";
        public const string removeUsers = "v1/users/remove";
        public const string requestGetAll = "v1/request/getAll";
        public const string requestGet = "v1/request/get";
        public const string holidaySet = "v1/holiday/set";
        /// <summary>
        /// Unlike the other holiday routes, this read route targets version two.
        /// </summary>
        public const string holidayGet = "v2/holiday/get";
        public const string holidayRemove = "v1/holiday/remove";
        public const string holidayBlock = "v1/holiday/block";
        public const string holidayEntitlementSet = "v1/holiday/entitlement/set";
        public const string holidayApplicationsGet = "v1/holiday/applications/get";
        public const string updateLicence = "/v1/licence/update";
    }
}
