using System.Windows;
using System.Windows.Media;
using System.Windows.Media.Media3D;

namespace PrilaDex.Common.Styles.Generic.Commons
{
    /// <summary>
    /// Walks the element tree.
    /// </summary>
    public static class TreeExtensions
    {
        /// <summary>
        /// The nearest ancestor of the type (the element itself first when includeSelf), through
        /// the visual tree and, where it ends, the logical tree; null when there is none.
        /// </summary>
        public static T WalkUp<T>(this DependencyObject element, bool includeSelf) where T : DependencyObject
        {
            DependencyObject current = includeSelf ? element : Parent(element);
            while (current != null)
            {
                if (current is T found)
                {
                    return found;
                }

                current = Parent(current);
            }

            return null;
        }

        private static DependencyObject Parent(DependencyObject element)
        {
            DependencyObject parent = element is Visual || element is Visual3D ? VisualTreeHelper.GetParent(element) : null;
            return parent ?? LogicalTreeHelper.GetParent(element);
        }
    }
}
