/*
 * Code-behind for a resource dictionary that lets a user resize summary table columns by dragging
 * a Thumb. On drag start, the header cell for the dragged column is found and kept in headerCell.
 * Each drag delta then widens or narrows that cell, with a floor of 70, and drag completion clears
 * it. A thumb in a data row is mapped to the header cell with the same title, so every row resizes
 * a header.
 */
using PrilaDex.Payroll.Common.ApplicationLayer.Absence;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Media;

namespace PrilaDex.Payroll.Common.ViewLayer.Absence.Registration.Templates
{
	public partial class SummaryTableTemplate : ResourceDictionary
	{
		private double widthStarted;
		private double lastDelta;
		private SummaryCell headerCell;

		public SummaryTableTemplate()
		{
			InitializeComponent();
		}

		private void  Thumb_DragStarted(object sender, DragStartedEventArgs e)
		{
			if(!(sender is Thumb thumb)) return;

			headerCell = GetHeaderCell(thumb);
			widthStarted = headerCell.Width;
			lastDelta = 0;
		}

		private void Thumb_DragDelta(object sender, DragDeltaEventArgs e)
		{
			if(!(sender is Thumb thumb)) return;

			int withStabilityConst = 5;
			// Small changes are ignored: with lastDelta at 0 after drag start, a change of 3 is
			// dropped, while 12 turns a width of 100 into 112; any result under 70 is clamped to
			// 70.
			if(System.Math.Abs(lastDelta - e.HorizontalChange) < withStabilityConst) return;

			double newWidth = headerCell.Width + e.HorizontalChange;
			int minWidth = 70;
			headerCell.Width = newWidth < minWidth ? minWidth : newWidth;

		}

		private void Thumb_DragCompleted(object sender, DragCompletedEventArgs e)
		{
			headerCell = null;
		}

		private SummaryCell GetHeaderCell(Thumb thumb)
		{
			SummaryCell cell = (SummaryCell)thumb.DataContext;
			if(cell.IsHeaderCell) return cell;

			SummaryTableViewModel viewModel;
			FrameworkElement element = thumb;
			do
			{
				// Walks up the visual tree until an ancestor's DataContext is a
				// SummaryTableViewModel, whose header row holds the cell with the same title.
				element = (FrameworkElement)VisualTreeHelper.GetParent(element);
				viewModel = element.DataContext as SummaryTableViewModel;
			}
			while(viewModel is null);

			return viewModel.HeaderRow.Cells.First( x => x.Title == cell.Title);
		}
	}
}
