/*
 * DateEdit subclass where pressing Space fills the date part under the caret from DefaultDate and
 * moves the caret on to the next part. The part is found by counting dashes before the caret, so
 * the display text is expected to be year-month-day separated by '-'. All other keys keep the base
 * behaviour.
 */
using DevExpress.Xpf.Editors;
using System;
using System.Linq;
using System.Windows.Input;

namespace PrilaDex.FK.ManagedExtensions.Views
{
    public class DateEditWithCustomDefaultDate : DateEdit
    {
        /// <summary>
        /// Custom default date, used as on space when respective date segment is empty.
        /// </summary>
        public DateTime DefaultDate { get; set; }

        public DateEditWithCustomDefaultDate() : base()
        {                        
            // Set other default date, if it is different from today
            DefaultDate = DateTime.Today;
        }

        protected override void OnPreviewKeyDown(KeyEventArgs e)
        {
            if (e.Key != Key.Space)
            {
                base.OnPreviewKeyDown(e);
                return;
            }
            var currentCaretPosition = this.SelectionStart;

            // Dashes before the caret identify the part: 0 is the year, 1 the month, 2 the day.
            // With a caret at position 2 in "YYYY-MM-DD", no dash precedes it, so the year is
            // replaced.
            var currentlyEditedDatePart = this.DisplayText.Substring(0, currentCaretPosition).Count(c => c == '-'); 

            switch(currentlyEditedDatePart)
            {
                case 0:
                    // Each case keeps the other two parts and clamps the day to the new month's
                    // length. For example, day 31 with a DefaultDate month of February in a
                    // non-leap year gives DaysInMonth 28, so the day becomes 28.
                    this.EditValue = new DateTime(DefaultDate.Year, this.DateTime.Month, Math.Min(this.DateTime.Day, System.DateTime.DaysInMonth(DefaultDate.Year, this.DateTime.Month)));
                    break;
                case 1:
                    this.EditValue = new DateTime(this.DateTime.Year, DefaultDate.Month, Math.Min(this.DateTime.Day, System.DateTime.DaysInMonth(this.DateTime.Year, DefaultDate.Month)));
                    break;
                case 2:
                    this.EditValue = new DateTime(this.DateTime.Year, this.DateTime.Month, Math.Min(DefaultDate.Day, System.DateTime.DaysInMonth(this.DateTime.Year, this.DateTime.Month)));
                    break;
            }

            // The caret jumps just past the next dash. In the year case above the next dash is at
            // 4, so the caret moves to 5. In the day part there is no later dash, so the caret
            // stays put.
            var firstDashNextPosition = this.DisplayText.IndexOf('-', currentCaretPosition);

            this.SelectionStart = firstDashNextPosition > 0 ? firstDashNextPosition + 1 : currentCaretPosition;            

            // Space is always swallowed, even when the caret sits in no known part and the value
            // is left unchanged.
            e.Handled = true;
        }
    }
}
