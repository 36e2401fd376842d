// Stands in for DevExpress (DevExpress.Xpf.Editors.DateEdit): a date editor; DateTime follows the edit value,
// shown as yyyy-MM-dd.
using System;
using System.Windows;

namespace DevExpress.Xpf.Editors
{
    public class DateEdit : PopupBaseEdit
    {
        public static readonly DependencyProperty DateTimeProperty = DependencyProperty.Register(
            nameof(DateTime), typeof(DateTime), typeof(DateEdit),
            new FrameworkPropertyMetadata(DateTime.MinValue, FrameworkPropertyMetadataOptions.BindsTwoWayByDefault,
                (d, e) => ((DateEdit)d).EditValue = e.NewValue));

        public DateTime DateTime
        {
            get => (DateTime)GetValue(DateTimeProperty);
            set => SetValue(DateTimeProperty, value);
        }

        /// <summary>
        /// The date is always shown as yyyy-MM-dd here, whatever the culture or display format;
        /// DevExpress formats it by the culture or the editor's display format.
        /// </summary>
        public override string DisplayText => EditValue is DateTime date ? date.ToString("yyyy-MM-dd") : base.DisplayText;

        protected override void OnEditValueChanged(object oldValue, object newValue)
        {
            if (newValue is DateTime date)
                SetCurrentValue(DateTimeProperty, date);
            base.OnEditValueChanged(oldValue, newValue);
        }
    }
}
