using Lorvomex.Common.Defs;

namespace Lorvomex.Common.DAL
{
    /// <summary>
    /// A value posted to the shared context with the session that posted it.
    /// </summary>
    public class NotificationValue
    {
        public NotificationValue(object value, int sessionId)
        {
            Value = value;
            SessionId = sessionId;
        }

        public object Value { get; private set; }

        public int SessionId { get; private set; }

        /// <summary>
        /// True when the session open in this process posted it.
        /// </summary>
        public bool GeneratedInThisSession
        {
            get { return FCommonServer.CurrentSession != null && FCommonServer.CurrentSession.SessionId == SessionId; }
        }
    }
}
