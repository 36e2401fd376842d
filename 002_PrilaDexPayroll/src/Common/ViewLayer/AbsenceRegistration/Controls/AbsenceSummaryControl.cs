/*
 * Builds a list of leave-balance rows from the control's numeric dependency properties and shows
 * them through an ItemsControl taken from the control template. All nine dependency properties
 * share one change callback. It ignores changes until OnApplyTemplate has found the template part
 * and cleared templateNotLoaded, and after that it rebuilds every row on each change.
 * UpdateAllText chooses the rows, works out the remaining balances and the warnings.
 * GetAbsenceSummaryItem turns each days/hours pair into signed display strings on a DevExpress
 * ViewModelSource instance.
 */
using DevExpress.Mvvm.POCO;
using DevExpress.Xpf.Core;
using System;
using System.Collections.ObjectModel;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media.Animation;

namespace PrilaDex.Payroll.Common.ViewLayer.AbsenceRegistration.Controls
{
	/// <summary>
	/// One display row in which every value is an already formatted string; HasWarning is true only
	/// when Warning is neither null nor empty.
	/// </summary>
	public class AbsenceSummaryItem
	{
		public string Name { get; set; }
		public string Days { get; set; }
		public string Hours { get; set; }
		public string Minutes { get; set; }
		public bool AreDetailsVisible { get; set; }
		public string Warning { get; set; }
		public bool HasWarning => !String.IsNullOrEmpty(Warning);
		public string DaysSuffix { get; set; }
	}

	/// <summary>
	/// UpdateAllText sets ItemsSource on this part without a null check, so the template must
	/// contain an ItemsControl with this name.
	/// </summary>
	[TemplatePart(Name = ItemsControlPartName, Type = typeof(ItemsControl))]
	public class AbsenceSummaryControl : Control
	{
		public const string ItemsControlPartName = "Part_ItemsControl";
		private ItemsControl ItemsControl;

		public double AvailableLeaveHours {
			get { return (double)GetValue(AvailableLeaveHoursProperty); }
			set { SetValue(AvailableLeaveHoursProperty, value); }
		}
		public double AvailableLeaveDays {
			get { return (double)GetValue(AvailableLeaveDaysProperty); }
			set { SetValue(AvailableLeaveDaysProperty, value); }
		}

		public double OverdueLeaveDays {
			get { return (double)GetValue(OverdueLeaveDaysProperty); }
			set { SetValue(OverdueLeaveDaysProperty, value); }
		}

		public double OnDemandLeaveDays {
			get { return (double)GetValue(OnDemandLeaveDaysProperty); }
			set { SetValue(OnDemandLeaveDaysProperty, value); }
		}

		public double NewLeaveHours {
			get { return (double)GetValue(NewLeaveHoursProperty); }
			set { SetValue(NewLeaveHoursProperty, value); }
		}

		public double NewLeaveDays {
			get { return (double)GetValue(NewLeaveDaysProperty); }
			set { SetValue(NewLeaveDaysProperty, value); }
		}

		/// <summary>
		/// When this or ShowOnlyDayInBalance is true, every row gets AreDetailsVisible false.
		/// </summary>
		public bool ShowOnlyDaysPart {
			get { return (bool)GetValue(ShowOnlyDaysPartProperty); }
			set { SetValue(ShowOnlyDaysPartProperty, value); }
		}

		/// <summary>
		/// When true, only the registered-leave row is built and no warning is set.
		/// </summary>
		public bool ShowOnlyNewLeave {
			get { return (bool)GetValue(ShowOnlyNewLeaveProperty); }
			set { SetValue(ShowOnlyNewLeaveProperty, value); }
		}

		public bool ShowOnlyDayInBalance {
			get { return (bool)GetValue(ShowOnlyDayInBalanceProperty); }
			set { SetValue(ShowOnlyDayInBalanceProperty, value); }
		}

		public override void OnApplyTemplate()
		{
			base.OnApplyTemplate();

			// The part is looked up before the flag is cleared, so the callback never runs with
			// the flag cleared while the part is still unassigned.
			ItemsControl = GetTemplateChild(ItemsControlPartName) as ItemsControl;
			templateNotLoaded = false;
			// Values set before the template was applied were skipped by the callback, so the rows
			// are built once here with empty event args.
			OnAnyPropertyChanged(this, new DependencyPropertyChangedEventArgs());
		}

		public static readonly DependencyProperty AvailableLeaveHoursProperty =
		DependencyProperty.Register("AvailableLeaveHours", typeof(double), typeof(AbsenceSummaryControl),
		new PropertyMetadata(OnAnyPropertyChanged));

		public static readonly DependencyProperty AvailableLeaveDaysProperty =
		DependencyProperty.Register("AvailableLeaveDays", typeof(double), typeof(AbsenceSummaryControl),
		new PropertyMetadata(OnAnyPropertyChanged));

		public static readonly DependencyProperty OverdueLeaveDaysProperty =
		DependencyProperty.Register("OverdueLeaveDays", typeof(double), typeof(AbsenceSummaryControl),
		new PropertyMetadata(OnAnyPropertyChanged));

		public static readonly DependencyProperty OnDemandLeaveDaysProperty =
		DependencyProperty.Register("OnDemandLeaveDays", typeof(double), typeof(AbsenceSummaryControl),
		new PropertyMetadata(OnAnyPropertyChanged));

		public static readonly DependencyProperty NewLeaveHoursProperty =
		DependencyProperty.Register("NewLeaveHours", typeof(double), typeof(AbsenceSummaryControl),
		new PropertyMetadata(OnAnyPropertyChanged));

		public static readonly DependencyProperty NewLeaveDaysProperty =
		DependencyProperty.Register("NewLeaveDays", typeof(double), typeof(AbsenceSummaryControl),
		new PropertyMetadata(OnAnyPropertyChanged));

		public static readonly DependencyProperty ShowOnlyDaysPartProperty =
		DependencyProperty.Register("ShowOnlyDaysPart", typeof(bool), typeof(AbsenceSummaryControl),
		new PropertyMetadata(OnAnyPropertyChanged));

		public static readonly DependencyProperty ShowOnlyNewLeaveProperty =
		DependencyProperty.Register("ShowOnlyNewLeave", typeof(bool), typeof(AbsenceSummaryControl),
		new PropertyMetadata(OnAnyPropertyChanged));

		public static readonly DependencyProperty ShowOnlyDayInBalanceProperty =
		DependencyProperty.Register("ShowOnlyDayInBalance", typeof(bool), typeof(AbsenceSummaryControl),
		new PropertyMetadata(OnAnyPropertyChanged));

		/// <summary>
		/// Starts true so that property changes made during construction or XAML loading do nothing
		/// until OnApplyTemplate runs.
		/// </summary>
		private bool templateNotLoaded = true;

		private static void OnAnyPropertyChanged(DependencyObject obj, DependencyPropertyChangedEventArgs e)
		{
			var c = obj as AbsenceSummaryControl;
			// Also returns when obj is not an AbsenceSummaryControl, because c is then null.
			if (c?.templateNotLoaded ?? true)
				return;

			UpdateAllText(c);
		}

		/// <summary>
		/// Do not need to check that element/argument is not null because it's check in OnAnyPropertyChanged
		/// </summary>
		private static void UpdateAllText(AbsenceSummaryControl sumCtrl)
		{
			bool showDetails = !sumCtrl.ShowOnlyDaysPart && !sumCtrl.ShowOnlyDayInBalance;
			var dataSource = new ObservableCollection<AbsenceSummaryItem>();
			if (!sumCtrl.ShowOnlyNewLeave)
				dataSource.Add(GetAbsenceSummaryItem("Urlop do wykorzystania:", sumCtrl.AvailableLeaveDays, sumCtrl.AvailableLeaveHours, showDetails));

			// The overdue row appears only when the value is nonzero; a negative on-demand value
			// hides its row and turns off its check at 163, while zero still shows the row.
			if (!sumCtrl.ShowOnlyNewLeave && sumCtrl.OverdueLeaveDays != 0)
				dataSource.Add(GetAbsenceSummaryItem("W tym urlop zaległy:", sumCtrl.OverdueLeaveDays, 0, false));

			if (!sumCtrl.ShowOnlyNewLeave && sumCtrl.OnDemandLeaveDays >= 0)
				dataSource.Add(GetAbsenceSummaryItem("W tym urlop na żądanie:", sumCtrl.OnDemandLeaveDays, 0, false));

			var newLeaveItem = GetAbsenceSummaryItem("Rejestrowany urlop:", sumCtrl.NewLeaveDays, sumCtrl.NewLeaveHours, showDetails);

			// Example: available 20 days / 160 h and new 2 days / 16 h give remaining 18 days /
			// 144 h and show no warning.
			double remainingHours = sumCtrl.AvailableLeaveHours - sumCtrl.NewLeaveHours;
			double remainingOnDemandDays = sumCtrl.OnDemandLeaveDays - sumCtrl.NewLeaveDays;
			double remainingDays = sumCtrl.AvailableLeaveDays - sumCtrl.NewLeaveDays;

            // Small differences (single minutes / fractions of a day) should not produce negative values
            // that later cause warnings due to floating point rounding errors.
            // 0.0166 hours = 1 minute
            // Sets both hour and day balances to zero when the remaining hours are close to zero.
            if (Math.Abs(remainingHours) <= 0.0166)
            {
                remainingHours = 0;
                remainingDays = 0;
            }

            // The general limit is checked in hours only, and only an overrun of more than about
            // one minute counts.
            bool isLeaveExceeded = !sumCtrl.ShowOnlyNewLeave && remainingHours < -0.0166;
            bool isOnDemandLeaveExceeded = !sumCtrl.ShowOnlyNewLeave && sumCtrl.OnDemandLeaveDays >= 0 && remainingOnDemandDays < -0.00021;

			// The combined message wins over the single ones, and a warning is only ever set on
			// the registered-leave row.
			if (isLeaveExceeded && isOnDemandLeaveExceeded)
				newLeaveItem.Warning = "Przekroczono ogólny limit urlopu oraz urlopu na żądanie";
			else if (isLeaveExceeded)
				newLeaveItem.Warning = "Przekroczono limit urlopu";
			else if (isOnDemandLeaveExceeded)
				newLeaveItem.Warning = "Przekorczono limt urlopu na żądanie";

			// This row is added in every case, so the list always holds at least one item.
			dataSource.Add(newLeaveItem);

			if (!sumCtrl.ShowOnlyNewLeave)
				dataSource.Add(GetAbsenceSummaryItem("Pozostały urlop:", remainingDays, remainingHours, showDetails));

			// Each rebuild replaces the whole collection instead of editing the existing one.
			sumCtrl.ItemsControl.ItemsSource = dataSource;

		}
		private static AbsenceSummaryItem GetAbsenceSummaryItem(string name, double days, double hours, bool showDetails)
		{
			// The sign comes from hours alone, and days loses its own sign. Example: days 1.5,
			// hours -12.5 give Days "-1.5", Hours "-12", Minutes "30".
			string minus = hours < 0 ? "-" : String.Empty;
			days = Math.Abs(days);
			hours = Math.Abs(hours);
			var hourSpan = TimeSpan.FromHours(hours);
			int minutes = hourSpan.Minutes;
			int pureHours = (int)hours;
			AbsenceSummaryItem result = ViewModelSource.Create(() => new AbsenceSummaryItem());
			result.Name = name;
			// Shows up to three decimals, so 2.5 becomes "2.5" and 1.23456 becomes "1.235".
			result.Days = $"{minus}{days:0.###}";
			result.Hours = $"{minus}{pureHours}";
			result.Minutes = $"{minutes}";
			result.AreDetailsVisible = showDetails;
			// The comparison uses the absolute value, so -1 also gets the singular word, and the
			// plural suffix ends with a space.
			result.DaysSuffix = days == 1 ? " dzień" : " dni ";
			return result;
		}
	}
}
