// Stands in for DevExpress (DevExpress.Xpf.Editors.LookUpEditBase): an editor picking its value from a list.
using System.Windows;

namespace DevExpress.Xpf.Editors
{
    public class LookUpEditBase : PopupBaseEdit
    {
        public static readonly DependencyProperty AddNewButtonPlacementProperty = DependencyProperty.Register(
            nameof(AddNewButtonPlacement), typeof(EditorPlacement), typeof(LookUpEditBase));

        public static readonly DependencyProperty ItemsSourceProperty = DependencyProperty.Register(
            nameof(ItemsSource), typeof(object), typeof(LookUpEditBase));

        public static readonly DependencyProperty SelectedItemProperty = DependencyProperty.Register(
            nameof(SelectedItem), typeof(object), typeof(LookUpEditBase),
            new FrameworkPropertyMetadata(null, FrameworkPropertyMetadataOptions.BindsTwoWayByDefault));

        public object SelectedItem
        {
            get => GetValue(SelectedItemProperty);
            set => SetValue(SelectedItemProperty, value);
        }

        public EditorPlacement AddNewButtonPlacement
        {
            get => (EditorPlacement)GetValue(AddNewButtonPlacementProperty);
            set => SetValue(AddNewButtonPlacementProperty, value);
        }

        public object ItemsSource
        {
            get => GetValue(ItemsSourceProperty);
            set => SetValue(ItemsSourceProperty, value);
        }

        /// <summary>
        /// Never raised in this stub; DevExpress raises it when the typed text matches none of the
        /// items.
        /// </summary>
        public event ProcessNewValueEventHandler ProcessNewValue;
    }
}
