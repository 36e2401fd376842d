// Stands in for DevExpress (DevExpress.Xpf.Editors.TextEditBase): a text editor; Text follows the edit value.
using System.Windows;

namespace DevExpress.Xpf.Editors
{
    public class TextEditBase : BaseEdit
    {
        public static readonly DependencyProperty TextProperty = DependencyProperty.Register(
            nameof(Text), typeof(string), typeof(TextEditBase),
            new FrameworkPropertyMetadata(string.Empty, FrameworkPropertyMetadataOptions.BindsTwoWayByDefault,
                (d, e) => ((TextEditBase)d).EditValue = e.NewValue));

        public string Text
        {
            get => (string)GetValue(TextProperty);
            set => SetValue(TextProperty, value);
        }

        public static readonly DependencyProperty MaskProperty = DependencyProperty.Register(
            nameof(Mask), typeof(string), typeof(TextEditBase));

        public static readonly DependencyProperty NullTextProperty = DependencyProperty.Register(
            nameof(NullText), typeof(string), typeof(TextEditBase));

        /// <summary>
        /// Only stored in this stub, so typed and shown text is never masked; DevExpress checks
        /// input against the mask and formats the text by it.
        /// </summary>
        public string Mask
        {
            get => (string)GetValue(MaskProperty);
            set => SetValue(MaskProperty, value);
        }

        /// <summary>Shown while the edit value is empty.</summary>
        public string NullText
        {
            get => (string)GetValue(NullTextProperty);
            set => SetValue(NullTextProperty, value);
        }

        /// <summary>Caret position in the display text.</summary>
        public int SelectionStart { get; set; }

        protected override void OnEditValueChanged(object oldValue, object newValue)
        {
            SetCurrentValue(TextProperty, DisplayText);
            base.OnEditValueChanged(oldValue, newValue);
        }
    }
}
