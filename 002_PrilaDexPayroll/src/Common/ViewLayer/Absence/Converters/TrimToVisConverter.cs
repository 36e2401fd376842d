/*
 * Converts a visual element into a Visibility that shows whether text inside it is cut off.
 * Convert searches the element's visual tree breadth-first for the first TextBlock that trims with
 * a character ellipsis. It then measures that block without size limits and returns Visible when
 * its laid-out size is smaller than the size its full text wants. Any other input, or a tree with
 * no such block, gives Collapsed, and conversion works one way only.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using System.Windows.Media;

namespace PrilaDex.Payroll.Common.ViewLayer.Absence.Converters
{
    public class TrimToVisConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
			if(value is null || !(value is FrameworkElement)) return Visibility.Collapsed;

			TextBlock tb = FindTextBlock(value as FrameworkElement);
			if(tb is null) return Visibility.Collapsed;

			// Measuring against infinite space makes DesiredSize the full untrimmed text size;
			// e.g. ActualWidth 80 against DesiredSize.Width 120 means the text is shortened, so
			// Visible is returned.
			tb.Measure(new Size(double.PositiveInfinity, double.PositiveInfinity));
			if(tb.ActualHeight < tb.DesiredSize.Height || tb.ActualWidth < tb.DesiredSize.Width) return Visibility.Visible;
			else return Visibility.Collapsed;

		}

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotSupportedException();
        }

        private TextBlock FindTextBlock(DependencyObject depObj)
		{
			if(depObj is null) return null;
			// The list works as a queue: the head is checked, its children are appended, and then
			// it is removed, so the root is checked first and the shallowest match wins.
			List<DependencyObject> objects = new List<DependencyObject>();
			objects.Add(depObj);
			while(objects.Any())
			{
				DependencyObject parent = objects.ElementAt(0);
                if (!(parent is null) && parent is TextBlock tb && tb.TextTrimming == TextTrimming.CharacterEllipsis)
                {
					return tb;
				}
				for(int i = 0; i < VisualTreeHelper.GetChildrenCount(parent); i++)
				{
					objects.Add(VisualTreeHelper.GetChild(parent, i));
				}
				objects.Remove(parent);
			}
			return null;
		}
    }
}
