using System;

namespace Lorvomex.Common.Defs
{
    /// <summary>
    /// The shell's static service locator; answers through the provider the shell sets at start.
    /// </summary>
    public static class FServiceLocator
    {
        public static Func<Type, object> Provider { get; set; }

        public static T GetInstance<T>()
        {
            return (T)Provider(typeof(T));
        }
    }
}
