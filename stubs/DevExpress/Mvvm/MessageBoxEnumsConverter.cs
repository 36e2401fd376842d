// Stands in for DevExpress (DevExpress.Mvvm): written from the callers in this repository.
using System.Windows;

namespace DevExpress.Mvvm
{
    /// <summary>
    /// Converts the message box enums to and from their System.Windows counterparts (same values).
    /// </summary>
    public static class MessageBoxEnumsConverter
    {
        public static MessageBoxButton ToMessageBoxButton(MessageButton button)
        {
            return (MessageBoxButton)(int)button;
        }

        public static MessageBoxImage ToMessageBoxImage(MessageIcon icon)
        {
            return (MessageBoxImage)(int)icon;
        }

        public static MessageBoxResult ToMessageBoxResult(MessageResult result)
        {
            return (MessageBoxResult)(int)result;
        }

        public static MessageResult ToMessageResult(MessageBoxResult result)
        {
            return (MessageResult)(int)result;
        }
    }
}
