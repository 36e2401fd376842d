// Stands in for DevExpress (DevExpress.Xpf.Core.Serialization.DXSerializer): the layout serializer's events.
using System.Windows;

namespace DevExpress.Xpf.Core.Serialization
{
    public static class DXSerializer
    {
        /// <summary>Raised on an element for each property a layout restore is about to set.</summary>
        public static readonly RoutedEvent AllowPropertyEvent = EventManager.RegisterRoutedEvent(
            "AllowProperty", RoutingStrategy.Direct, typeof(AllowPropertyEventHandler), typeof(DXSerializer));
    }
}
