using System;
using Lorvomex.Common.Defs;

namespace Lorvomex.Common.Users
{
    /// <summary>
    /// The shell's login service of the common library.
    /// </summary>
    public static class FLoginService
    {
        public static event ResultEventHandler UserLoggingOn;
        public static event ResultEventHandler UserLoggingOff;
        public static event ResultEventHandler UserLoggedOn;
        public static event ResultEventHandler UserLoggedOff;
        public static event EventHandler LoginRequiredInt;

        /// <summary>
        /// Id of the signed-in user, empty when nobody is; no logon is started.
        /// </summary>
        public static IIdentifier CurrentUserId { get; set; }

        public static IResult GetCurrentUserIdWithoutLogon(out IIdentifier userId)
        {
            userId = CurrentUserId;
            return new CResult("FLoginService.GetCurrentUserIdWithoutLogon");
        }

        /// <summary>
        /// Id of the signed-in user.
        /// </summary>
        public static IResult GetCurrentUserId(out IIdentifier userId)
        {
            userId = CurrentUserId;
            return new CResult("FLoginService.GetCurrentUserId");
        }
    }
}
