using System;

namespace Lorvomex.Common.DAL
{
    public delegate void ContextChangedEvHandler(object sender, ContextEventArgs args);

    /// <summary>
    /// A value posted under a key of the shared context (a <see cref="NotificationValue"/>).
    /// </summary>
    public class ContextEventArgs : EventArgs
    {
        public ContextEventArgs(string key, object value)
        {
            Key = key;
            Value = value;
        }

        public string Key { get; private set; }

        public object Value { get; private set; }
    }
}
