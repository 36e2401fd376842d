// Stands in for DevExpress (DevExpress.Mvvm.UI.Interactivity): written from the callers in this repository.
using System.Windows;

namespace DevExpress.Mvvm.UI.Interactivity
{
    /// <summary>
    /// The attached Behaviors collection of an element (markup: Interaction.Behaviors).
    /// </summary>
    public static class Interaction
    {
        private static readonly DependencyPropertyKey BehaviorsPropertyKey = DependencyProperty.RegisterAttachedReadOnly(
            "BehaviorsInternal", typeof(BehaviorCollection), typeof(Interaction), new PropertyMetadata(null));

        public static readonly DependencyProperty BehaviorsProperty = BehaviorsPropertyKey.DependencyProperty;

        public static BehaviorCollection GetBehaviors(DependencyObject d)
        {
            var behaviors = (BehaviorCollection)d.GetValue(BehaviorsProperty);
            if (behaviors == null)
            {
                behaviors = new BehaviorCollection(d);
                d.SetValue(BehaviorsPropertyKey, behaviors);
            }
            return behaviors;
        }
    }
}
