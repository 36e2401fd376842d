/*
 * A StackPanel that carries one extra width value, EditColumnWidth, which bindings or templates
 * can read.
 */
namespace PrilaDex.Payroll.Common.ViewLayer.NewEmployeeWizard {
    using System;
    using System.Windows;
    using System.Windows.Controls;

    public class DataSectionPanel : StackPanel {
        /// <summary>
        /// The default is NaN, the WPF value for an unset width. When it is bound to a Width, it
        /// gives automatic sizing.
        /// </summary>
        public static readonly DependencyProperty EditColumnWidthProperty = DependencyProperty.Register("EditColumnWidth", typeof(double), typeof(DataSectionPanel), new PropertyMetadata(Double.NaN));
        public double EditColumnWidth {
            get { return (double)GetValue(EditColumnWidthProperty); }
            set { SetValue(EditColumnWidthProperty, value); }
        }
    }
}
