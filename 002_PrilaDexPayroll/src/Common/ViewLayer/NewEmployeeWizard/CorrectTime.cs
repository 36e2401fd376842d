/*
 * Attaches to a DevExpress TextEdit and keeps its text in "hours:minutes" form, with hours between
 * MinHour and MaxHour and minutes from 0 to 59. EditValueChanged rejects any edit that breaks the
 * format by putting the old text back, and adds the colon once enough hour digits are typed.
 * LostFocus then completes text that has no minutes with ":00". Both handlers cast EditValue to
 * string, so the editor must hold text.
 */
namespace PrilaDex.Payroll.Common.ViewLayer.NewEmployeeWizard 
{
	using System;
	using System.Linq;
	using System.Windows;
	using PrilaDex.App.Interfaces;
	using DevExpress.Mvvm.UI.Interactivity;
	using DevExpress.Xpf.Editors;
	
	public class CorrectTime : Behavior<TextEdit> 
	{
		/// <summary>
		/// Besides the upper bound, the digit count of MaxHour sets how long the hour part may be
		/// before the colon is added, and the longest text allowed; with the default 9999 that is 4
		/// + 3 = 7 characters, as in "9999:59".
		/// </summary>
		public static readonly DependencyProperty MaxHourProperty = DependencyProperty.Register("MaxHour", typeof(int), typeof(CorrectTime), new PropertyMetadata(9999));

		public int MaxHour
		{
			get
			{
				return (int)GetValue(MaxHourProperty);
			}

			set
			{
				SetValue(MaxHourProperty, value);
			}
		}

		public static readonly DependencyProperty MinHourProperty = DependencyProperty.Register("MinHour", typeof(int), typeof(CorrectTime), new PropertyMetadata(0));

		public int MinHour
		{
			get
			{
				return (int)GetValue(MinHourProperty);
			}

			set
			{
				SetValue(MinHourProperty, value);
			}
		}

		protected override void OnAttached()
		{
			base.OnAttached();
			// Subscribed here and removed in OnDetaching so a detached behavior no longer edits
			// the control.
			AssociatedObject.LostFocus += AssociatedObject_LostFocus;
			AssociatedObject.EditValueChanged += AssociatedObject_EditValueChanged;
		}

		protected override void OnDetaching()
		{
			base.OnDetaching();
			AssociatedObject.LostFocus -= AssociatedObject_LostFocus;
			AssociatedObject.EditValueChanged -= AssociatedObject_EditValueChanged;
		}

		private void AssociatedObject_LostFocus(object sender, RoutedEventArgs e)
		{
			if ((sender as TextEdit) is null)
			{
				return;
			}

			var stringValue = (string)((TextEdit)sender).EditValue;

			if (string.IsNullOrEmpty(stringValue))
			{
				return;
			}

			var stringValueSplit = stringValue.Split(':');
			var hourValue = stringValueSplit[0];
			var minuteValue = stringValueSplit.Length == 2 ? stringValueSplit[1] : string.Empty;

			// "12" and "12:" both become "12:00", and ":" becomes MinHour followed by ":00", for
			// example "0:00".
			if (minuteValue == string.Empty)
			{
				((TextEdit)sender).EditValue = string.IsNullOrEmpty(hourValue) ? MinHour.ToString() + ":00" : hourValue + ":00";
			}
		}

		private void AssociatedObject_EditValueChanged(object sender, EditValueChangedEventArgs e)
		{
			if ((sender as TextEdit) is null)
			{
				return;
			}

			var newValue = (string)e.NewValue;
			var oldValue = (string)e.OldValue ?? "";
			// Every path below either keeps the new text or writes oldValue back, which raises
			// this handler again with valid text.
			e.Handled = true;

			if (string.IsNullOrEmpty(newValue))
			{
				// do nothing
			}
			else if (newValue.Count(x => x == ':') > 1)
			{
				((TextEdit)sender).EditValue = oldValue;
			}
			else if (newValue.Length > MaxHour.ToString().Length + 3)
			{
				((TextEdit)sender).EditValue = oldValue;
			}
			else
			{
				var newValueSplit = newValue.Split(':');
				var hoursString = newValueSplit[0];
				var minutesString = newValueSplit.Length == 2 ? newValueSplit[1] : string.Empty;

				// Rejects hours outside the range, minutes that are not 0 to 59, and minutes with
				// no hours, such as ":30".
				if (!(AreHoursValid(hoursString, MinHour, MaxHour) && AreMinutesValid(minutesString) && !(minutesString != string.Empty && hoursString == string.Empty)))
				{
					((TextEdit)sender).EditValue = oldValue;
				}
				else if ((newValue.Length - oldValue.Length) >= 1 && hoursString.Length == MaxHour.ToString().Length && minutesString == string.Empty)
				{
					((TextEdit)sender).EditValue = hoursString == MaxHour.ToString() ? hoursString + ":00" : hoursString + ":";
				}
			}
		}

		/// <summary>
		/// Empty hours count as valid so partial input such as ":" or "" can be typed; text that
		/// does not parse is rejected.
		/// </summary>
		private static bool AreHoursValid(string hours, int min, int max)
		{
			if (string.IsNullOrEmpty(hours))
			{
				return true;
			}
			else if (!int.TryParse(hours, out int result))
			{
				return false;
			}
			else
			{
				return result >= min && result <= max;
			}
		}

		private static bool AreMinutesValid(string minutes)
		{
			if (string.IsNullOrEmpty(minutes))
			{
				return true;
			}
			else if (!int.TryParse(minutes, out int result))
			{
				return false;
			}
			else
			{
				return result >= 0 && result <= 59;
			}
		}
	}
}
