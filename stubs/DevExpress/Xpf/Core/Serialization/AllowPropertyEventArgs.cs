// Stands in for DevExpress (DevExpress.Xpf.Core.Serialization.AllowPropertyEventArgs): asks whether a
// property is restored from a saved layout.
using System.ComponentModel;
using System.Windows;

namespace DevExpress.Xpf.Core.Serialization
{
    public delegate void AllowPropertyEventHandler(object sender, AllowPropertyEventArgs e);

    public class AllowPropertyEventArgs : RoutedEventArgs
    {
        public AllowPropertyEventArgs(RoutedEvent routedEvent, object source, PropertyDescriptor property)
            : base(routedEvent, source)
        {
            Property = property;
        }

        public PropertyDescriptor Property { get; }

        public bool Allow { get; set; } = true;
    }
}
