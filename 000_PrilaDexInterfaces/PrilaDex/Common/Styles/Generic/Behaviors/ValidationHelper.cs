using System.Linq;
using System.Windows;
using System.Windows.Data;

namespace PrilaDex.Common.Styles.Generic.Behaviors
{
    /// <summary>
    /// A view's validation helper, declared among the view's resources.
    /// </summary>
    public class ValidationHelper
    {
        /// <summary>
        /// Validates every binding of the element and the elements inside it, so their errors
        /// show before the user has touched them.
        /// </summary>
        public static void ShowErrors(DependencyObject element, bool show)
        {
            if (!show || element == null)
            {
                return;
            }
            var values = element.GetLocalValueEnumerator();
            while (values.MoveNext())
            {
                BindingOperations.GetBindingExpressionBase(element, values.Current.Property)?.ValidateWithoutUpdate();
            }
            foreach (var child in LogicalTreeHelper.GetChildren(element).OfType<DependencyObject>())
            {
                ShowErrors(child, show);
            }
        }
    }
}
