using System.Windows;

namespace PrilaDex.Common.Styles.Generic.Behaviors
{
    /// <summary>
    /// The help topic attached to a view (HelpProvider.HelpTopic in XAML).
    /// </summary>
    public static class HelpProvider
    {
        public static readonly DependencyProperty HelpTopicProperty =
            DependencyProperty.RegisterAttached("HelpTopic", typeof(string), typeof(HelpProvider), new PropertyMetadata(null));

        /// <summary>
        /// The topic set on the element, or null (also for no element).
        /// </summary>
        public static string GetHelpTopic(DependencyObject element)
        {
            return (string)element?.GetValue(HelpTopicProperty);
        }
    }
}
