using System;

namespace Lorvomex.Common.Defs
{
    /// <summary>
    /// The shell's common server: the session open in this process.
    /// </summary>
    public static class FCommonServer
    {
        public static event Action<object, SessionArgs> SessionOpened;

        public static ISession CurrentSession { get; private set; }

        public static bool CurrentSessionOpened => CurrentSession != null;

        /// <summary>
        /// Makes the session current and tells the subscribers.
        /// </summary>
        public static void OpenSession(ISession session)
        {
            CurrentSession = session;
            SessionOpened?.Invoke(null, new SessionArgs());
        }
    }
}
