/*
 * Registers three attached properties that any DependencyObject can carry, each read and written
 * through its own static Get/Set pair: a tooltip flag that defaults to true, an edit width that
 * defaults to NaN, and a DrawingImage with no default value.
 */
using System;
using System.Windows;
using System.Windows.Media;

namespace PrilaDex.Payroll.Common.ViewLayer.NewEmployeeWizard {
    public class CustomProps : DependencyObject {
        /// <summary>
        /// The default of true means an element that never sets this flag reads it as on.
        /// </summary>
        public static readonly DependencyProperty ShowErrorTooltipProperty = DependencyProperty.RegisterAttached("ShowErrorTooltip", typeof(bool), typeof(DependencyObject), new PropertyMetadata(true));
        public static bool GetShowErrorTooltip(DependencyObject obj) {
            return (bool)obj.GetValue(ShowErrorTooltipProperty);
        }
        public static void SetShowErrorTooltip(DependencyObject obj, bool value) {
            obj.SetValue(ShowErrorTooltipProperty, value);
        }

        /// <summary>
        /// NaN stands for "not set". When this value reaches a Width, WPF layout treats it as Auto.
        /// </summary>
        public static readonly DependencyProperty EditWidthProperty = DependencyProperty.RegisterAttached("EditWidth", typeof(double), typeof(DependencyObject), new PropertyMetadata(Double.NaN));
        public static double GetEditWidth(DependencyObject obj) {
            return (double)obj.GetValue(EditWidthProperty);
        }
        public static void SetEditWidth(DependencyObject obj, double value) {
            obj.SetValue(EditWidthProperty, value);
        }      

        /// <summary>
        /// No metadata is given, so the default is null until an image is set.
        /// </summary>
        public static readonly DependencyProperty ImageProperty = DependencyProperty.RegisterAttached("Image", typeof(DrawingImage), typeof(DependencyObject));
        public static DrawingImage GetImage(DependencyObject obj) {
            return (DrawingImage)obj.GetValue(ImageProperty);
        }
        public static void SetImage(DependencyObject obj, DrawingImage value) {
            obj.SetValue(ImageProperty, value);
        }
    }
}
