// Stands in for DevExpress (DevExpress.Xpf.Editors.BaseEdit): an editor holding an edit value.
using System.Windows;
using System.Windows.Controls;

namespace DevExpress.Xpf.Editors
{
    public class BaseEdit : Control
    {
        public static readonly DependencyProperty EditValueProperty = DependencyProperty.Register(
            nameof(EditValue), typeof(object), typeof(BaseEdit),
            new FrameworkPropertyMetadata(null, FrameworkPropertyMetadataOptions.BindsTwoWayByDefault,
                (d, e) => ((BaseEdit)d).OnEditValueChanged(e.OldValue, e.NewValue)));

        public object EditValue
        {
            get => GetValue(EditValueProperty);
            set => SetValue(EditValueProperty, value);
        }

        /// <summary>The edit value as text.</summary>
        public virtual string DisplayText => EditValue?.ToString() ?? string.Empty;

        /// <summary>
        /// In this stub a plain CLR event, raised only from the edit value's property callback; in
        /// DevExpress it is a routed event that bubbles through the element tree.
        /// </summary>
        public event EditValueChangedEventHandler EditValueChanged;

        protected virtual void OnEditValueChanged(object oldValue, object newValue)
        {
            EditValueChanged?.Invoke(this, new EditValueChangedEventArgs(oldValue, newValue));
        }
    }
}
