/*
 * Keeps one nullable date in step across a templated DevExpress DateEdit with a popup calendar, a
 * masked TextEdit for typing, and a Button that opens the popup. EditDate is the shared value. Its
 * change callback pushes the date into both parts, formatted by DateOrder, and each part's
 * EditValueChanged handler writes back to EditDate. A round trip ends because a dependency
 * property raises its callback only when the value really changes. Parts are fetched and handlers
 * attached in OnApplyTemplate. Unloaded detaches the handlers and arms a one-shot Loaded handler
 * that reattaches them.
 */
using DevExpress.Xpf.Editors;
using System;
using System.Globalization;
using System.Windows;
using System.Windows.Input;
using Button = System.Windows.Controls.Button;

namespace PrilaDex.Payroll.Common.ViewLayer.NewEmployeeWizard {
    [TemplatePart(Name = DateEditPartName, Type = typeof(DateEdit))]
    [TemplatePart(Name = ButtonPartName, Type = typeof(System.Windows.Controls.Button))]
    [TemplatePart(Name = TextEditPartName, Type = typeof(TextEdit))]
    public class DateEditWithNoAutopopulate : System.Windows.Controls.Control {
        /// <summary>
        /// Each change calls EditDate_PropertyChanged, which writes the date into both parts. A
        /// null date clears the text part.
        /// </summary>
        public static readonly DependencyProperty EditDateProperty = DependencyProperty.Register("EditDate", typeof(DateTime?), typeof(DateEditWithNoAutopopulate),
            new PropertyMetadata(EditDate_PropertyChanged));
        public DateTime? EditDate {
            get { return (DateTime?)GetValue(EditDateProperty); }
            set { SetValue(EditDateProperty, value); }
        }

        /// <summary>
        /// Only DMY gives day-first mask, placeholder and format. Any other value gives year-first.
        /// </summary>
        public static readonly DependencyProperty DateOrderProperty = DependencyProperty.Register("DateOrder", typeof(DateFormatOrder), typeof(DateEditWithNoAutopopulate),
            new PropertyMetadata(DateOrder_PropertyChanged));
        public DateFormatOrder DateOrder {
            get { return (DateFormatOrder)GetValue(DateOrderProperty); }
            set { SetValue(DateOrderProperty, value); }
        }

        /// <summary>
        /// When this is null, losing focus does nothing.
        /// </summary>
        public static DependencyProperty LostFocusCommandProperty = DependencyProperty.Register("LostFocusCommand", typeof(ICommand), typeof(DateEditWithNoAutopopulate));
        public ICommand LostFocusCommand {
            get { return (ICommand)GetValue(LostFocusCommandProperty); }
            set { SetValue(LostFocusCommandProperty, value); }
        }

        public const string DateEditPartName = "PART_DateEdit";
        public const string ButtonPartName = "PART_Button";
        public const string TextEditPartName = "PART_TextEdit";
        /// <summary>
        /// These stay null until OnApplyTemplate runs. The property callbacks check for null so
        /// they can run before then.
        /// </summary>
        DateEdit DateEdit;
        System.Windows.Controls.Button Button;
        TextEdit TextEdit;
        public override void OnApplyTemplate() {
            base.OnApplyTemplate();
            DateEdit = GetTemplateChild(DateEditPartName) as DateEdit;
            Button = GetTemplateChild(ButtonPartName) as System.Windows.Controls.Button;
            TextEdit = GetTemplateChild(TextEditPartName) as TextEdit;
            // The callbacks are replayed with the current values because changes made before the
            // template existed found null parts and did nothing. DateOrder goes first so the mask
            // is set before the formatted text is written.
            DateOrder_PropertyChanged(this, new DependencyPropertyChangedEventArgs(DateOrderProperty, null, DateOrder));
            EditDate_PropertyChanged(this, new DependencyPropertyChangedEventArgs(EditDateProperty, null, EditDate));
            // The parts are used without null checks, so the template must supply all three with
            // their declared types.
            Button.Click += Button_Click;
            DateEdit.EditValueChanged += DateEdit_EditValueChanged;
            TextEdit.EditValueChanged += TextEdit_EditValueChanged;

            Unloaded += WizardDateEdit_Unloaded;
            LostFocus += WizardDateEdit_LostFocus;
            Loaded -= WizardDateEdit_Loaded;
        }

        private void WizardDateEdit_LostFocus(object sender, RoutedEventArgs e) {
            if (LostFocusCommand?.CanExecute(null) ?? true) {
                LostFocusCommand?.Execute(null);
            }
        }

        /// <summary>
        /// Handlers are detached on Unloaded and attached again on the next Loaded; if the
        /// template is applied again first, OnApplyTemplate subscribes once more instead.
        /// </summary>
        private void WizardDateEdit_Unloaded(object sender, RoutedEventArgs e) {
            Button.Click -= Button_Click;
            DateEdit.EditValueChanged -= DateEdit_EditValueChanged;
            TextEdit.EditValueChanged -= TextEdit_EditValueChanged;
            Unloaded -= WizardDateEdit_Unloaded;
            LostFocus -= WizardDateEdit_LostFocus;
            Loaded += WizardDateEdit_Loaded;
        }

        private void WizardDateEdit_Loaded(object sender, RoutedEventArgs e) {
            // This handler removes itself first, so the handlers are attached once per
            // Unloaded/Loaded cycle.
            Loaded -= WizardDateEdit_Loaded;
            Button.Click += Button_Click;
            DateEdit.EditValueChanged += DateEdit_EditValueChanged;
            TextEdit.EditValueChanged += TextEdit_EditValueChanged;
            Unloaded += WizardDateEdit_Unloaded;
            LostFocus += WizardDateEdit_LostFocus;
        }

        static void DateOrder_PropertyChanged(DependencyObject obj, DependencyPropertyChangedEventArgs e) {
            DateEditWithNoAutopopulate edit = obj as DateEditWithNoAutopopulate;
            if (edit.TextEdit != null) {
                DateFormatOrder order = (DateFormatOrder)e.NewValue;
                // Both patterns allow a day of 01–31, a month of 01–12 and a year of 1800–2999,
                // joined by hyphens. Day and month are not checked against each other.
                edit.TextEdit.Mask = order == DateFormatOrder.DMY
                    ? @"((0[1-9])|([12]\d)|(3[01]))-((0[1-9])|(1[0-2]))-((1[8-9]{1}[0-9]{2})|(2[0-9]{3}))"
                    : @"((1[8-9]{1}[0-9]{2})|(2[0-9]{3}))-((0[1-9])|(1[0-2]))-((0[1-9])|([12]\d)|(3[01]))";
                // The placeholder shown while the text is empty follows the same field order as
                // the mask.
                edit.TextEdit.NullText = order == DateFormatOrder.DMY ? "DD-MM-RRRR" : "RRRR-MM-DD";
            }
        }

        static void EditDate_PropertyChanged(DependencyObject obj, DependencyPropertyChangedEventArgs e) {
            DateEditWithNoAutopopulate edit = obj as DateEditWithNoAutopopulate;
            DateTime? date = (DateTime?)e.NewValue;
            if (edit.DateEdit != null)
                edit.DateEdit.EditValue = date;
            if (edit.TextEdit != null) {
                // For example, 5 March 2024 becomes "05-03-2024" under DMY and "2024-03-05"
                // otherwise. This matches the format TextEdit_EditValueChanged parses.
                string format = edit.DateOrder == DateFormatOrder.DMY ? "dd-MM-yyyy" : "yyyy-MM-dd";
                edit.TextEdit.EditValue = date.HasValue ? date.Value.ToString(format) : null;
            }
        }

        private void Button_Click(object sender, RoutedEventArgs e) {
            // The button only opens the calendar popup. Picking a date then comes back through
            // DateEdit_EditValueChanged.
            DateEdit.ShowPopup();
        }

        void DateEdit_EditValueChanged(object sender, EditValueChangedEventArgs e) {
            object editValue = (sender as DateEdit).EditValue;
            // A value that is not a DateTime, including null, sets EditDate to null.
            EditDate = editValue as DateTime?;
        }


        void TextEdit_EditValueChanged(object sender, EditValueChangedEventArgs e) {
            string editValue = (sender as TextEdit).EditValue as string;
            // The format must be the same one EditDate_PropertyChanged writes, so text made from a
            // date parses back to that same date. Partial text fails to parse and gives null.
            string format = DateOrder == DateFormatOrder.DMY ? "dd-MM-yyyy" : "yyyy-MM-dd";
            // Text that fits the mask but is not a real date, such as 31-02-2020, gives no date.
            EditDate = DateTime.TryParseExact(editValue, format, CultureInfo.InvariantCulture, DateTimeStyles.None, out DateTime date) ? date : (DateTime?)null;
        }
    }
}
