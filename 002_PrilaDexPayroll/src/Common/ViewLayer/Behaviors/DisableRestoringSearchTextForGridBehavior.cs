/*
 * Stops a DevExpress grid from restoring its search text when a saved layout is loaded. Once the
 * grid is initialized, a handler on its view answers the serializer's per-property allow query,
 * and the handler is removed when the grid unloads.
 */
using DevExpress.Mvvm.UI.Interactivity;
using DevExpress.Xpf.Core.Serialization;
using DevExpress.Xpf.Grid;
using System.Windows;

namespace PrilaDex.Payroll.Common.ViewLayer.Behaviors
{
    public class DisableRestoringSearchTextForGridBehavior : Behavior<GridControl>
    {
        protected override void OnAttached()
        {
            base.OnAttached();
            AssociatedObject.Initialized += Initialized;
            AssociatedObject.Unloaded += Unloaded;
        }

        protected override void OnDetaching()
        {
            base.OnDetaching();
            AssociatedObject.Initialized -= Initialized;
            AssociatedObject.Unloaded -= Unloaded;
        }

        protected void Initialized(object sender, System.EventArgs e)
        {
            AssociatedObject.View.AddHandler(DXSerializer.AllowPropertyEvent, new AllowPropertyEventHandler(OnDeserializeAllowProperty));
        }

        protected void Unloaded(object sender, RoutedEventArgs e)
        {
            // A new delegate to the same method and target compares equal, so this removes the
            // handler added at initialization.
            AssociatedObject.View.RemoveHandler(DXSerializer.AllowPropertyEvent, new AllowPropertyEventHandler(OnDeserializeAllowProperty));
        }

        protected void OnDeserializeAllowProperty(object sender, AllowPropertyEventArgs e)
        {
            // Every property except SearchString is allowed, and marking the event handled stops
            // it from routing further.
            e.Allow = e.Property.Name != "SearchString";
            e.Handled = true;
        }
    }
}
