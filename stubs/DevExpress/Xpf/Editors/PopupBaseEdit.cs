// Stands in for DevExpress (DevExpress.Xpf.Editors.PopupBaseEdit): an editor with a popup.
using System.Windows;

namespace DevExpress.Xpf.Editors
{
    public class PopupBaseEdit : ButtonEdit
    {
        public static readonly DependencyProperty PopupWidthProperty = DependencyProperty.Register(
            nameof(PopupWidth), typeof(double), typeof(PopupBaseEdit), new PropertyMetadata(double.NaN));

        public double PopupWidth
        {
            get => (double)GetValue(PopupWidthProperty);
            set => SetValue(PopupWidthProperty, value);
        }

        public event OpenPopupEventHandler PopupOpening;

        public event RoutedEventHandler PopupOpened;

        /// <summary>Opens the popup unless a PopupOpening handler cancels it.</summary>
        public void ShowPopup()
        {
            var args = new OpenPopupEventArgs();
            PopupOpening?.Invoke(this, args);
            if (args.Cancel)
                return;
            PopupOpened?.Invoke(this, new RoutedEventArgs());
        }
    }
}
